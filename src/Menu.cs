/*
 * Draws a text main menu and rebuilds it every frame. The summed vertical axes move pointer over
 * seven rows with wraparound, menuText marks the selected row, and infoText describes it. Enter,
 * Space or the joystick interact button acts on the row. Starting either mode sets the Game flags
 * and levelToLoad, and the next Update loads that scene. The static controller tables and player
 * counts are read by calculateNumberOfKeyboardGamepadPlayers and stay alive after the menu scene
 * unloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

    private Text text;
    public Text infoText;

    /// <summary>
    /// Parallel to controllerIds, indexed by player slot: slot 0 Keyboard id 0, slot 1 Mouse, slot
    /// 2 Keyboard id 1, slot 3 Controller id 0. noOfPlayers must not exceed these four entries.
    /// </summary>
    public static PlayerScript.Controller[] controllers = { PlayerScript.Controller.Keyboard, PlayerScript.Controller.Mouse, PlayerScript.Controller.Keyboard, PlayerScript.Controller.Controller };
    public static int[] controllerIds = { 0, 0, 1, 0 };

    public static int noOfPlayers;
    /// <summary>
    /// These defaults hold until calculateNumberOfKeyboardGamepadPlayers recomputes them.
    /// </summary>
    public static int numberOfKeyboardPlayers = 2;
    public static int numberOfGamepadPlayers = 1;

    /// <summary>
    /// Selected row, kept in 0 to 6.
    /// </summary>
    int pointer;

    int row;

    string lang;

    /// <summary>
    /// The previous frame's axis. The pointer moves only when this was exactly zero, so holding a
    /// direction moves one row. Keyboard and joystick pushed opposite ways sum to zero and move
    /// nothing.
    /// </summary>
    float axisOld;

    int levelToLoad = -1;

    void Start() {
        text = GetComponent<Text>();
        noOfPlayers = 1;
        lang = "English";
        Game.lang = Lang.EN;
    }

    void Update() {
        if (Input.GetButtonDown(InputStr.Cancel)) {
            Application.Quit();
        }

        if (levelToLoad != -1) {
            // Runs on the frame after a mode is chosen, so the Loading text set on that frame is
            // drawn first. This branch never rebuilds the menu text.
            SceneManager.LoadScene(levelToLoad);
        } else {
            float axis = Input.GetAxisRaw(InputStr.Vertical) + Input.GetAxisRaw(InputStr.verticalJoystick);
            if (axisOld == 0f) {
                // Down (negative axis) moves forward. From 6 the pointer goes to 7 and wraps to 0;
                // from 0 up it goes to -1 and wraps to 6.
                if (axis < 0f) {
                    pointer++;
                    if (pointer > 6) {
                        pointer -= 7;
                    }
                } else if (axis > 0f) {
                    pointer--;
                    if (pointer < 0) {
                        pointer += 7;
                    }
                }
            }
            axisOld = axis;

            text.text = "--------Soul Searching--------";

            text.text += "\n\nby Examplesoft's Jordan Doe";

            text.text += "\n\n\n! Super Placeholder Menu !";
            text.text += "\n! Up/Down and Enter to Select !";
            text.text += "\n\n\n";

            // menuText compares row with pointer and advances row, so these lines must stay in
            // pointer order.
            row = 0;
            text.text += "\n" + menuText("Start story mode (single player)");
            text.text += "\n" + menuText("Start full boat mode");
            text.text += "\n" + menuText("Number of players: " + noOfPlayers);
            text.text += "\n" + menuText("Language: " + lang);
            text.text += "\n" + menuText("Music: " + ((Game.debugMusicOff) ? "Off" : "On"));
            text.text += "\n" + menuText("Contact Jordan");
            text.text += "\n" + menuText("Exit");

            infoText.text = "Info:";
            infoText.text += "\n\n";
            // Info indexes follow the row order built above.
            if (pointer == 0) {
                infoText.text += "The main mode of the game, where it'll tell the story of a young man/woman (customizable) leaving home for soul searching. I'm aiming for 2-3 hours of gameplay to convey the story I'm going for."
                    + "\n\nPlayable with Keyboard (Arrows/WASD & space), mouse, and XBox gamepad."
                    + "\n\nNot all that much content in the game right now, lots of same-y islands, and mostly tutorial stuff, should take like 20 mins to see all the exciting stuff.";
            } else if (pointer == 1) {
                infoText.text += "Since it might take a while to unlock everything in the story mode, I made a mode with a nice boat with everything unlocked, and no story bits. And I allowed coop, up to 4 players. The game is totally not balanced, and probably buggy, but I figured local coop is always fun, and I should better test it earlier than late.";
            } else if (pointer == 2) {
                infoText.text += "Up to 4 people."
                    + "\nPlayer 1: WASD & Space"
                    + "\nPlayer 2: Mouse"
                    + "\nPlayer 3: XBox Controller"
                    + "\nPlayer 4: Arrows & Right CTRL"
                    + "\n\nControl schemes will be custumizable in later builds, like playing with 4 gamepads at once, or playing with keyboard and mouse.";
            } else if (pointer == 3) {
                infoText.text += "It's important for me to have English and Turkish versions made by me. I really care about the nuances not being lost in translation, so sometimes I make changes in the dialogue instead of a direct translation.";
            } else if (pointer == 4) {
                infoText.text += "The soundtrack is being made by me. The current tracks will be remade and polished, and there will be lots of more material. But the current style of the tracks should be able to tell you what I'm going for.";
            } else if (pointer == 5) {
                infoText.text += "If you press this button it will open a web page that shows contact details. The easier way to contact Jordan is to mail " + "\n\ncontact@jordangames.example\n\nThe feedback you might give is crucial, thanks for your help!";
            } else if (pointer == 6) {
                infoText.text += "Quit the game as if this is not the most amazing game that's ever been made.";
            }


            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown(InputStr.interactJoystick)) {
                if (pointer == 0) {
                    Game.fullBoatMode = false;
                    Game.debugModeGetResources = false;
                    text.text = "Loading... ";
                    infoText.text = "Loading... ";
                    // The loop adds 120 copies to the first, giving 121 repeats that fill both
                    // texts.
                    for (int i = 0; i < 120; i++) {
                        text.text += "Loading... ";
                        infoText.text += "Loading... ";
                    }
                    levelToLoad = 1;
                } else if (pointer == 1) {
                    Game.fullBoatMode = true;
                    // Full boat mode also turns on debugModeGetResources; story mode turns it off.
                    Game.debugModeGetResources = true;
                    text.text = "Loading... ";
                    infoText.text = "Loading... ";
                    for (int i = 0; i < 120; i++) {
                        text.text += "Loading... ";
                        infoText.text += "Loading... ";
                    }
                    levelToLoad = 1;
                } else if (pointer == 2) {
                    // Cycles 1, 2, 3, 4 and back to 1.
                    noOfPlayers++;
                    if (noOfPlayers > 4) {
                        noOfPlayers = 1;
                    }
                } else if (pointer == 3) {
                    // Toggles between EN and TR and keeps the displayed name in step. Any other
                    // Game.lang is left unchanged.
                    if (Game.lang == Lang.EN) {
                        lang = "Türkçe";
                        Game.lang = Lang.TR;
                    } else if (Game.lang == Lang.TR) {
                        lang = "English";
                        Game.lang = Lang.EN;
                    }
                } else if (pointer == 4) {
                    Game.debugMusicOff = !Game.debugMusicOff;
                } else if (pointer == 5) {
                    Application.OpenURL("http://jordangames.example/contact");
                    
                } else {
                    Application.Quit();
                }
            }
        }
    }

    /// <summary>
    /// Marks the row whose index equals pointer; each call uses the shared counter row and
    /// increments it.
    /// </summary>
    string menuText(string s) {
        string menuText = string.Empty;
        if (row == pointer) {
            menuText = ">>> " + s;
        } else {
            menuText = s;
        }
        row++;
        return menuText;
    }

    /// <summary>
    /// Counts keyboard and gamepad players among the first noOfPlayers slots; Mouse slots count as
    /// neither. With 3 players: Keyboard, Mouse, Keyboard gives 2 keyboard and 0 gamepad. With 4
    /// players it gives 2 and 1. A count of 0 is raised to 1 first.
    /// </summary>
    public static void calculateNumberOfKeyboardGamepadPlayers() {
        if (noOfPlayers == 0) {
            noOfPlayers = 1;
        }

        numberOfKeyboardPlayers = 0; numberOfGamepadPlayers = 0;
        for (int i = 0; i < noOfPlayers; i++) {
            if (controllers[i] == PlayerScript.Controller.Keyboard) {
                numberOfKeyboardPlayers++;
            } else if (controllers[i] == PlayerScript.Controller.Controller) {
                numberOfGamepadPlayers++;
            }
        }
    }
}
