using UnityEngine;

public class OnClickOrder : MonoBehaviour
{
    public ItemBar itemBar;
    public Switch switchs;
    // Start is called before the first frame update

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClickOrder()
    {
        switchs.OnObjectClick();
    }

    
}
