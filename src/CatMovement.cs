/*
 * Drives a cat through feeding: claim the nearest reachable bowl it still needs, eat or drink
 * there, then walk to an exit. ChooseDestination picks a bowl and claims it by moving it to the
 * selected layer. It also checks A* reachability and hands the target to AIDestinationSetter.
 * FixedUpdate acts only while LocationSecured and destination are set: it faces the cat, may leave
 * contamination, starts Eat or Drink on arrival, and removes the cat at an exit. Eat and Drink
 * release or contaminate the bowl, then call ChooseDestination again. The cat's progress is
 * reported to CatCountAndSpawner and CleanlinessBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using UnityEngine.SceneManagement;

public class CatMovement : MonoBehaviour
{
    //conditions for cat to be satisfied
    [Header("Satisfied conditions")]
    public bool hasCatAte;
    public bool hasCatDrank;

    [Header("Where to go and how")]
    public float speed = 100f;
    public Transform destination;
    public GameObject[] filledFoodBowls;
    public GameObject[] filledWaterBowls;
    public Transform exit;
    public Transform exit2;
    public bool LocationSecured;
    private Vector3 direction;
    public AIDestinationSetter aiSetter;
    [SerializeField] private Seeker seeker;

    [Header("Contamination")]
    public GameObject contamination;
    public bool pooped;
    [SerializeField] private int poopCount;
    [SerializeField] private int maxPoopCount = 1;
    public float randomInterval = 2f;
    private float timer;
    /// <summary>
    /// Sets the one-in-Odds chance in Eat that a bowl becomes contaminated. CatCountAndSpawner
    /// fills it in endless mode.
    /// </summary>
    public int Odds;
    public int waterOdds = 3;
    /// <summary>
    /// Set by any trigger collider the cat is inside. It blocks pooping while true.
    /// </summary>
    private bool Overlapping;

    [Header("Misc")]
    public BeserkCat beserkCat;
    public HungerAndThirst hungerAndthirst;
    public Animator catAnimator;
    [SerializeField] private CleanlinessBar cleaninessBar;
    [SerializeField] private CatCountAndSpawner catCount;
    [SerializeField] public bool catPaused;
    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        // Cats spawned on the right half start mirrored.
        if (transform.position.x > 0)
        {
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }

        GameObject exitObj = GameObject.Find("CatExit");
        GameObject exitObj2 = GameObject.Find("CatExit 2");
        if (exitObj != null)
        {
            exit = exitObj.transform;
        }
        if (exitObj2 != null)
        {
            exit2 = exitObj2.transform;
        }

        //gets score from Cleanliness counter
        GameObject score = GameObject.Find("Cleanliness Score");
        // Both lookups are by object name and expect those objects to exist in the scene.
        cleaninessBar = score.GetComponent<CleanlinessBar>();

        //gets CatsFed from Cleanliness counter
        GameObject eventManager = GameObject.Find("EventManager");
        catCount = eventManager.GetComponent<CatCountAndSpawner>();


        catAnimator.SetBool("Idle", true);
        this.seeker = GetComponent<Seeker>();
    }

    private void FixedUpdate()
    {
        // While the cat has no secured destination the poop timer stays at zero, so the interval
        // is counted only while moving.
        if (LocationSecured && destination != null)
        {
            // Computed before FlipSpriteDirection, which reads it.
            direction = destination.position - transform.position;
            FlipSpriteDirection();
            PoopIfEaten();
            EatAndDrink();
            WalkOutOfScene();
        }
        else
        {
            timer = 0;
        }
    }



    public void FlipSpriteDirection()
    {
        if (destination.name == "Left")
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        else if (destination.name == "Right")
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }

        // The movement direction decides the facing whenever direction.x is non-zero. Only when it
        // is exactly zero does the name-based choice above stay.
        if (direction.x < 0)
        {
            Vector3 newScale = transform.localScale;
            newScale.x = -16f;
            transform.localScale = newScale;
        }
        else if (direction.x > 0)
        {
            Vector3 newScale = transform.localScale;
            newScale.x = 16f;
            transform.localScale = newScale;
        }
    }

    public void PoopIfEaten()
    {
        // Increment the timer with the time passed since the last frame
        timer += Time.deltaTime;

        // Only cats that have eaten can poop. The pooped flag stops it after the first pile.
        if (timer >= randomInterval && !pooped && hasCatAte && !Overlapping)
        {
            timer = 0; // Reset the timer
            // Each check passes with a chance of 1 in 7 (Range(1, 8) yields 1 to 7). It also needs
            // the cat to be heading to exit and more than 1 unit from it. With randomInterval 2,
            // that is a roll about every 2 seconds. Contamination appears once poopCount reaches
            // maxPoopCount.
            if (Random.Range(1, 8) == 1 && Vector2.Distance(this.transform.position, destination.position) > 1f && destination == exit)
            {
                {
                    poopCount += 1;
                    if (poopCount >= maxPoopCount)
                    {
                        Instantiate(contamination, transform.position, Quaternion.identity);
                        pooped = true;
                    }
                }
            }
        }
    }

    public void EatAndDrink()
    {
        // Arrival means within 0.3 units of a bowl side. Exits are excluded through the
        // destination != exit test.
        if (Vector2.Distance(this.transform.position, destination.position) <= 0.3f && destination != exit)
        {
            // Left and Right are the bowl's side children; this turns the cat to face the bowl
            // from that side.
            if (destination.name == "Left")
            {
                Vector3 newScale = transform.localScale;
                newScale.x = 16f;
                transform.localScale = newScale;
            }
            else if (destination.name == "Right")
            {
                Vector3 newScale = transform.localScale;
                newScale.x = -16f;
                transform.localScale = newScale;
            }

            GameObject parentObject = destination.gameObject.transform.parent.gameObject;
            if (parentObject.CompareTag("filledFoodBowls"))
            {
                if (!hasCatAte)
                {
                    // Clearing LocationSecured stops FixedUpdate processing until Eat finishes.
                    // Retagging the bowl hides it from other cats' ChooseDestination searches.
                    LocationSecured = false;
                    parentObject.tag = "FoodBowl";
                    transform.position = destination.position;
                    StartCoroutine(Eat());
                }
            }
            else if (parentObject.CompareTag("filledWaterBowls"))
            {
                if (!hasCatDrank)
                {
                    LocationSecured = false;
                    parentObject.tag = "WaterBowl";
                    transform.position = destination.position;
                    StartCoroutine(Drink());
                }
            }
            else
            {
                Debug.Log("Unknown object collision");
            }
        }
    }

    public void WalkOutOfScene()
    {
        // A cat counts as out once within 0.2 units of either exit.
        if ((Vector2.Distance(this.transform.position, destination.position) < 0.2f && destination == exit)
            || (Vector2.Distance(this.transform.position, destination.position) < 0.2f && destination == exit2))
        {
            GameObject CatsFed = GameObject.FindGameObjectWithTag("catCounter");
            if (CatsFed != null)
            {
                CatCountAndSpawner catCountAndSpawner = CatsFed.GetComponent<CatCountAndSpawner>();

                // A satisfied cat adds to the fed count and score. An unsatisfied one lowers the
                // score and lets the spawner send a replacement through AddCat.
                if (catCountAndSpawner != null && !hungerAndthirst.unsatisfied)
                {
                    // Increment the catsFed variable in the referenced script
                    catCountAndSpawner.catsFed += 1;
                    catCountAndSpawner.UpdateCatCount();
                    cleaninessBar.AddScore();
                }
                else if (hungerAndthirst.unsatisfied)
                {
                    cleaninessBar.ReduceScore();
                    catCount.AddCat();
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
            // The cat is destroyed in every branch, including the error branches.
            Destroy(gameObject);
        }
    }

    public void ChooseDestination()
    {
        Debug.Log("d");
        // The flag is cleared first and set again at the end only if no destination was found.
        hungerAndthirst.starveAndThirst = false;

        //if isnt filled up
        if (hasCatAte == false || hasCatDrank == false)
        {
            filledFoodBowls = GameObject.FindGameObjectsWithTag("filledFoodBowls");
            filledWaterBowls = GameObject.FindGameObjectsWithTag("filledWaterBowls");

            // Food bowls fill the front of the array and water bowls follow, so the loop below
            // sees both.
            GameObject[] filledBowls = new GameObject[filledFoodBowls.Length + filledWaterBowls.Length];

            System.Array.Copy(filledFoodBowls, filledBowls, filledFoodBowls.Length);
            System.Array.Copy(filledWaterBowls, 0, filledBowls, filledFoodBowls.Length, filledWaterBowls.Length);

            Debug.Log("filledBowls array length is: " + filledBowls.Length.ToString());

            if (filledBowls.Length == 0 || filledBowls == null)
            {
                LocationSecured = false;
                Debug.LogWarning("No filledBowls found");
                return;
            }

            // Choose destination based on the nearest location
            destination = filledBowls[0].transform;
            // The loop only considers bowls on the Default layer, meaning unclaimed ones, of a
            // type the cat still needs. For example, a cat that has eaten, with a food bowl 1 unit
            // away and a water bowl 3 units away, picks the water bowl. If nothing qualifies,
            // destination stays the first array element.
            float closestDistance = float.MaxValue;

            foreach (var bowl in filledBowls)
            {
                if (bowl.layer == LayerMask.NameToLayer("Default"))
                {
                    float distance = Vector2.Distance(transform.position, bowl.transform.position);
                    if (distance < closestDistance)
                    {
                        if ((bowl.tag == "filledFoodBowls" && !hasCatAte) || (bowl.tag == "filledWaterBowls" && !hasCatDrank))
                        {

                            destination = bowl.transform;
                            closestDistance = distance;
                        }
                    }
                }
            }

            // Picking a bowl with either of these two names leaves the cat idle with no
            // destination.
            if (destination.gameObject.name != "StandInFoodBowl" && destination.gameObject.name != "StandInWaterBowl")
            {
                if (destination.gameObject.layer == LayerMask.NameToLayer("Default"))
                {
                    // Moving the bowl to the selected layer claims it: other cats' loops skip it
                    // because it is no longer on Default.
                    destination.gameObject.layer = LayerMask.NameToLayer("selected");
                    LocationSecured = true;

                    // Get the child GameObjects named "Left" and "Right"
                    Transform leftChild = destination.gameObject.transform.Find("Left");
                    Transform rightChild = destination.gameObject.transform.Find("Right");

                    // Calculate the distances to the child GameObjects
                    float distanceToLeft = Vector3.Distance(transform.position, leftChild.position);
                    float distanceToRight = Vector3.Distance(transform.position, rightChild.position);

                    // Set the target position based on the closest child GameObject
                    if (distanceToLeft < distanceToRight)
                    {
                        // The cat walks to the nearer side child, not the bowl centre. EatAndDrink
                        // later reads the child's name for facing and its parent for the bowl.
                        destination = leftChild;
                    }
                    else
                    {
                        destination = rightChild;
                    }

                    //is the cat able to get to this location
                    NNConstraint constraint = NNConstraint.Default;
                    // Turning off walkability constraints lets GetNearest return the closest node
                    // even when it is blocked. IsPathPossible then tells whether the two nodes are
                    // connected.
                    constraint.constrainWalkability = false;

                    GraphNode startNode = AstarPath.active.GetNearest(transform.position, constraint).node;
                    GraphNode targetNode = AstarPath.active.GetNearest(destination.position, constraint).node;

                    if (PathUtilities.IsPathPossible(startNode, targetNode))
                    {
                        Debug.Log("Path possible. Destination is: " + destination.ToString());
                        aiSetter.target = destination;
                        catAnimator.SetBool("Idle", false);
                    }
                    else
                    {
                        Debug.Log(destination);

                        // The nearer side was unreachable, so the opposite side of the same bowl
                        // is tried with the same start node.
                        if (destination == leftChild)
                        {
                            destination = rightChild;
                        }
                        else if (destination == rightChild)
                        {
                            destination = leftChild;
                        }

                        Debug.Log(destination);

                        targetNode = AstarPath.active.GetNearest(destination.position, constraint).node;

                        if (PathUtilities.IsPathPossible(startNode, targetNode))
                        {
                            Debug.Log("Path possible. Destination is: " + destination.ToString());
                            aiSetter.target = destination;
                            catAnimator.SetBool("Idle", false);
                        }

                        else
                        {
                            Debug.Log("Path not possible");
                            LocationSecured = false;
                            aiSetter.target = null;
                            // Both sides are unreachable, so the bowl goes back to Default for
                            // other cats and this cat idles. The null destination makes the end of
                            // this method set starveAndThirst.
                            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
                            destination = null;
                            catAnimator.SetBool("Idle", true);
                        }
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

        //if both are filled up
        else if (hasCatAte && hasCatDrank && !catPaused)
        {
            destination = exit;
            LocationSecured = true;

            NNConstraint constraint = NNConstraint.Default;
            constraint.constrainWalkability = false;

            // PoopIfEaten compares destination with exit, so pooping can happen only on the way to
            // the first exit.
            GraphNode startNode = AstarPath.active.GetNearest(transform.position, constraint).node;
            GraphNode targetNode = AstarPath.active.GetNearest(destination.position, constraint).node;

            if (PathUtilities.IsPathPossible(startNode, targetNode))
            {
                aiSetter.target = destination;
                catAnimator.SetBool("Idle", false);
            }
            else
            {
                destination = exit2;

                targetNode = AstarPath.active.GetNearest(destination.position, constraint).node;

                if (PathUtilities.IsPathPossible(startNode, targetNode))
                {
                    aiSetter.target = destination;
                    catAnimator.SetBool("Idle", false);
                }
                else
                {
                    destination = null;
                    catAnimator.SetBool("Idle", true);
                }
            }
        }

        else
        {
            catAnimator.SetBool("Idle", true);
        }

        if (destination == null)
        {
            hungerAndthirst.starveAndThirst = true;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        Overlapping = true;
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        Overlapping = false;
    }

    public IEnumerator Eat()
    {
        //choose eating animation and duration
        float trueEatingDuration = hungerAndthirst.getEatingDuration();
        Debug.Log(trueEatingDuration);
        catAnimator.SetBool("Eating", true);
        yield return new WaitForSeconds(trueEatingDuration);

        catAnimator.SetBool("Eating", false);
        hasCatAte = true;

        // Range with int arguments excludes the upper bound, so coin is 0 to Odds-1. Matching
        // Odds-1 gives a 1-in-Odds chance; with Odds 1 it always matches.
        int coin = Random.Range(0, Odds);

        SpriteRenderer foodBowlSprite = destination.transform.parent.GetComponent<SpriteRenderer>();
        if (coin == Odds - 1)
        {
            // A contaminated bowl is left off the Default layer, so ChooseDestination will not
            // pick it. Pests are triggered on it instead.
            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Contamination");
            foodBowlSprite.sprite = GlobalSpriteStorage.contaminatedFoodBowl;
            destination.transform.parent.gameObject.GetComponent<PestAttraction>().pestArrival = true;
        }
        else
        {
            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
            foodBowlSprite.sprite = GlobalSpriteStorage.emptyFoodBowl;
            // An emptied bowl is freed and its MoveUnfilled component is switched on.
            destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
        }
        // Clearing destination before ChooseDestination means an unreachable next target leaves it
        // null and marks the cat as starving.
        destination = null;
        ChooseDestination();
    }

    public IEnumerator Drink()
    {
        float trueDrinkingDuration = hungerAndthirst.getDrinkingDuration();
        catAnimator.SetBool("Drinking", true);
        yield return new WaitForSeconds(trueDrinkingDuration);

        catAnimator.SetBool("Drinking", false);
        hasCatDrank = true;

        // coin is 0 to 5. With waterOdds 3, four of the six values reach the first branch.
        int coin = UnityEngine.Random.Range(0, 6);

        SpriteRenderer waterBowlSprite = destination.transform.parent.GetComponent<SpriteRenderer>();
        // The bowl is released before its state is chosen, so a half-empty bowl becomes claimable
        // again.
        destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");

        if (coin <= waterOdds)
        {
            // The first drink from a full bowl leaves it half empty and retagged as filled for
            // other cats. A drink from a half-empty bowl empties it.
            if (waterBowlSprite.sprite == GlobalSpriteStorage.halfEmptyWaterBowl)
            {
                waterBowlSprite.sprite = GlobalSpriteStorage.emptyWaterBowl;
                destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
            }
            else
            {
                waterBowlSprite.sprite = GlobalSpriteStorage.halfEmptyWaterBowl;
                destination.transform.parent.gameObject.tag = "filledWaterBowls";
            }
        }
        else
        {
            // Coins above waterOdds empty the bowl at once, whatever its previous fill.
            waterBowlSprite.sprite = GlobalSpriteStorage.emptyWaterBowl;
            destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
        }

        destination = null;
        ChooseDestination();
    }
}
