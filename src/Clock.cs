/*
 * The level timer: while enabled it counts game time and shows it as minutes and seconds.
 */
using TMPro;
using UnityEngine;

public class Clock : MonoBehaviour
{
    public float timer;
    public TextMeshProUGUI timerText;

    private void Update()
    {
        timer += Time.deltaTime;
        timerText.text = $"{(int)timer / 60}:{(int)timer % 60:00}";
    }
}
