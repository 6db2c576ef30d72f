/*
 * Toggles between two toolbar layouts through the animator's Swap flag; swapping away also
 * destroys the toolbar's selected item and sets its check to -1.
 */
using UnityEngine;

public class ExtraCleaningTools : MonoBehaviour
{
    public bool Swapped;
    public Animator toolbarAnim;
    public ToolBar toolbar;
    void Start()
    {

    }
    public void SwapBars()
    {
        if (Swapped == false)
        {
            toolbarAnim.SetBool("Swap", true);
            Swapped = true;
            Destroy(toolbar.selectedItem);
            toolbar.check = -1;
        }
        else if (Swapped == true)
        {
            toolbarAnim.SetBool("Swap", false);
            Swapped = false;
        }

    }
}
