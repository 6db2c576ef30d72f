/*
 * Once pestArrival is set by a cat's Eat, counts timeUntilPestArrive seconds. It then shows the
 * pest sprite, costs cleanliness score, retags the object "Pests" and clears the flag, so it fires
 * once per setting.
 */
using UnityEngine;

public class PestAttraction : MonoBehaviour
{
    public float timeUntilPestArrive;
    private float timer;
    public bool pestArrival;
    private SpriteRenderer Renderer;

    private void Start()
    {
        Renderer = GetComponent<SpriteRenderer>();
    }
    private void Update()
    {
        AttractPests();
    }

    private void AttractPests()
    {
        if (pestArrival == true)
        {
            timer += Time.deltaTime;
            if (timer >= timeUntilPestArrive)
            {
                timer = 0;
                Renderer.sprite = GlobalSpriteStorage.FoodBowlWithPests;

                GameObject CleanlinessScoreObject = GameObject.Find("Cleanliness Score");
                CleanlinessBar cleaninessBar = CleanlinessScoreObject.GetComponent<CleanlinessBar>();

                if (cleaninessBar != null)
                {
                    cleaninessBar.ReduceScore();
                    // The "Pests" tag makes Cleaning's broom and plunger skip this object.
                    tag = "Pests";
                }
                pestArrival = false;
            }
        }
        else
        {
            // Resetting whenever the flag is off means clearing it, as Cleaning does, cancels the
            // countdown.
            timer = 0;
        }
    }
}
