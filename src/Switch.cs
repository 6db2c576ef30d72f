/*
 * Handles a button press that either changes or continues ItemBar's selection. A press on a button
 * other than itemBar.check clears the selection and destroys the held item, so ItemBar's next
 * Update picks up the newly selected button. A press on the same button raycasts at the cursor and
 * runs ItemBar.OnObjectClick at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Switch : MonoBehaviour
{
    public ItemBar itemBar;
    public GameObject holder;
    

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnObjectClick()
    {
        holder = EventSystem.current.currentSelectedGameObject;

        if (holder != itemBar.check) //Checks if the same button is clicked twice
        {
            itemBar.selectedObject = null;
            itemBar.check = null;
            Debug.Log(itemBar.selectedItem + "SWITCH");
            Destroy(itemBar.selectedItem);
        }
        else
        {
            Debug.Log("SWITCHELSE");
            { 
            Vector2 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mousepos, Vector2.zero);
            itemBar.OnObjectClick(hit, mousepos);
            }
            return;
        }

      
        
    }
}
