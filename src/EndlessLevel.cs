/*
 * Difficulty of the endless level: it rises with game time up to maxDifficulty. The spawner reads
 * Difficulty / maxDifficulty to lower each new cat's Odds.
 */
using UnityEngine;

public class EndlessLevel : MonoBehaviour
{
    public float Difficulty;
    public float maxDifficulty = 100f;
    public float difficultyIncreaseRate = 1f;

    private void Update()
    {
        Difficulty = Mathf.Min(maxDifficulty, Difficulty + difficultyIncreaseRate * Time.deltaTime);
    }
}
