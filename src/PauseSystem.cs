/*
 * Base for pause menus: MenusAlreadyActive is true when the list holds at least one menu.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PauseSystem : MonoBehaviour
{

    public List<GameObject> listofActiveMenus;

    public bool MenusAlreadyActive()
    {
        return listofActiveMenus.Count > 0;
    }
}
