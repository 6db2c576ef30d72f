/*
 * Lets the player pick an item from UI buttons and carry it to a bowl. Each frame Update turns the
 * cursor into a world point, raycasts there and passes both to OnObjectClick. With nothing
 * selected, OnObjectClick reads the EventSystem's selected button and spawns the matching prefab
 * at the cursor. With a selection, it drags that item, and a left click over the matching empty
 * bowl fills the bowl, starts PlayAnim and calls GetCatsToCome. selectedObject, selectedItem and
 * check are shared with PlayAnim and Switch, which clear them to end a selection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemBar : MonoBehaviour
{
    public GameObject bowl;
    public GameObject water;
    public GameObject waterbottle;
    public GameObject foodbag;
    public GameObject selectedObject;
    public GameObject check;
    public GameObject selectedItem;
    public string hold;
    public GameObject childObjects;
    public GameObject listOfCats;
    public bool placed;
    public bool clicked;
    public Destroy Destruction;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void Update()
    {
        // A zero-direction 2D raycast only reports the collider lying under the cursor point.
        Vector2 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(mousepos, Vector2.zero);

        OnObjectClick(hit, mousepos);
    }

    public IEnumerator PlayAnim(GameObject selectedItem)
    {
        // Runs one fill: lifts the item half a unit and starts its animation. After 1.5 seconds it
        // destroys the item and clears selectedObject and check, so the next button press counts
        // as a new selection. The parameter shadows the field of the same name.
        selectedItem.transform.position += Vector3.up / 2;
        Animator anim = selectedItem.GetComponent<Animator>();
        anim.SetBool("AnimActive", true);

        yield return new WaitForSeconds(1.5f);
        selectedObject = null;
        Destroy(selectedItem);
        check = null;
        clicked = false;
    }


    public void OnObjectClick(RaycastHit2D hit, Vector2 raycastOrigin)
    {
        // While an item is held, it is moved to the cursor every frame before the click is
        // checked.
        if (selectedObject != null)
        {
            selectedItem.transform.position = raycastOrigin;

            if (Input.GetMouseButtonDown(0))
            {
                Debug.Log("Clicking");


                // A click that misses the matching empty bowl does nothing, so the bag or bottle
                // stays in hand.
                if (selectedObject.tag == "Food")
                {
                    if (hit.collider != null && hit.collider.gameObject.tag == "FoodBowl")
                    {
                        GameObject obj = hit.collider.gameObject;
                        StartCoroutine(PlayAnim(selectedItem));
                        obj.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullFoodBowl;
                        obj.tag = "filledFoodBowls";
                        GetCatsToCome();
                    }
                }
                else if (selectedObject.tag == "Water")
                {
                    if (hit.collider != null && hit.collider.gameObject.tag == "WaterBowl")
                    {
                        GameObject obj = hit.collider.gameObject;

                        StartCoroutine(PlayAnim(selectedItem));
                        obj.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullWaterBowl;
                        obj.tag = "filledWaterBowls";
                        GetCatsToCome();
                    }
                }
                else if (selectedObject.tag == "CatBowlUI" || selectedObject.tag == "WaterBowlUI")
                {
                    // For a bowl, any click puts it down: the spawned object stays where it is and
                    // only the references to it are dropped.
                    selectedObject = null;
                    selectedItem = null;
                    check = null;
                    clicked = false;
                }
            }

        }
        else
        {
            //Holds the UI elements pressed by the player
            selectedObject = EventSystem.current.currentSelectedGameObject;

            // Skips the button already recorded in check; a tag not listed below clears
            // selectedObject, so the same test runs again next frame.
            if (selectedObject != null && selectedObject != check)
            {
                if (selectedObject.tag == "WaterBowlUI")
                {
                    selectedItem = Instantiate(water, raycastOrigin, Quaternion.identity);
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false;
                }
                else if (selectedObject.tag == "CatBowlUI")
                {
                    selectedItem = Instantiate(bowl, raycastOrigin, Quaternion.identity);
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false;
                }
                else if (selectedObject.tag == "Food")
                {
                    selectedItem = Instantiate(foodbag, raycastOrigin, Quaternion.identity);
                    // The bag sits at the cursor, so its collider is turned off to let the raycast
                    // reach the bowl beneath it rather than the bag itself.
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false;
                }
                else if (selectedObject.tag == "Water")
                {
                    selectedItem = Instantiate(waterbottle, raycastOrigin, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false;
                }
                else
                    selectedObject = null;
            }
        }
    }
    private void GetCatsToCome()
    {
        // GetComponentsInChildren includes listOfCats itself and deeper descendants, so the root
        // is skipped and objects without CatMovement are ignored.
        foreach (Transform child in listOfCats.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject != listOfCats)
            {
                CatMovement move = child.gameObject.GetComponent<CatMovement>();
                HungerAndThirst hungerAndThirst = child.gameObject.GetComponent<HungerAndThirst>();
                BeserkCat beserk = child.gameObject.GetComponent<BeserkCat>();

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
