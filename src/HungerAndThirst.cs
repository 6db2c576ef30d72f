/*
 * Tracks a cat's hunger and thirst as image fill amounts. Start draws random starting values,
 * marks a need as met at 100 or more, and asks the cat to choose a destination. Each frame, a bar
 * refills smoothly over the duration handed out by getEatingDuration or getDrinkingDuration. While
 * starveAndThirst is set outside the tutorial, the bars drain. When they run out, the cat is sent
 * to exit or exit2 and flagged unsatisfied.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Pathfinding;

public class HungerAndThirst : MonoBehaviour
{
    public CatMovement catMovement;

    [Header("Satisfaction value")]
    public float hunger;
    public float thirst;
    /// <summary>
    /// Candidate starting values on a 0–100 scale; an empty array skips all of Start's setup.
    /// </summary>
    public float[] randomRange;
    private int randomIndex;
    public bool starveAndThirst;
    /// <summary>
    /// Read by the cat at the exit to choose a penalty over a reward.
    /// </summary>
    public bool unsatisfied;

    [Header("Eating/drinking")]
    public float MaxTimeTaken = 5f;
    public float TimeTaken;
    private float Timer;
    public bool ConsumingFood;
    public bool ConsumingWater;
    [Header("How quickly they starve/get thirsty")]
    [SerializeField] private float hungerRate = 1f;
    [SerializeField] private float thirstRate = 1f;
    /// <summary>
    /// Seconds to drain a full bar at rate 1; 40 gives 0.025 per second.
    /// </summary>
    [SerializeField] private float timeToEmptyFoodOrThirstBar = 40f;

    [Header("Hunger/Thirst bar")]
    public Image thirstImage;
    public Image hungerImage;
    private float currentFillAmount;
    private float timeCheck;

    [SerializeField] private bool tutorialActive;
    private void Start()
    {
        if(randomRange.Length != 0)
        {
        randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
        hunger = randomRange[randomIndex];
        randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
        thirst = randomRange[randomIndex];

        // Redraws while both values are at least 100, so at least one need remains. randomRange
        // must hold a value below 100 for this loop to end.
        while (thirst >= 100 && hunger >= 100)
        {
            randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
            hunger = randomRange[randomIndex];
            randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
            thirst = randomRange[randomIndex];
        }

        if (thirst >= 100)
        {
            catMovement.hasCatDrank = true;
        }
        if (hunger >= 100)
        {
            catMovement.hasCatAte = true;
        }

        // Example: hunger 60 gives a fill of 0.6.
        thirstImage.fillAmount = (thirst / 100) * 1;
        hungerImage.fillAmount = (hunger / 100) * 1;

        if(tutorialActive == false)
        {
            catMovement.ChooseDestination();
        }
        }

    }
    private void Update()
    {
        CheckEatingDrinking();

        DecreaseHungerThirst();
    }

    /// <summary>
    /// Example: with timeToEmpty 40 and hungerRate 1, the fill drops 0.025 per second, so a half
    /// bar empties in 20 s.
    /// </summary>
    private void DepleteHungerBar(Image image)
    {
        //checks the amount of the image currently filled
        float currentFillAmount = image.fillAmount;
        // Calculate the fill amount decrease per second
        float decreaseRate = 1f / timeToEmptyFoodOrThirstBar;
        //works out the amount the image decreases by
        float newFillAmount = Mathf.Clamp01(currentFillAmount - (decreaseRate * Time.deltaTime * hungerRate));
        //sets the image fill amount to iself minus the reduce rate
        image.fillAmount = newFillAmount;
    }
    private void DepleteThirstBar(Image image)
    {
        //the same as above
        float currentFillAmount = image.fillAmount;
        // Calculate the fill amount decrease per second
        float decreaseRate = 1f / timeToEmptyFoodOrThirstBar;
        //the same as above 
        float newFillAmount = Mathf.Clamp01(currentFillAmount - (decreaseRate * Time.deltaTime * thirstRate));
        //the same as above 
        image.fillAmount = newFillAmount;
        timeCheck += Time.deltaTime;
    }
    public float getEatingDuration()
    {
        // The starting fill is kept here for CheckEatingDrinking to lerp from; a full bar gives a
        // duration of 0.
        currentFillAmount = hungerImage.fillAmount;
        TimeTaken = MaxTimeTaken * (1 - currentFillAmount);
        ConsumingFood = true;
        return TimeTaken;
    }
    public float getDrinkingDuration()
    {
        currentFillAmount = thirstImage.fillAmount;
        TimeTaken = MaxTimeTaken * (1 - currentFillAmount);
        ConsumingWater = true;
        return TimeTaken;
    }
    /// <summary>
    /// Food is checked first, and both use one Timer and TimeTaken, so a water refill waits until a
    /// food refill ends.
    /// </summary>
    private void CheckEatingDrinking()
    {
        //this is for when both the hungerbar and thrist bar fill smoothly after the cat has eaten food
        if (ConsumingFood == true)
        {
            Timer += Time.deltaTime;
            // Example: TimeTaken 3 and a start fill of 0.4 give t 0.5 after 1.5 s, so the fill is
            // 0.7. With TimeTaken 0 the division gives infinity, clamped to 1, so the bar
            // completes in one frame.
            float t = Mathf.Clamp01(Timer / TimeTaken);
            float newFillAmount = Mathf.Lerp(currentFillAmount, 1f, t);
            hungerImage.fillAmount = newFillAmount;
            if (t >= 1.0f)
            {
                ConsumingFood = false;
                Timer = 0;
            }
        }
        else if (ConsumingWater == true)
        {
            Timer += Time.deltaTime;
            float t = Mathf.Clamp01(Timer / TimeTaken);
            float newFillAmount = Mathf.Lerp(currentFillAmount, 1f, t);
            thirstImage.fillAmount = newFillAmount;
            if (t >= 1.0f)
            {
                ConsumingWater = false;
                Timer = 0f;
            }
        }
    }

    /// <summary>
    /// A full bar is left alone. The cat leaves when both bars are empty, or when one need is met
    /// and the other bar is empty.
    /// </summary>
    private void DecreaseHungerThirst()
    {
        if (starveAndThirst == true && tutorialActive == false)
        {
            if (hungerImage.fillAmount < 1)
            {
                DepleteHungerBar(hungerImage);
            }
            if (thirstImage.fillAmount < 1)
            {
                DepleteThirstBar(thirstImage);
            }
            if (hungerImage.fillAmount <= 0 && thirstImage.fillAmount <= 0 ||
            catMovement.hasCatAte == true && thirstImage.fillAmount <= 0 ||
            catMovement.hasCatDrank == true && hungerImage.fillAmount <= 0)
            {
                starveAndThirst = false;
                catMovement.LocationSecured = true;
                NNConstraint constraint = NNConstraint.Default;
                // Walkability is not constrained here, unlike in the cat's own search, so the
                // nearest nodes may be unwalkable.
                constraint.constrainWalkability = false;
                //choose door to leave through
                catMovement.destination = catMovement.exit;
                GraphNode startNode = AstarPath.active.GetNearest(transform.position, constraint).node;
                GraphNode endNode = AstarPath.active.GetNearest(catMovement.destination.position, constraint).node;
                if (PathUtilities.IsPathPossible(startNode, endNode))
                {
                    catMovement.aiSetter.target = catMovement.destination;
                    catMovement.catAnimator.SetBool("Idle", false);

                    unsatisfied = true;
                }
                else
                {
                    // Falls back to exit2 when exit is unreachable. If neither is reachable, the
                    // cat idles with no destination, and since starveAndThirst is now false,
                    // draining stops.
                    catMovement.destination = catMovement.exit2;
                    endNode = AstarPath.active.GetNearest(catMovement.destination.position, constraint).node;
                    if (PathUtilities.IsPathPossible(startNode, endNode))
                    {
                        catMovement.aiSetter.target = catMovement.destination;
                        catMovement.catAnimator.SetBool("Idle", false);

                        unsatisfied = true;
                    }
                    else
                    {
                        catMovement.destination = null;
                        catMovement.catAnimator.SetBool("Idle", true);
                    }
                }
            }
        }
    }
}
