/*
 * Pressing R reloads the scene that was active at Start. Time.timeScale is first reset to 1, so a
 * paused level restarts running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Reset : MonoBehaviour
{
    private Scene currentScene;

    void Start()
    {
        currentScene = SceneManager.GetActiveScene();
    }
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetLevel();
        }
    }

    private void ResetLevel()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(currentScene.name);
    }
}
