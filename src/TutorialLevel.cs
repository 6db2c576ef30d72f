/*
 * Runs the guided first level as a chain of prompts, indices 0 to 5, shown one at a time. Five
 * seconds after start one cat spawns and prompt 0 appears. From prompt 1 on, Update polls bowl
 * counts by tag and the toolbar's clicked flag, waits a short delay, and then calls the next
 * Proceed method. Each step enables only the button its prompt needs. EndTutorial unlocks every
 * button, sets the spawn interval and starts the clock.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialLevel : MonoBehaviour
{
    [SerializeField] private CatCountAndSpawner catSpawner;
    [SerializeField] private GameObject[] tutorialPrompts;
    [SerializeField] private Button[] buttons;
    [SerializeField] private ToolBar toolBar;
    [SerializeField] private GameObject[] clickableSpace;
    [SerializeField] private Clock clock;
    [SerializeField] private GameObject blackScreen;
    [SerializeField] private GameObject obstacleScreen;
    
    /// <summary>
    /// The steps share these flags: running stops a second Wait from starting, Wait sets waitOver
    /// after the delay, and both are cleared before advancing so the next step starts fresh.
    /// </summary>
    private bool running, waitOver;
    
    void Start()
    {
        StartCoroutine(StartTutorial());
    }
    
    void Update()
    {
        // The step advances once a food bowl exists and nothing is held. This means a bowl has
        // been placed, not one that is still on the cursor.
        if (tutorialPrompts[1].activeSelf && GameObject.FindGameObjectsWithTag("FoodBowl").Length != 0
                                          && toolBar.clicked == false)
        {
            if (!waitOver && !running)
            {
                running = true;
                StartCoroutine(Wait(2.0f));
            }
            if (waitOver)
            {
                waitOver = false;
                running = false;
                ProceedToFeeding2();
            }
        }

        // More than one filled bowl is needed, so two food bowls must be filled. Cats are called
        // over every frame while the delay runs.
        if (tutorialPrompts[2].activeSelf && GameObject.FindGameObjectsWithTag("filledFoodBowls").Length > 1 
                                          && toolBar.clicked == false)
        {
            toolBar.GetCatsToCome();
            if (!waitOver && !running)
            {
                running = true;
                StartCoroutine(Wait(3.0f));
            }
            if (waitOver)
            {
                waitOver = false;
                running = false;
                ProceedToDrinking();
            }
        }

        if (tutorialPrompts[3].activeSelf && GameObject.FindGameObjectsWithTag("WaterBowl").Length != 0
                                          && toolBar.clicked == false)
        {
            if (!waitOver && !running)
            {
                running = true;
                StartCoroutine(Wait(2.0f));
            }
            if (waitOver)
            {
                waitOver = false;
                running = false;
                ProceedToDrinking2();
            }
        }
        
        // This runs every frame while the condition holds, but EndTutorial hides prompt 4 before
        // its first yield, so it starts only once.
        if (tutorialPrompts[4].activeSelf && GameObject.FindGameObjectsWithTag("filledWaterBowls").Length > 1
                                          && toolBar.clicked == false)
        {
            toolBar.GetCatsToCome();
            StartCoroutine(EndTutorial());
        }
    }

    private IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        waitOver = true;
    }
    
    private IEnumerator StartTutorial()
    {
        yield return new WaitForSeconds(5.0f);
        catSpawner.SpawnCat();
        tutorialPrompts[0].SetActive(true);
    }

    public void ProceedToFeeding() //before 1st click
    {
        clickableSpace[0].SetActive(true);
        tutorialPrompts[0].SetActive(false);
        buttons[0].interactable = true;
        tutorialPrompts[1].SetActive(true);
    }

    public void ProceedToFeeding2() //when 1st click has occurred
    {
        tutorialPrompts[1].SetActive(false);
        buttons[0].interactable = false;
        tutorialPrompts[2].SetActive(true);
        buttons[1].interactable = true;
    }
    
    public void ProceedToDrinking() //after 2nd click
    {
        tutorialPrompts[2].SetActive(false);
        buttons[1].interactable = false;
        tutorialPrompts[3].SetActive(true);
        buttons[2].interactable = true;
        clickableSpace[0].SetActive(false);
        clickableSpace[1].SetActive(true);
    }
    
    public void ProceedToDrinking2()
    {
        tutorialPrompts[3].SetActive(false);
        buttons[2].interactable = false;
        tutorialPrompts[4].SetActive(true);
        buttons[3].interactable = true;
    }

    public IEnumerator EndTutorial()
    {
        clickableSpace[1].SetActive(false);
        tutorialPrompts[4].SetActive(false);
        buttons[3].interactable = false;
        tutorialPrompts[5].SetActive(true);
        yield return new WaitForSeconds(2.0f);
        tutorialPrompts[5].SetActive(false);
        // Every button is unlocked at the end, including the one for index 4 and any later ones,
        // since no step enabled them.
        for (int x = 0; x < buttons.Length; x++)
        {
            buttons[x].interactable = true;
        }

        // New cats now spawn every 5 seconds.
        catSpawner.interval = 5.0f; //cat spawn interval at 5.0f
        blackScreen.SetActive(false);
        obstacleScreen.SetActive(true);
        clock.enabled = true;//turn on timer
    }
}
