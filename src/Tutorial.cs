using UnityEngine;

/// <summary>
/// A button prompt beside an Interact object: it shows which button uses the object while a player
/// who can use it stands there. Prompts show only in a game started in this session (tutorialsOn),
/// while the "Button Prompts" option is on, and while the object's own script wants the hint
/// (Interact.tutorialOn, e.g. the bucket only when the player is thirsty).
/// </summary>
public class Tutorial : MonoBehaviour {

    /// <summary>
    /// True for a new game, false once a saved game is loaded (GameState).
    /// </summary>
    public static bool tutorialsOn = true;

    public Interact interact;
    /// <summary>
    /// The prompt for keyboard and mouse players and the one for gamepad players, both children of
    /// this object.
    /// </summary>
    public GameObject keyboardPrompt;
    public GameObject controllerPrompt;

    void Update() {
        bool show = tutorialsOn && !Game.debugDisableTutorials && interact.tutorialOn && interact.playerIsHere && interact.playerAble();
        bool gamepad = false;
        if (show) {
            PlayerScript.Controller controller = interact.player.controller;
            // A single player owns every device, so the prompt follows the device last used.
            if (controller == PlayerScript.Controller.Everything) {
                controller = Game.activeController;
            }
            gamepad = controller == PlayerScript.Controller.Controller;
        }
        keyboardPrompt.SetActive(show && !gamepad);
        controllerPrompt.SetActive(show && gamepad);
    }
}
