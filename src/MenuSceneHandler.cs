using UnityEngine;

/// <summary>
/// Switches the menu scene between the main menu and the customization screen. Only one of the
/// two objects is shown at a time; the customization screen must be hidden while the main menu is
/// up, since PlayerCustomizationScene starts the game once none of its menus is pending.
/// </summary>
public class MenuSceneHandler : MonoBehaviour
{
    public static MenuSceneHandler instance;

    public GameObject mainMenu;
    public GameObject customizationMenu;
    public PlayerCustomizationScene playerCustomizationScene;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the main menu as it was left, with the sub-menu that was open still open.
    /// </summary>
    public void OpenMainMenu()
    {
        customizationMenu.SetActive(false);
        mainMenu.SetActive(true);
    }

    /// <summary>
    /// Game.fullBoatMode and, for random mode, Menu.noOfPlayers must be set before this, as Init
    /// reads them to choose which people and menus to show.
    /// </summary>
    public void OpenCustomizationMenu()
    {
        mainMenu.SetActive(false);
        customizationMenu.SetActive(true);
        playerCustomizationScene.Init();
    }
}
