/*
 * Runs the customization screen. Init shows either the single story figure or one figure and menu
 * per player. Update gathers every shown figure's appearance into static lists, rebuilding them
 * only when the static changed flag is set, which menus raise on any edit. Update also routes
 * input to each menu. Once every visible menu reports processDone, it picks a fresh save slot,
 * sets the level to load and sends analytics. While a level load is pending, or after Cancel or
 * back, the rest of Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCustomizationScene : MonoBehaviour
{
    public static bool backPressed;
    public static bool changed;

    public Person playerStory;
    public PlayerCustomizationMenu menuStory;

    public Person[] people;
    public PlayerCustomizationMenu[] menus;
    public MenuHandler[] menuHandlers;

    /// <summary>
    /// Written by every menu's partner selector, so all players share one value. It starts as
    /// female.
    /// </summary>
    public static Gender attractedTo = Gender.female;

    public static List<Gender> genders;
    public static List<BodyType> bodyTypes;
    public static List<ArmType> armTypes;
    public static List<Clr> mainColors;
    public static List<Clr> eyeColors;
    public static List<Clr> armColors;
    public static List<Clr> legColors;
    public static List<Clr> arm2Colors;
    public static List<Clr> leg2Colors;
    public static List<bool> armLegColorss;
    public static List<bool> armLeg2Colorss;

    public void Init()
    {
        // Forces the first Update to fill the lists even if no menu edits anything.
        changed = true;
        genders = new List<Gender>();
        bodyTypes = new List<BodyType>();
        armTypes = new List<ArmType>();
        mainColors = new List<Clr>();
        eyeColors = new List<Clr>();
        armColors = new List<Clr>();
        legColors = new List<Clr>();
        arm2Colors = new List<Clr>();
        leg2Colors = new List<Clr>();
        armLegColorss = new List<bool>();
        armLeg2Colorss = new List<bool>();

        // Full boat mode keeps a chosen player count but raises 0 to 1. Story mode always uses one
        // player.
        if (Game.fullBoatMode)
        {
            if (Menu.noOfPlayers == 0)
            {
                Menu.noOfPlayers = 1;
            }
        }
        else
        {
            Menu.noOfPlayers = 1;
        }

        playerStory.gameObject.SetActive(!Game.fullBoatMode);
        menuStory.gameObject.SetActive(!Game.fullBoatMode);
        if (!Game.fullBoatMode)
        {
            menuStory.Reset();
        }
        // people, menus and menuHandlers are all indexed by the same i, so each must be at least
        // as long as menus.
        for (int i = 0; i < menus.Length; i++)
        {
            if (Game.fullBoatMode && i < Menu.noOfPlayers)
            {
                people[i].gameObject.SetActive(true);
                menus[i].gameObject.SetActive(true);
                menus[i].Reset();
                // Spreads the figures symmetrically about x = 0 with a gap of 12 minus the player
                // count. Two players sit at -5 and 5; three sit at -9, 0 and 9.
                people[i].transform.localPosition = new Vector3((12 - Menu.noOfPlayers) * (i - (Menu.noOfPlayers * .5f - .5f)), people[i].transform.localPosition.y, people[i].transform.localPosition.z);
                // Lines each menu up under its figure by converting the figure's world position to
                // a screen x through Camera.main.
                menus[i].transform.position = new Vector3(Camera.main.WorldToScreenPoint(people[i].transform.position).x, menus[i].transform.position.y, menus[i].transform.position.z);
            }
            else
            {
                people[i].gameObject.SetActive(false);
                menus[i].gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // levelToLoad is -1 until a level is chosen. Once this scene sets it, nothing below runs
        // again.
        if (Game.levelToLoad != -1)
        {
            return;
        }

        if (Input.GetButtonDown(InputStr.Cancel) || Input.GetButtonDown(InputStr.BackJoystick) || backPressed)
        {
            // Cleared first so the static flag cannot reopen the main menu on a later frame.
            backPressed = false;
            MenuSceneHandler.instance.OpenMainMenu();
            return;
        }

        if (changed)
        {
            changed = false;
            genders.Clear();
            bodyTypes.Clear();
            armTypes.Clear();
            mainColors.Clear();
            eyeColors.Clear();
            armColors.Clear();
            legColors.Clear();
            arm2Colors.Clear();
            leg2Colors.Clear();
            armLegColorss.Clear();
            armLeg2Colorss.Clear();
            // Story mode records only the story figure; the player loop is used only in full boat
            // mode.
            if (!Game.fullBoatMode)
            {
                genders.Add(playerStory.gender);
                bodyTypes.Add(playerStory.bodyType);
                armTypes.Add(playerStory.armType);
                mainColors.Add(playerStory.mainColor);
                eyeColors.Add(playerStory.eyeColor);
                armColors.Add(playerStory.armColor);
                legColors.Add(playerStory.legColor);
                arm2Colors.Add(playerStory.arm2Color);
                leg2Colors.Add(playerStory.leg2Color);
                armLegColorss.Add(playerStory.armLegColors);
                armLeg2Colorss.Add(playerStory.armLeg2Colors);
            }
            else
            {
                for (int i = 0; i < people.Length; i++)
                {
                    Person person = people[i];
                    if (person == null || !person.gameObject.activeSelf)
                    {
                        // Stops at the first unassigned or hidden slot, so the lists cover only the
                        // leading people that play.
                        break;
                    }
                    genders.Add(person.gender);
                    bodyTypes.Add(person.bodyType);
                    armTypes.Add(person.armType);
                    mainColors.Add(person.mainColor);
                    eyeColors.Add(person.eyeColor);
                    armColors.Add(person.armColor);
                    legColors.Add(person.legColor);
                    arm2Colors.Add(person.arm2Color);
                    leg2Colors.Add(person.leg2Color);
                    armLegColorss.Add(person.armLegColors);
                    armLeg2Colorss.Add(person.armLeg2Colors);
                }
            }
        }

        for (int i = 0; i < menus.Length; i++)
        {
            if (menuHandlers[i] != null)
            {
                // With one player, every handler accepts any input; otherwise slot i takes
                // Menu.controllers[i]. Menu.controllerIds[i] is read in both cases, so that array
                // must cover every menu slot.
                if (Menu.noOfPlayers < 2)
                {
                    menuHandlers[i].controller = PlayerScript.Controller.Everything;
                }
                else
                {
                    menuHandlers[i].controller = Menu.controllers[i];
                }

                menuHandlers[i].controllerId = Menu.controllerIds[i];
            }
        }

        // The game starts only when every active menu, and the story menu if shown, has
        // processDone. Hidden menus are ignored.
        bool startGame = true;
        for (int i = 0; i < menus.Length; i++)
        {
            if (menus[i].gameObject.activeSelf)
            {
                if (!menus[i].processDone)
                {
                    startGame = false;
                    break;
                }
            }
        }
        if (menuStory.gameObject.activeSelf)
        {
            if (!menuStory.processDone)
            {
                startGame = false;
            }
        }
        if (startGame)
        {
            startGame = false;
            // Uses the next unused slot index, giving a key such as saveSlot3: in the format
            // SaveSlotsButton reads.
            GameState.saveSlot = "saveSlot" + GameState.getNextAvailableSaveSlot() + ":";
            // Loads level 3 for full boat mode and level 2 for story mode, the same mapping
            // StartSavedGameButton uses for loaded games.
            Game.levelToLoad = Game.fullBoatMode ? 3 : 2;
            Game.setupLoadingScreen();

            // Reports only the first player's appearance. Init ensures at least one player, and
            // the lists were rebuilt earlier in this Update, so index 0 exists.
            WelnoriaAnalytics.CustomEvent("characterCustomization", new Dictionary<string, object>
                    {
                        { "gender", (int)genders[0] },
                        { "bodyType", (int)bodyTypes[0] },
                        { "armType", (int)armTypes[0] },
                        { "mainColor", (int)mainColors[0] },
                        { "eyeColor", (int)eyeColors[0] },
                        { "attractedTo", (int)attractedTo },
                        { "saveSlot", GameState.saveSlot },
                        { "fullBoatMode", Game.fullBoatMode },
                        { "noOfPlayers", Game.noOfPlayers }
                    });

            // Sends 1 when the partner choice is the first player's own gender.
            WelnoriaAnalytics.GameAnalyticsEvent("characterCustomizationGay", attractedTo == genders[0] ? 1f : 0f);
        }
    }
}
