/*
 * Escape shows or hides the pause panel and freezes time by setting Time.timeScale to 0 or
 * restores it to 1. Its buttons quit, load the scene named MainMenu, or reload the active scene,
 * and each load first restores normal time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : PauseSystem
{
    public GameObject pauseMenu;
    bool isPaused;
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
            Toggle();
        }
    }

    public void Toggle()
    {
        isPaused = !isPaused;
        pauseMenu.SetActive(isPaused);

        if (isPaused)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public void ExitGame()
    {
        Debug.Log("Game quit");
        Application.Quit();
    }

    public void ReturnToMain()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }

    public void RetryGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    
}
