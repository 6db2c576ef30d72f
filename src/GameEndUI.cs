/*
 * Buttons on the end screen reload the current level, load nextLevel or load homePage. Each first
 * resets the global Time.timeScale to 1, so the loaded scene doesn't start frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEndUI : MonoBehaviour
{
    public string currentLevel = "";
    public string nextLevel = "";
    public string homePage = "";
    private void Start(){
        currentLevel = SceneManager.GetActiveScene().name;
    }

    public void Restart(){
        Time.timeScale = 1f;
        SceneManager.LoadScene(currentLevel);
    }

    public void Continue(){
        Time.timeScale = 1f;
        SceneManager.LoadScene(nextLevel);
    }

    public void Home()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(homePage);
    }

    
}
