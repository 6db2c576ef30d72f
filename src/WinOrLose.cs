/*
 * The end of a level: once the spawner's catsHaveBeenFed turns true the win screen shows, and Lose
 * shows the lose screen; either freezes time.
 */
using UnityEngine;

public class WinOrLose : MonoBehaviour
{
    public CatCountAndSpawner catCount;
    public GameObject winScreen;
    public GameObject loseScreen;

    private void Update()
    {
        if (catCount.catsHaveBeenFed && !winScreen.activeSelf)
        {
            winScreen.SetActive(true);
            Time.timeScale = 0f;
        }
    }

    public void Lose()
    {
        loseScreen.SetActive(true);
        Time.timeScale = 0f;
    }
}
