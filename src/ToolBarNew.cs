/*
 * Lets the player carry one toolbar item at a time on the cursor and use it with a click. LoadItem
 * spawns the item at the mouse with its collider off and sets clicked. Update then keeps the item
 * on the cursor and sends each left click to PlaceItem, which acts on whatever lies under the
 * cursor according to itemId. Filling a bowl calls GetCatsToCome so idle cats choose again. The
 * clicked flag is the shared switch: clearing it stops both dragging and placing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ToolBarNew: MonoBehaviour
{
    /// <summary>
    /// Prefabs for the item ids used by LoadItem: foodbag 0, waterbottle 1, bowl 2, water 3,
    /// trashcan 4.
    /// </summary>
    public GameObject bowl, water, waterbottle, foodbag, trashcan;

    /// <summary>
    /// Id of the item spawned last; LoadItem destroys the held item first when the new id differs
    /// or the item is still on the cursor.
    /// </summary>
    public int check;
    
    public GameObject selectedItem;

    public string hold;

    public GameObject childObjects;
    public GameObject listOfCats;

    public bool placed;

    /// <summary>
    /// True while an item follows the cursor; left clicks reach PlaceItem only while it is set.
    /// </summary>
    public bool clicked = false;

    public int itemId;

    void Update()
    {
        // MoveItem does its work before its first yield, so each coroutine started here moves the
        // item in the same frame.
        StartCoroutine(MoveItem());

        if (Input.GetMouseButtonDown(0))
        {
            if (clicked == true)
            {
                PlaceItem();
            }
        }
    }

    public IEnumerator MoveItem()
    {
        if (clicked && selectedItem != null)
        {
            // Assigning the Vector3 result to a Vector2 drops z, so the item sits at z 0 rather
            // than at the camera's depth.
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            selectedItem.transform.position = mousePos;
            yield return null;
        }
    }
    /// <summary>
    /// Snaps the bag or bottle onto the bowl's FillSpace child, plays the pour animation and
    /// destroys the item 1.5 seconds later. Clearing clicked at once keeps clicks during the
    /// animation from reaching PlaceItem.
    /// </summary>
    public IEnumerator PlayAnim(GameObject selectedItem, GameObject hold)
    {
        selectedItem.transform.position = hold.transform.Find("FillSpace").position;
        clicked = false;
        selectedItem.GetComponent<Animator>().SetBool("AnimActive", true);
        yield return new WaitForSeconds(1.5f);
        Destroy(selectedItem);
    }

    public void SwitchItem()
    {
        Destroy(selectedItem);
    }

        
    public void PlaceItem()
    { 
        // A zero-length ray at the cursor's world point reports the 2D collider under the cursor,
        // or a null collider when there is none.
        RaycastHit2D hitinfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        switch (itemId)
        {
            case 0:
                // Only an unfilled food bowl on the Default layer qualifies; a miss logs, and
                // because clicked stays true the bag stays on the cursor.
                if (hitinfo.collider != null && hitinfo.collider.gameObject.tag == "FoodBowl" && hitinfo.collider.gameObject.layer == LayerMask.NameToLayer("Default"))
                {
                    GameObject obj = hitinfo.collider.gameObject;
                    obj.GetComponent<MoveUnfilled>().enabled = false;
                    StartCoroutine(PlayAnim(selectedItem, obj));
                    obj.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullFoodBowl;
                    // After retagging, this bowl no longer matches the FoodBowl check, so it can't
                    // be filled twice.
                    obj.tag = "filledFoodBowls";
                    GetCatsToCome();
                }
                else
                {
                    Debug.Log("Cannot place at this location");
                }
                break;
            case 1:
                if (hitinfo.collider != null && hitinfo.collider.gameObject.tag == "WaterBowl" && hitinfo.collider.gameObject.layer == LayerMask.NameToLayer("Default"))
                {
                    GameObject obj = hitinfo.collider.gameObject;
                    obj.GetComponent<MoveUnfilled>().enabled = false;
                    StartCoroutine(PlayAnim(selectedItem, obj));
                    obj.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullWaterBowl;
                    obj.tag = "filledWaterBowls";
                    GetCatsToCome();
                }
                else
                {
                    Debug.Log("Cannot place at this location");
                }
                break;
            case 2:
                // A new bowl may only be dropped on empty space or on a collider tagged Screen.
                // Its collider and MoveUnfilled, both turned off in LoadItem, come back on.
                // Dropping the reference leaves the bowl in the scene.
                if (hitinfo.collider == null || hitinfo.collider.gameObject.tag == "Screen")
                {
                    selectedItem.GetComponent<BoxCollider2D>().enabled = true;
                    selectedItem.GetComponent<MoveUnfilled>().enabled = true;
                    selectedItem = null;
                    clicked = false;
                    
                }
                else
                {
                    Debug.Log("Cannot place at this location");
                }
                break;
            case 3:
                if (hitinfo.collider == null || hitinfo.collider.gameObject.tag == "Screen")
                {
                    selectedItem.GetComponent<BoxCollider2D>().enabled = true;
                    selectedItem.GetComponent<MoveUnfilled>().enabled = true;
                    selectedItem = null;
                    clicked = false;
                }
                else
                {
                    Debug.Log("Cannot place at this location");
                }
                break;
            case 4:
                // Trash on a Destructible-layer object destroys that object and the trash can; a
                // click anywhere else only discards the trash can.
                if (hitinfo.collider != null && hitinfo.collider.gameObject.layer == LayerMask.NameToLayer("Destructible"))
                {
                    if(hitinfo.collider.gameObject.layer != LayerMask.NameToLayer("selected"))
                    {
                        if(hitinfo.collider.gameObject.layer != LayerMask.NameToLayer("Contamination") || (hitinfo.collider.gameObject.layer == LayerMask.NameToLayer("Contamination") && hitinfo.collider.CompareTag("Pests")))
                        {
                            Destroy(hitinfo.collider.gameObject);
                            Destroy(selectedItem);
                            clicked = false;
                        }
                    }
                }
                else
                {
                    Destroy(selectedItem);
                    clicked = false;
                }
                break;
        }
    }

    /// <summary>
    /// Example: holding the bowl (check 2) and loading id 0 destroys the bowl, spawns the food bag
    /// and sets check to 0. The collider is turned off so the cursor raycast doesn't hit the
    /// carried item.
    /// </summary>
    public void LoadItem(int id)
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        itemId = id;
        if (check != itemId || clicked)
        {
            SwitchItem();
        }
        switch (id)
        {
            //foodbag
            case 0:
                selectedItem = Instantiate(foodbag, mousePos, Quaternion.identity);
                selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                clicked = true;
                check = 0;
                break;

            case 1:
                selectedItem = Instantiate(waterbottle, mousePos, Quaternion.identity);
                selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                clicked = true;
                check = 1;
                break;

            case 2:
                selectedItem = Instantiate(bowl, mousePos, Quaternion.identity);
                selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                selectedItem.GetComponent<MoveUnfilled>().enabled = false;
                clicked = true;
                check = 2;
                break;

            case 3:
                selectedItem = Instantiate(water, mousePos, Quaternion.identity);
                selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                selectedItem.GetComponent<MoveUnfilled>().enabled = false;
                clicked = true;
                check = 3;
                break;

            case 4: 
                selectedItem = Instantiate(trashcan, mousePos, Quaternion.identity);
                selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                clicked = true;
                check = 4;
                break;
        }
    }

    public void GetCatsToCome()
    {
        // GetComponentsInChildren also returns listOfCats' own Transform and all deeper
        // descendants, which is why the parent is skipped.
        foreach (Transform child in listOfCats.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject != listOfCats)
            {
                CatMovement catMovement = child.gameObject.GetComponent<CatMovement>();
                HungerAndThirst hungerAndThirst = child.gameObject.GetComponent<HungerAndThirst>();

                if (catMovement != null)
                {
                    if (catMovement.destination != null)
                    {
                        Debug.Log(catMovement.LocationSecured + " " + catMovement.destination.gameObject.name);
                    }

                    // A cat that is eating or drinking keeps its target. Any other cat chooses
                    // again if it has no secured location, or if its destination is the
                    // StandInFoodBowl or StandInWaterBowl object.
                    if (!hungerAndThirst.ConsumingFood && !hungerAndThirst.ConsumingWater)
                    {
                        if (!catMovement.LocationSecured || (catMovement.LocationSecured && catMovement.destination != null && catMovement.destination.gameObject.name == "StandInFoodBowl") || (catMovement.LocationSecured && catMovement.destination != null && catMovement.destination.gameObject.name == "StandInWaterBowl"))
                                {
                                    catMovement.ChooseDestination();
                                }
                    }
                }
            }
        }
    }
}
