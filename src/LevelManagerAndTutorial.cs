using UnityEngine;
using UnityEngine.SceneManagement; 

public class LevelManagerAndTutorial : PauseSystem
{
    public bool TutorialActive = false;
    public bool isTutorialLevel = false;
    public GameObject Tutorial;


    //Time class basically slow the flow of the game down or up to give the player time to engage the system the way intended

    

    void Start()
    {
        if (isTutorialLevel)
        {
           Time.timeScale = 0f;
        }
        else
        {
           Time.timeScale = 1f;
        }
    }


    public void ToggleTutorial()
    {
        TutorialActive = !TutorialActive;

        Tutorial.SetActive(TutorialActive);
        if (TutorialActive)
        {
            PauseGame();
            listofActiveMenus.Add(gameObject);
        }
        else
        {
            UnpauseGame();
            listofActiveMenus.Remove(gameObject);
        }
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void UnpauseGame()
    {
        Time.timeScale = 1f;
    }

    public void DisableObj(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void EnableObj(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void ToGameLevel(int levelID)
    {
        Debug.Log("Button Pressed");
        Time.timeScale = 1f;
        if (checkNumberOfStarsForNextLevel(levelID))
        {
            switch (levelID)
            {
                case 0:
                    SceneManager.LoadScene("TutorialLvl");
                    break;
                case 1:
                    SceneManager.LoadScene("CleaningLvl");
                    break;
                case 2:
                    SceneManager.LoadScene("PestLvl");
                    break;
                case 3:
                    SceneManager.LoadScene("PedestrianMain");
                    break;
                case 4:
                    SceneManager.LoadScene("EndlessLevel");
                    break;
                default:
                    Debug.LogError("Unknown level ID: " + levelID);
                    break;
            }
        }
    }

    private bool checkNumberOfStarsForNextLevel(int starsRequired)
    {
        int totalStars = PlayerPrefs.GetInt("Stars" + starsRequired, 0);
        Debug.Log("Total stars earned: " + totalStars);
        if (starsRequired == 0)
        {
            return true;
        }
        return totalStars >= 2 ? true : false;

    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Retry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name); // Load the level so the player does not have to go through the menu
    }

    public void BackToMenu()
    {
        Time.timeScale = 1f; // Needed to be reset every time to avoid bugs
        SceneManager.LoadScene("MainMenu"); //Loads the main menu scene once
    }

}
