/*
 * Drives one cat through a feed-then-leave cycle. ChooseDestination picks the nearest filled bowl
 * the cat still needs and claims it with the "selected" layer. It then aims at the nearer of the
 * bowl's Left/Right points and hands that point to the A* destination setter once a walkable path
 * exists. While LocationSecured is set, FixedUpdate may drop contamination, starts eating or
 * drinking on arrival, and removes the cat at the exit. Eat and Drink wait out a duration from
 * HungerAndThirst, update the bowl's layer, sprite and tag, then call ChooseDestination again,
 * which sends the cat to the exit once both needs are met.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;
public class CatMovementTest : MovementBase
{
    [Header("Satisfied conditions")]
    public bool hasCatAte;
    public bool hasCatDrank;

    [Header("Where to go and how")]
    [SerializeField] private int maxPoopCount = 1;
    /// <summary>
    /// Seconds between poop rolls in PoopIfEaten.
    /// </summary>
    public float randomInterval = 2f;
    /// <summary>
    /// Refilled from the scene tags by ChooseDestination each time it searches for bowls.
    /// </summary>
    public GameObject[] filledFoodBowls;
    public GameObject[] filledWaterBowls;
    /// <summary>
    /// Gates all per-frame behaviour in FixedUpdate. It is set when a destination is committed, and
    /// cleared while eating or drinking, or when no bowl or route is found.
    /// </summary>
    public bool LocationSecured;
    /// <summary>
    /// Drink rolls 0..5 and compares the roll with this value; with 3, rolls 0 to 3 (four in six)
    /// leave water in a full bowl.
    /// </summary>
    public int waterOdds = 3;
    private Vector3 direction;

    /// <summary>
    /// The pathfinding follows this setter's target, so the cat only moves once ChooseDestination
    /// or HungerAndThirst assigns it.
    /// </summary>
    public AIDestinationSetter aiSetter;

    [Header("Contamination")]
    public GameObject contamination;
    public bool pooped;
    [SerializeField] private int poopCount;
    /// <summary>
    /// Accumulates seconds toward randomInterval and is reset whenever the cat has no secured
    /// destination.
    /// </summary>
    private float timer;
    /// <summary>
    /// Eat rolls 0..Odds-1 and contaminates only on Odds-1, so Odds 4 gives a one-in-four chance.
    /// </summary>
    public int Odds;
    /// <summary>
    /// Set and cleared by the trigger callbacks; while it is true, no poop roll is made.
    /// </summary>
    private bool Overlapping;


    [Header("Misc")]
    public BeserkCat beserkCat;
    public HungerAndThirst hungerAndthirst;
    public Animator catAnimator;
    [SerializeField] private CleanlinessBar cleaninessBar;
    [SerializeField] private CatCountAndSpawner catCount;
    /// <summary>
    /// When true, a cat with both needs met is not sent to the exit.
    /// </summary>
    [SerializeField] public bool catPaused = false;

    /// <summary>
    /// Resolves scene references by object name. A missing "Cleanliness Score" or "EventManager"
    /// object makes GetComponent run on null and throw, while a missing "CatExit" only leaves exit
    /// unassigned.
    /// </summary>
    protected override void Start()
    {
        GameObject exitObject = GameObject.Find("CatExit");
        if (exitObject != null)
        {
            exit = exitObject.transform;
        }

        GameObject CleanlinessScoreObject = GameObject.Find("Cleanliness Score");
        cleaninessBar = CleanlinessScoreObject.GetComponent<CleanlinessBar>();

        GameObject CatCounter = GameObject.Find("EventManager");
        catCount = CatCounter.GetComponent<CatCountAndSpawner>();
        catAnimator.SetBool("Idle", true);

    }
    protected override void FixedUpdate()
    {
        if (LocationSecured == true && destination != null)
        {
            direction = destination.position - transform.position;
            UpdateSpriteDirection();
            PoopIfEaten();

            EatAndDrinkIfAtBowl();

            DespawnWhenOutOfScene();
        }
        else
        {
            // Resetting the timer here means the poop interval restarts from zero each time a new
            // destination is secured.
            timer = 0;
        }

    }
    /// <summary>
    /// Once the cat has eaten and is not inside a trigger, a roll is made every randomInterval
    /// seconds. Random.Range(1, 8) on ints yields 1..7, so each roll succeeds one time in seven.
    /// While overlapping, the timer keeps growing, so a roll fires as soon as the overlap ends.
    /// </summary>
    public void PoopIfEaten()
    {
        //this is so that when the cat has eaten they can have a small chance of pooping around them
        timer += Time.deltaTime;
        if (timer >= randomInterval && pooped == false && hasCatAte == true)
        {
            if (Overlapping == false)
            {
                // The timer is reset before the roll, so a failed roll also waits a full interval.
                timer = 0f;
                int random = Random.Range(1, 8);
                if (random == 1)
                {

                    // A success counts only on the way to the exit and more than 1 unit away from
                    // it, so nothing is dropped at the exit itself.
                    if (Vector2.Distance(transform.position, destination.position) > 1f && destination == exit)
                    {
                        poopCount++;
                        if (poopCount >= maxPoopCount)
                        {
                            Instantiate(contamination, transform.position, Quaternion.identity);
                            // pooped latches, so each cat spawns at most one contamination.
                            pooped = true;
                        }
                    }
                }
            }
        }
    }

    public void EatAndDrinkIfAtBowl()
    {
        // The destination here is a Left/Right child point, so its parent is the bowl, and the
        // parent's tag tells food from water.
        if (Vector2.Distance(transform.position, destination.position) <= 0.3f && destination != exit)
        {
            GameObject DetectedObject = destination.gameObject.transform.parent.gameObject;
            if (DetectedObject.CompareTag("filledFoodBowls"))
            {
                if (hasCatAte == false)
                {
                    // Clearing LocationSecured stops FixedUpdate from starting the coroutine again
                    // each step. Retagging hides the bowl from other cats' filled-bowl searches.
                    LocationSecured = false;
                    DetectedObject.tag = "FoodBowl";
                    transform.position = destination.position;
                    StartCoroutine(Eat());
                }
            }
            else if (DetectedObject.CompareTag("filledWaterBowls"))
            {
                if (hasCatDrank == false)
                {
                    LocationSecured = false;
                    DetectedObject.tag = "WaterBowl";
                    transform.position = destination.position;
                    StartCoroutine(Drink());
                }
            }
            else { Debug.Log("Unknown object collision"); }
        }
    }

    /// <summary>
    /// Within 0.2 units of the exit, the cat is scored and destroyed. A satisfied cat raises
    /// catsFed and adds score; an unsatisfied one costs score and adds a cat to spawn through the
    /// spawner found in Start. Destroy runs on every branch, including when the tagged counter is
    /// missing.
    /// </summary>
    public void DespawnWhenOutOfScene()
    {
        if (Vector2.Distance(transform.position, destination.position) < 0.2f && destination == exit)
        {
            GameObject CatCounter = GameObject.FindGameObjectWithTag("catCounter");
            if (CatCounter != null)
            {
                CatCountAndSpawner catCountAndSpawner = CatCounter.GetComponent<CatCountAndSpawner>();
                if (catCountAndSpawner != null && hungerAndthirst.unsatisfied == false)
                {
                    catCountAndSpawner.catsFed++;
                    catCountAndSpawner.UpdateCatCount();
                    cleaninessBar.AddScore();
                }
                else if (hungerAndthirst.unsatisfied == true)
                {
                    cleaninessBar.ReduceScore();
                    catCount.numOfCatsToSpawn++;
                }
                else
                {
                    Debug.LogError("CatCountAndSpawner script not found on the object with tag 'catCounter'.");
                }
            }
            else
            {
                Debug.LogError("GameObject with tag 'catCounter' not found.");
            }
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Called from HungerAndThirst.Start and after each meal or drink. starveAndThirst is cleared
    /// on entry and set again at the end only when destination is null, so the bars drain only
    /// while the cat has no destination.
    /// </summary>
    public void ChooseDestination()
    {
        Debug.Log("d");
        hungerAndthirst.starveAndThirst = false;
        // With both flags true there is nothing left to seek, and the else branch heads for the
        // exit.
        if (hasCatAte == false || hasCatDrank == false)
        {
            filledFoodBowls = GameObject.FindGameObjectsWithTag("filledFoodBowls");

            filledWaterBowls = GameObject.FindGameObjectsWithTag("filledWaterBowls");

            // Food bowls come first and water bowls follow, in one array, so a single
            // nearest-search covers both.
            GameObject[] filledBowls = new GameObject[filledFoodBowls.Length + filledWaterBowls.Length];

            System.Array.Copy(filledFoodBowls, filledBowls, filledFoodBowls.Length);
            System.Array.Copy(filledWaterBowls, 0, filledBowls, filledFoodBowls.Length, filledWaterBowls.Length);

            Debug.Log("filledBowls array length is: " + filledBowls.Length);
            if (filledBowls.Length == 0 || filledBowls == null)
            {
                LocationSecured = false;
                Debug.LogWarning("No filledBowls found");
                return;
            }
            else
            {
                // Seeding with the first bowl keeps destination non-null after the loop. If no
                // bowl passes the filters, destination stays on that first bowl whatever its layer
                // or kind.
                destination = filledBowls[0].transform;
                float closestDistance = float.MaxValue;
                for (int i = 0; i < filledBowls.Length; i++)
                {
                    // Only bowls on the Default layer are considered, and claimed ones are on
                    // "selected". Of those, food counts only when the cat is unfed and water only
                    // when it has not drunk. Example: a fed cat 2 units from a food bowl and 5
                    // from a water bowl picks the water bowl.
                    if (filledBowls[i].layer == LayerMask.NameToLayer("Default"))
                    {
                        float distance = Vector2.Distance(transform.position, filledBowls[i].transform.position);
                        if (distance < closestDistance)
                        {
                            if ((filledBowls[i].tag == "filledFoodBowls" && !hasCatAte) || (filledBowls[i].tag == "filledWaterBowls" && !hasCatDrank))
                            {
                                destination = filledBowls[i].transform;
                                closestDistance = distance;
                            }
                        }
                    }
                }
                if (destination.gameObject.name != "StandInFoodBowl" && destination.gameObject.name != "StandInWaterBowl")
                {
                    // If the chosen bowl is not on Default (the kept seed bowl can be), nothing is
                    // committed and the old flags stay.
                    if (destination.gameObject.layer == LayerMask.NameToLayer("Default"))
                    {
                        destination.gameObject.layer = LayerMask.NameToLayer("selected");

                        LocationSecured = true;

                        // The bowl needs children named Left and Right. The nearer child becomes
                        // the destination, which is why later code reaches the bowl through
                        // destination.parent.
                        Transform pos1 = destination.gameObject.transform.Find("Left");
                        Transform pos2 = destination.gameObject.transform.Find("Right");

                        float catToPos1 = Vector3.Distance(transform.position, pos1.position);
                        float catToPos2 = Vector3.Distance(transform.position, pos2.position);
                        if (catToPos1 < catToPos2)
                        {
                            destination = pos1;
                        }
                        else
                        {
                            destination = pos2;
                        }
                        // Nearest walkable nodes are tested for connectivity before the target is
                        // set. Without a path, the bowl is released back to Default and
                        // destination is cleared, which turns on draining below.
                        NNConstraint constraint = NNConstraint.Default;
                        constraint.constrainWalkability = true;

                        GraphNode startNode = AstarPath.active.GetNearest(transform.position, constraint).node;
                        GraphNode endNode = AstarPath.active.GetNearest(destination.position, constraint).node;

                        if (PathUtilities.IsPathPossible(startNode, endNode))
                        {
                            aiSetter.target = destination;
                            catAnimator.SetBool("Idle", false);
                        }
                        else
                        {
                            LocationSecured = false;
                            destination.parent.gameObject.layer = LayerMask.NameToLayer("Default");
                            destination = null;
                        }
                    }
                }
                else
                {
                    catAnimator.SetBool("Idle", true);
                    destination = null;
                    LocationSecured = false;
                }
            }
        }
        else
        {
            // A cat with both needs met but catPaused set stays idle.
            if (hasCatAte == true && hasCatDrank == true && catPaused == false)
            {
                destination = exit;
                LocationSecured = true;

                NNConstraint constraint = NNConstraint.Default;
                constraint.constrainWalkability = true;

                GraphNode startNode = AstarPath.active.GetNearest(transform.position, constraint).node;
                GraphNode endNode = AstarPath.active.GetNearest(destination.position, constraint).node;

                if (PathUtilities.IsPathPossible(startNode, endNode))
                {
                    aiSetter.target = destination;
                }
            }
            else
            {
                catAnimator.SetBool("Idle", true);
            }
        }
        if (destination == null)
        {
            hungerAndthirst.starveAndThirst = true;
        }
        //this function checks which bowls have not been secured then it will find the closest one and if that is not within range then will move towards said location if location has not been secured yet
    }


    /// <summary>
    /// Matches the Path callback signature; on a path without error it retargets the setter to the
    /// current destination.
    /// </summary>
    private void OnPathComplete(Path path)
    {

        if (path != null && !path.error)
        {
            Debug.Log("gp");
            aiSetter.target = destination;
        }
        else
        {
            Debug.LogWarning("No valid path found between the starting position and the destination.");
        }
    }
    /// <summary>
    /// Any trigger contact sets Overlapping. Only contact with a "Person" while beserkCat.isBeserk
    /// is set calls WinOrLose.Lose on the "Ui" object and stops per-frame behaviour.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        Overlapping = true;
        if (collision.gameObject.tag == "Person")
        {
            if (beserkCat.isBeserk == true)
            {
                Debug.Log("Collision with person: Game Over");
                catAnimator.SetBool("Collision", true);
                GameObject endScreen = GameObject.Find("Ui");
                endScreen.GetComponent<WinOrLose>().Lose();
                LocationSecured = false;
            }
        }
        else { Debug.Log("unknown object collision"); }
    }
    /// <summary>
    /// Clears Overlapping on any trigger exit, even while another trigger still overlaps.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        Overlapping = false;
    }
    /// <summary>
    /// Eating time shrinks as the hunger bar fills: with MaxTimeTaken 5 and fill 0.4, the wait is 5
    /// × 0.6 = 3 s. getEatingDuration also starts the bar's smooth refill in HungerAndThirst.
    /// </summary>
    public IEnumerator Eat()
    {
        float duration = hungerAndthirst.getEatingDuration();
        Debug.Log(duration);
        catAnimator.SetBool("Eating", true);
        yield return new WaitForSeconds(duration);
        catAnimator.SetBool("Eating", false);
        hasCatAte = true;
        // Random.Range on ints excludes the upper bound, so the roll is 0..Odds-1.
        int contaminatefoodbowl = Random.Range(0, Odds);
        SpriteRenderer foodbowl = destination.transform.parent.GetComponent<SpriteRenderer>();

        if (contaminatefoodbowl == Odds - 1)
        {
            // A contaminated bowl moves to the "Contamination" layer that Cleaning's broom looks
            // for and starts PestAttraction's countdown. A clean bowl returns to Default and
            // enables MoveUnfilled.
            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Contamination");
            foodbowl.sprite = GlobalSpriteStorage.contaminatedFoodBowl;

            destination.transform.parent.gameObject.GetComponent<PestAttraction>().pestArrival = true;
        }
        else
        {
            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
            foodbowl.sprite = GlobalSpriteStorage.emptyFoodBowl;

            destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
        }
        // Cleared before the new search; with hasCatAte now true, only water or the exit remain.
        destination = null;

        ChooseDestination();

        // Perform actions after waiting for completing eating
    }
    /// <summary>
    /// The layer is reset before the roll, so the bowl is released in every outcome. At or below
    /// waterOdds, a full-looking bowl becomes half-empty and is retagged filled for another cat,
    /// while a half-empty one becomes empty. Above waterOdds, it empties at once.
    /// </summary>
    public IEnumerator Drink()
    {
        float duration = hungerAndthirst.getDrinkingDuration();
        catAnimator.SetBool("Drinking", true);
        yield return new WaitForSeconds(duration);
        catAnimator.SetBool("Drinking", false);
        hasCatDrank = true;
        int contaminatewaterbowl = Random.Range(0, 6);
        SpriteRenderer waterbowl = destination.transform.parent.GetComponent<SpriteRenderer>();
        destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
        if (contaminatewaterbowl <= waterOdds)
        {
            if (waterbowl.sprite == GlobalSpriteStorage.halfEmptyWaterBowl)
            {
                waterbowl.sprite = GlobalSpriteStorage.emptyWaterBowl;
                destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
            }
            else
            {
                waterbowl.sprite = GlobalSpriteStorage.halfEmptyWaterBowl;
                destination.transform.parent.gameObject.tag = "filledWaterBowls";
            }
        }
        else
        {
            waterbowl.sprite = GlobalSpriteStorage.emptyWaterBowl;
            destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
        }
        destination = null;
        ChooseDestination();
        // Perform actions after waiting for completing drinking
    }
}
