/*
 * Carries one chosen item at a time for placing, filling or trashing. Toolbar buttons call
 * LoadItem with an id, which spawns that prefab at the cursor with its collider off and sets
 * clicked. A MoveUnfilled bowl in the scene can instead hand itself over by setting selectedItem,
 * clicked and itemId. While clicked, Update keeps the item on the cursor through MoveItem and
 * sends each left click to PlaceItem, which dispatches on itemId. check holds the id last spawned
 * and is set to -1 after a finished action, so the same button spawns a fresh item next time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToolBar : MonoBehaviour
{
    public GameObject bowl;
    public GameObject water;
    public GameObject waterbottle;
    public GameObject foodbag;
    public GameObject trashcan;
    /// <summary>
    /// Id of the item LoadItem last spawned, or -1 once it has been used; LoadItem compares against
    /// it to tell a new choice from a repeat press.
    /// </summary>
    public int check;
    public GameObject selectedItem;
    public string hold;
    public GameObject childObjects;
    private GameObject listOfCats;
    public bool placed;
    public bool clicked;
    public int itemId; //0 foodbag, 1 waterbottle, 2 foodbowl, 3 waterbowl, 4 trashcan
    //Stores the object id if the player wants to change between objects

    public CleanlinessBar cleaninessBar;

    private bool waitOver;
    private bool running;

    // Start is called before the first frame update
    void Start()
    {
        try
        {
            // Looked up by name once; GetCatsToCome walks its descendants.
            listOfCats = GameObject.Find("Cats");
        }
        catch
        {
            Debug.LogError("No GameObject named 'Cats' found in scene");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The coroutine body runs up to its yield inside this call, so the held item reaches the
        // cursor this frame.
        StartCoroutine(MoveItem());

        if (Input.GetMouseButtonDown(0))
        {
            // Clicks only act while an item is held.
            if (clicked == true)
            {
                PlaceItem();
            }
        }
    }

    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        waitOver = true;
    }

    public IEnumerator MoveItem()
    {
        if (clicked && selectedItem != null)
        {
            Vector2 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            selectedItem.transform.position = mousepos;

            yield return null;
        }
    }

    public IEnumerator PlayAnim(GameObject selectedItem, GameObject hold)
    {
        // Snaps the item onto the bowl's child named FillSpace. Setting clicked to false stops it
        // following the cursor, and further clicks do not call PlaceItem during the 1.5-second
        // animation.
        selectedItem.transform.position = hold.transform.Find("FillSpace").position;
        clicked = false;
        Animator anim = selectedItem.GetComponent<Animator>();
        anim.SetBool("AnimActive", true);

        yield return new WaitForSeconds(1.5f);
        // selectedItem still refers to the destroyed object, which Unity's == null then reports as
        // null, so MoveUnfilled can hand over a new item.
        Destroy(selectedItem);
    }

    //Places an item after moving once the mouse button has been clicked
    public void PlaceItem()
    {
        switch (itemId)
        {
            case 0:
                FillFoodBowl();
                break;
            case 1:
                FillWaterBowl();
                break;
            case 2:
                PlaceFoodBowl();
                break;
            case 3:
                PlaceWaterBowl();
                break;
            case 4:
                TrashItem();
                break;
            default:
                break;
        }
    }

    //Destroys the object if the user chooses to change items
    public void SwitchItem()
    {
        Debug.Log("Switch");
        Destroy(selectedItem);
    }

    void FillFoodBowl()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        // A click on empty space leaves the bag in hand.
        if (hit.collider == null)
        {
            return;
        }
        Debug.Log(hit.collider.gameObject);
        if (hit.collider != null)
        {
            Debug.Log(hit.collider.gameObject);
        }
        Debug.Log(hit.collider.gameObject);
        // Only an empty food bowl on the Default layer is filled; any other hit leaves clicked
        // true, so the bag stays held for another try.
        if (hit.collider.gameObject.tag == "FoodBowl" && hit.collider.gameObject.layer == LayerMask.NameToLayer("Default"))
        {
            GameObject obj = hit.collider.gameObject;
            // A filled bowl can no longer be picked up and moved by clicking it.
            obj.GetComponent<MoveUnfilled>().enabled = false;
            StartCoroutine(PlayAnim(selectedItem, obj));
            obj.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullFoodBowl;
            obj.tag = "filledFoodBowls";
            GetCatsToCome();
            // Resetting check lets the food bag button spawn a new bag next time.
            check = -1;
        }

    }

    void FillWaterBowl()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        // Same rules as FillFoodBowl with water bowls; a miss keeps the bottle in hand.
        if (hit.collider != null && hit.collider.gameObject.tag == "WaterBowl" && hit.collider.gameObject.layer == LayerMask.NameToLayer("Default"))
        {
            GameObject obj = hit.collider.gameObject;
            obj.GetComponent<MoveUnfilled>().enabled = false;

            StartCoroutine(PlayAnim(selectedItem, obj));
            obj.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullWaterBowl;
            obj.tag = "filledWaterBowls";
            GetCatsToCome();
            check = -1;
        }
    }

    void PlaceFoodBowl()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        Debug.Log(hit.collider);
        // The bowl is put down only over empty space, a Screen-tagged collider or layer 10; over
        // anything else it stays held.
        if (hit.collider == null ||
        hit.collider.gameObject.tag == "Screen" ||
        hit.collider.gameObject.layer == 10)
        {
            // Restoring the collider and MoveUnfilled makes the placed bowl clickable and movable
            // again.
            selectedItem.GetComponent<BoxCollider2D>().enabled = true;
            selectedItem.GetComponent<MoveUnfilled>().enabled = true;
            selectedItem = null;
            clicked = false;
            check = -1;
        }
    }

    void PlaceWaterBowl()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider == null ||
        hit.collider.gameObject.tag == "Screen" ||
        hit.collider.gameObject.layer == 10)
        {
            selectedItem.GetComponent<BoxCollider2D>().enabled = true;
            selectedItem.GetComponent<MoveUnfilled>().enabled = true;
            selectedItem = null;
            clicked = false;
            check = -1;
        }
    }

    void TrashItem()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        // Clicking empty space or an Immortal or Obstacle object falls to the else branch, which
        // discards the trash can without removing anything.
        if (hit.collider != null && hit.collider.gameObject.layer != LayerMask.NameToLayer("Immortal") && hit.collider.gameObject.layer != LayerMask.NameToLayer("Obstacle"))
        {
            // Of the remaining objects, those on the selected layer and Contamination objects not
            // tagged Pests are kept, and the trash can stays held. A Pests object on Contamination
            // is removed.
            if (hit.collider.gameObject.layer != LayerMask.NameToLayer("selected") &&
            (hit.collider.gameObject.layer != LayerMask.NameToLayer("Contamination") ||
            hit.collider.gameObject.layer == LayerMask.NameToLayer("Contamination") && hit.collider.CompareTag("Pests"))) //From layer selected to Contamination but only if its pests
            {
                Destroy(hit.collider.gameObject);
                Destroy(selectedItem);
                clicked = false; //So that the user is still able to click on objects even if they delete an uncleaned bowl
                // Destroy takes effect at the end of the frame, so the hit collider can still be
                // read here.
                if (hit.collider.CompareTag("Pests"))
                {
                    cleaninessBar.CleaningAddScore();
                }
                check = -1; //removes so the same item can be placed twice after this item is deleted if it hadnt been picked up yet
            }
        }
        else
        {
            Destroy(selectedItem);
            clicked = false;
            check = -1;
        }
    }

    //Handles the switching of multiple different items
    public void LoadItem(int id)
    {
        Vector2 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        itemId = id;
        // Any held item, including a bowl picked up from the scene, is destroyed before a
        // different id is loaded. For example, holding the bag (check 0) and pressing id 1
        // destroys the bag, spawns a bottle and sets check to 1. Pressing id 0 while check is 0
        // spawns nothing.
        if (check != itemId)
        {
            SwitchItem();
        }

        switch (id)
        {
            case 0:
                if (check != itemId)
                {
                    selectedItem = Instantiate(foodbag, mousepos, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    clicked = true;
                    check = 0;
                }
                break;
            case 1:
                if (check != itemId)
                {
                    selectedItem = Instantiate(waterbottle, mousepos, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    clicked = true;
                    check = 1;
                }
                break;
            case 2:
                if (check != itemId)
                {
                    selectedItem = Instantiate(bowl, mousepos, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    // MoveUnfilled is off while the bowl is carried, so its own click handler
                    // cannot pick it up again; PlaceFoodBowl and PlaceWaterBowl turn it back on.
                    selectedItem.GetComponent<MoveUnfilled>().enabled = false;
                    clicked = true;
                    check = 2;
                }
                break;
            case 3:
                if (check != itemId)
                {
                    selectedItem = Instantiate(water, mousepos, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    selectedItem.GetComponent<MoveUnfilled>().enabled = false;
                    clicked = true;
                    check = 3;
                }
                break;
            case 4:
                if (check != itemId)
                {
                    selectedItem = Instantiate(trashcan, mousepos, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    clicked = true;
                    check = 4;
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Called after a bowl is filled. Each cat under listOfCats that is not eating or drinking is
    /// told to choose a destination again if it has no secured spot or is secured at
    /// StandInFoodBowl or StandInWaterBowl.
    /// </summary>
    public void GetCatsToCome()
    {
        foreach (Transform child in listOfCats.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject != listOfCats)
            {
                CatMovement move = child.gameObject.GetComponent<CatMovement>();
                HungerAndThirst hungerAndThirst = child.gameObject.GetComponent<HungerAndThirst>();

                if (move != null)
                {
                    if (move.destination != null)
                    {
                        Debug.Log(move.LocationSecured + " " + move.destination.gameObject.name);
                    }

                    if (!hungerAndThirst.ConsumingFood && !hungerAndThirst.ConsumingWater)
                    {
                        if (!move.LocationSecured ||
                            (move.LocationSecured && move.destination != null && move.destination.gameObject.name == "StandInFoodBowl") ||
                            (move.LocationSecured && move.destination != null && move.destination.gameObject.name == "StandInWaterBowl"))
                        {
                            move.ChooseDestination();
                        }
                    }
                }
            }
        }

    }
}
