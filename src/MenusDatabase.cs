/*
 * Holds the pause menu and makes unparented copies of menus.
 */
using UnityEngine;

[System.Serializable]
public class MenusDatabase
{
    public GameObject PauseMenu;

    public void InstantiateMenu(GameObject menu)
    {
        Object.Instantiate(menu);
    }
}
