/*
 * Pages through TutorialImages with Back and Next. The index runs from 0 to the last array
 * position, set in Start; each step swaps the Image's sprite, and a step past either end returns
 * without change. Update hides Back on the first page and Next on the last every frame, so with
 * one image both stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigateTutorial : MonoBehaviour
{
    [Header("Visual tutorial")]
    public Sprite[] TutorialImages;
    public Image TutorialDisplay;
    [Header("Navigation")]
    public GameObject BackButton;
    [Header("Navigation")]
    public GameObject NextButton;
    private int index;
    private int maxIndex;


    // Start is called before the first frame update
    void Start()
    {
        index = 0;
        maxIndex = TutorialImages.Length - 1;
    }

    // Update is called once per frame
    void Update()
    {
        if(index == 0)
        {
            BackButton.SetActive(false);
        }
        else
        {
            BackButton.SetActive(true);
        }

        if (index == maxIndex)
        {
            NextButton.SetActive(false);
        }
        else
        {
            NextButton.SetActive(true);
        }
    }

    public void Back()
    {
        if(index == 0)
        {
            return;
        }
        else
        {
            index -= 1;
            TutorialDisplay.sprite = TutorialImages[index];
        }
    }

    public void Next()
    {
        if(index == maxIndex)
        {
            return;
        }
        else
        {
            index += 1;
            TutorialDisplay.sprite = TutorialImages[index];
        }
    }
}
