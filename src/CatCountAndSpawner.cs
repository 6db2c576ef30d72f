/*
 * Spawns cats at random spawn points on a timer and tracks how many have been fed against the
 * goal. Update spawns one cat per interval until CurrentCatsSpawned reaches numOfCatsToSpawn,
 * which starts equal to numOfCatsToFeed. Cats call UpdateCatCount after being fed and AddCat after
 * leaving unsatisfied. When an EndlessLevel is assigned, SpawnCat also raises the cleanliness
 * modifier at milestones and sets each cat's contamination odds from the difficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CatCountAndSpawner : MonoBehaviour
{
    public TextMeshProUGUI numOfCatsFed;
    public float interval;
    private float timer;

    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip[] spawnSounds;

    public GameObject parentObject;

    [Header("Cat spawn details")]
    public Transform[] spawnLocations;
    public float CurrentCatsSpawned;
    public int numOfCatsToFeed;
    public int numOfCatsToSpawn; //for the specific number to win
    public GameObject catToSpawn;
    public GameObject catToSpawn100;

    [Header("Win condition trigger")]
    public bool catsHaveBeenFed;
    public int catsFed;

    [Header("Misc")]
    [SerializeField] EndlessLevel endless;
    public GameObject score; //endless person cat bonus and difficulty


    private void Start()
    {
        UpdateCatCount();
        numOfCatsToSpawn = numOfCatsToFeed;
    }

    private void Update()
    {
            timer += Time.deltaTime;
        // A spawn resets the timer only when the cap allows it, so the timer keeps growing while
        // the cap is reached.
        if (timer >= interval && CurrentCatsSpawned < numOfCatsToSpawn)
            {
                timer = 0f;
                SpawnCat();
            }
    }

    public void SpawnCat()
    {
        int randomIndex = Random.Range(0, spawnLocations.Length);
        Transform randomSpawnLocation = spawnLocations[randomIndex];
        GameObject spawnedCat = Instantiate(catToSpawn, randomSpawnLocation.position, Quaternion.identity);

        if(endless != null)
        {
            // These checks run before the count is incremented. A value of 25 therefore matches
            // while the 26th cat is spawned.
            if (CurrentCatsSpawned == 25)
            {
                score.GetComponent<CleanlinessBar>().modifier += 25;
            }
            if (CurrentCatsSpawned == 50)
            {
                score.GetComponent<CleanlinessBar>().modifier += 25;
            }
            // From here on, later spawns use the other prefab. The cat being spawned now still
            // uses the old one.
            if (CurrentCatsSpawned == 100)
            {
                catToSpawn = catToSpawn100;
            }

            CatMovement catMovement = spawnedCat.GetComponent<CatMovement>();
            float difficultyScale = (endless.Difficulty / endless.maxDifficulty);
            // Odds falls from 5 at zero difficulty to 1 at maximum. For example, a scale of 0.5
            // gives RoundToInt(5 - 2) = 3. CatMovement.Eat contaminates the bowl with a chance of
            // 1 in Odds.
            int odds = Mathf.RoundToInt(5 - (difficultyScale * 4));
            catMovement.Odds = Mathf.Max(odds, 1); // Ensure the odds are at least 1
        }

        spawnedCat.transform.parent = parentObject.transform;
        CurrentCatsSpawned += 1;


        // Play a random spawn sound
        PlayRandomSpawnSound();
    }

    public void UpdateCatCount()
    {
        numOfCatsFed.text = $"{catsFed}/{numOfCatsToFeed}";
        if (catsFed >= numOfCatsToFeed)
        {
            Debug.Log("u win");
            catsHaveBeenFed = true;
        }
    }

    public void PlayRandomSpawnSound()
    {
        if (spawnSounds.Length > 0)
        {
            int randomIndex = Random.Range(0, spawnSounds.Length);
            source.PlayOneShot(spawnSounds[randomIndex]);
        }
        else
        {
            Debug.LogWarning("No spawn sounds assigned.");
        }
    }

    /// <summary>
    /// Lets one more cat spawn to replace an unsatisfied one. In endless mode the spawned count
    /// goes down; otherwise the cap goes up.
    /// </summary>
    public void AddCat()
    {
        if (endless != null)
        {
            CurrentCatsSpawned -= 1;
        }
        else
        {
            numOfCatsToSpawn++;
        }
    }
}
