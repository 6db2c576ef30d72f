using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Cleaning : MonoBehaviour
{
    public bool CleaningToolSelected;
    public int ActiveToolID;
    private Vector3 startLinePos;
    public ToolBar toolbar;
    [SerializeField] private GameObject selectedObject;
    [SerializeField] public bool btnOff;

    [SerializeField] private CleanlinessBar cleaningBar;
    private void Update()
    {

        /* if the tool has been clicked and there is a tool in the selectedItem variable in my tool close the tool
        and remove it from the active tool and then reset my active tool to not selected and change 
        my button off bool to true*/
        if (toolbar.clicked == true && toolbar.selectedItem != null)
        {
            //closes tools and sets the bool to not selected
            CleaningToolSelected = false;
            if (selectedObject != null)
            {
                Image image = selectedObject.GetComponent<Image>();

                if (image != null)
                {
                    // Change the color of the Image component to white
                    image.color = Color.white;
                    Debug.Log("white");
                    //gets rid of the button
                    selectedObject = null;
                    btnOff = true;
                }
            }
        }

        //when clicking on an object with the layer name of"Contamination" fix it with the corresponding tool
        if (Input.GetMouseButtonDown(0) && CleaningToolSelected == true)
        {
            Debug.Log("trigger");
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Contamination"))
                {
                    GameObject hitObject = hit.collider.gameObject;
                    string name = hit.collider.gameObject.name;
                    switch (ActiveToolID)
                    {
                        //broom
                        case 0:
                            if (name.Contains("FoodBowl") && !hit.collider.CompareTag("Pests"))
                            {
                                StartCoroutine(BroomCleaning(hitObject));
                                hitObject.layer = LayerMask.NameToLayer("Default");
                                hitObject.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.emptyFoodBowl;
                                hitObject.tag = "FoodBowl";
                                //tell the pest attraction script to stop the pest from coming
                                PestAttraction PestAttraction = hitObject.GetComponent<PestAttraction>();
                                if (PestAttraction != null)
                                {
                                    PestAttraction.pestArrival = false;
                                }
                                cleaningBar.CleaningAddScore();
                            }
                            break;
                        //poop scoop
                        case 1:
                            if (name.Contains("Poop") && !hit.collider.CompareTag("Pests"))
                            {
                                StartCoroutine(PoopCleaning(hitObject));
                                Destroy(hit.collider.gameObject);
                                cleaningBar.CleaningAddScore();
                            }
                            break;
                        //plunger
                        case 2:
                            if (name.Contains("WaterBowl") && !hit.collider.CompareTag("Pests"))
                            {
                                StartCoroutine(DrainCleaning(hitObject));
                                hitObject.layer = LayerMask.NameToLayer("Default");
                                hitObject.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.emptyWaterBowl;
                                hitObject.tag = "WaterBowl";
                                //tell the pest attraction script to stop the pest from coming
                                WaterStagnation WaterStagnation = hitObject.GetComponent<WaterStagnation>();
                                if (WaterStagnation != null)
                                {
                                    WaterStagnation.pestArrival = false;
                                }
                                cleaningBar.CleaningAddScore();
                            }
                            break;
                    }
                    Debug.Log("Clicked on object with 'Contamination' layer");
                    //closes tools and sets the bool to not selected
                    CleaningToolSelected = false;
                    Image image = selectedObject.GetComponent<Image>();

                    if (image != null)
                    {
                        // Change the color of the Image component to white
                        image.color = Color.white;
                        Debug.Log("white");
                        //gets rid of the button
                        selectedObject = null;
                        ActiveToolID = 100;
                    }
                }
            }
        }

    }
    public void CleaningToolActive(int id)
    {
        CleaningToolSelected = true;
        if (selectedObject != null)
        {
            Image image = selectedObject.GetComponent<Image>();

            if (image != null)
            {
                // Change the color of the Image component to white
                image.color = Color.white;
                Debug.Log("white");
            }
        }
        //sets the current tool to off and sets correct bools
        if (id == ActiveToolID && btnOff == false || id == 99 && btnOff == false)
        {
            //if the button doesn't get clicked
            CleaningToolSelected = false;
            btnOff = true;
        }
        else if (CleaningToolSelected == false && id == ActiveToolID && btnOff == true && id != 99)
        {
            //if the button does get clicked on again
            CleaningToolSelected = true;
            btnOff = false;
        }
        ActiveToolID = id;
        if (CleaningToolSelected == true)
        {
            selectedObject = EventSystem.current.currentSelectedGameObject;

            Image image = selectedObject.GetComponent<Image>();

            if (image != null)
            {
                Color darkerWhite = new Color(0.5f, 0.5f, 0.5f);
                // Darken the color of the Image component
                image.color = darkerWhite;
                btnOff = false;
            }
        }
        else if (selectedObject != null)
        {
            Image image = selectedObject.GetComponent<Image>();

            if (image != null)
            {
                // Change the color of the Image component to white
                image.color = Color.white;
                Debug.Log("white");
                selectedObject = null;
            }
        }
    }
    public IEnumerator BroomCleaning(GameObject bowl)
    {
        GameObject prefab = GlobalSpriteStorage.Broom;
        GameObject newBroom = Instantiate(prefab, bowl.transform.position + Vector3.up / 2, Quaternion.identity);
        yield return new WaitForSeconds(1);
        Destroy(newBroom);
    }
    public IEnumerator PoopCleaning(GameObject poop)
    {
        GameObject prefab = GlobalSpriteStorage.BroomPoop;
        GameObject newBroom = Instantiate(prefab, poop.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1);
        Destroy(newBroom);
    }
    public IEnumerator DrainCleaning(GameObject stagnentWater)
    {
        stagnentWater.SetActive(false);
        GameObject prefab = GlobalSpriteStorage.Drain;
        Vector3 prefabPosition = new Vector3(stagnentWater.transform.position.x, stagnentWater.transform.position.y + 1, stagnentWater.transform.position.z);
        GameObject newDrain = Instantiate(prefab, prefabPosition, Quaternion.identity);
        yield return new WaitForSeconds(1);
        Destroy(newDrain);
        stagnentWater.SetActive(true);
    }
}
