using UnityEngine;

public class MoveUnfilled : MonoBehaviour
{
    public ToolBar toolBar;
    public int id; //0 foodbag, 1 waterbottle, 2 foodbowl, 3 waterbowl, 4 trashcan

    // Start is called before the first frame update
    void Start()
    {
        toolBar = GameObject.Find("Toolbar").GetComponent<ToolBar>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject == gameObject)
        {
            if (Input.GetMouseButtonDown(0))
            {
                MovingItem();
            }
        }

    }

    void MovingItem()
    {
        if (toolBar.selectedItem == null && toolBar.clicked == false)
        {
            toolBar.selectedItem = this.gameObject;
            toolBar.clicked = true;
            toolBar.itemId = this.id;
            toolBar.selectedItem.GetComponent<BoxCollider2D>().enabled = false; //Disable Collider so it does not hinder cats from finding the correct bowl
            this.enabled = false;
        }
    }
}
