/*
 * Starts full boat mode. On press it sets Game.fullBoatMode and Game.debugModeGetResources, opens
 * the customization menu and assigns input devices for four player slots, which
 * PlayerCustomizationScene reads by menu index.
 */
using UnityEngine;

public class StartFullBoatButton : MonoBehaviour
{
    private WelnoriaButton button;

    public UnityEngine.UI.Text shortText;
    // Use this for initialization
    void Start()
    {
        button = GetComponent<WelnoriaButton>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.lang == Lang.EN)
        {
            button.text.text = "Start";
        }
        else if (Game.lang == Lang.TR)
        {
            button.text.text = "Başla";
        }

        if (button.pressed)
        {
            Game.fullBoatMode = true;
            Game.debugModeGetResources = true;
            MenuSceneHandler.instance.OpenCustomizationMenu();
            // When a gamepad is the active device, it goes to the first player; otherwise the
            // keyboard leads and the gamepad comes last. The two keyboard entries are told apart
            // by ids 0 and 1.
            if (Game.activeController == PlayerScript.Controller.Controller)
            {
                Menu.controllers = new PlayerScript.Controller[]{
                PlayerScript.Controller.Controller, PlayerScript.Controller.Keyboard,
                PlayerScript.Controller.Mouse ,PlayerScript.Controller.Keyboard };
                Menu.controllerIds = new int[] { 0, 0, 0, 1 };
            }
            else
            {
                Menu.controllers = new PlayerScript.Controller[]{
                PlayerScript.Controller.Keyboard, PlayerScript.Controller.Mouse,
                PlayerScript.Controller.Keyboard, PlayerScript.Controller.Controller };
                Menu.controllerIds = new int[] { 0, 0, 1, 0 };
            }
        }
    }
}
