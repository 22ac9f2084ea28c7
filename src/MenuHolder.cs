using UnityEngine;

/// <summary>
/// Sits on the pause menu object and knows its menus, so Game can back out of a sub-menu with
/// Cancel before it unpauses. The pause menu starts hidden, so instance stays null until it is
/// first shown.
/// </summary>
public class MenuHolder : MonoBehaviour
{
    public static MenuHolder instance;

    /// <summary>
    /// The pause menu's first page, the one Cancel closes the pause menu from.
    /// </summary>
    public MenuHandler mainMenu;
    /// <summary>
    /// Every menu of the pause menu, the main one included.
    /// </summary>
    public MenuHandler[] menus;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The shown menu that takes input; the main menu when none does.
    /// </summary>
    public MenuHandler activeMenu()
    {
        for (int i = 0; i < menus.Length; i++)
        {
            if (menus[i].gameObject.activeSelf && menus[i].scriptEnabled)
            {
                return menus[i];
            }
        }
        return mainMenu;
    }

    public bool isActiveMenuMain()
    {
        return activeMenu() == mainMenu;
    }
}
