using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the menu buttons of one menu object: a pointer moved by the vertical input of the
/// menu's controller (or by mouse hover) shows one button as over, and Interact/Submit or a click
/// presses it. The buttons must be menuButtons, since they take menuButtonOver, pressed and
/// pressing from here. A sub-menu is opened by hiding this menu and showing the other. Menus are
/// hidden through their CanvasGroup's alpha, not deactivated: their scripts go on running with
/// scriptEnabled false (SaveSlotsButton hides its preview figures then), and a menu's scripts have
/// started before another menu hands it work (RollBackSavedGameButton calls InitRollBack on the
/// roll-back list before opening it). A menu that OpenMenu or Back shows or hides has a CanvasGroup.
/// </summary>
public class MenuHandler : MonoBehaviour
{
    public List<WelnoriaButton> buttons = new List<WelnoriaButton>();

    /// <summary>
    /// Index into buttons. A value outside the list, like the -2 MagicMenu sets, shows no button
    /// as over until the first step.
    /// </summary>
    public int pointer;

    public PlayerScript.Controller controller = PlayerScript.Controller.Everything;
    public int controllerId;

    /// <summary>
    /// False while the menu takes no input: a sub-menu is open over it, or its owner turned it
    /// off. Set through scriptsEnabled.
    /// </summary>
    public bool scriptEnabled = true;

    /// <summary>
    /// The menu each button opens when pressed, by button index; null or a shorter array opens
    /// nothing.
    /// </summary>
    public GameObject[] buttonMenus;
    /// <summary>
    /// Pressing this button (one of buttons) goes back to the menu that opened this one.
    /// </summary>
    public WelnoriaButton backButton;

    /// <summary>
    /// The menu that opened this one through OpenMenu; Back returns to it.
    /// </summary>
    private MenuHandler previousMenu;

    private float axisOld;
    private Vector3 mousePositionOld;
    /// <summary>
    /// Set when the menu is shown or turned on, so the press that opened it is not taken again
    /// by this menu in the same frame.
    /// </summary>
    private bool skipInput;

    void OnEnable()
    {
        skipInput = true;
        mousePositionOld = Input.mousePosition;
    }

    /// <summary>
    /// A deactivated menu (the main menu while the customization screen is up, a closed pause
    /// menu) drops its press states, so a press is not read again when it is shown.
    /// </summary>
    void OnDisable()
    {
        clearPresses();
    }

    private void clearPresses()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].pressed = false;
            buttons[i].pressing = false;
            buttons[i].menuButtonOver = false;
        }
    }

    void Update()
    {
        if (!scriptEnabled)
        {
            return;
        }
        bool skip = skipInput;
        skipInput = false;

        // Steps once per push, like the text menu: the axis must be released before the next
        // step. Down moves to the next button, up to the previous one, wrapping around.
        float axis = verticalAxis();
        if (!skip && axisOld == 0f)
        {
            if (axis < 0f)
            {
                step(1);
            }
            else if (axis > 0f)
            {
                step(-1);
            }
        }
        axisOld = axis;

        // The mouse takes the pointer only when it moves or clicks, so a resting cursor does not
        // pull the pointer back from the keys.
        int hovered = -1;
        bool mouseClicked = false;
        bool mouseHolding = false;
        if (controller == PlayerScript.Controller.Everything || controller == PlayerScript.Controller.Mouse)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (buttons[i].mouseOver && buttons[i].pressable())
                {
                    hovered = i;
                    break;
                }
            }
            Vector3 mousePosition = Input.mousePosition;
            if (hovered != -1 && (mousePosition != mousePositionOld || Game.mouseDown))
            {
                pointer = hovered;
            }
            mousePositionOld = mousePosition;
            mouseClicked = !skip && hovered != -1 && hovered == pointer && Game.mouseDown;
            mouseHolding = hovered != -1 && hovered == pointer && Game.mouse;
        }

        bool pressedNow = (!skip && interactButton(Input.GetButtonDown)) || mouseClicked;
        bool pressingNow = interactButton(Input.GetButton) || mouseHolding;

        int pressedIndex = -1;
        for (int i = 0; i < buttons.Count; i++)
        {
            WelnoriaButton button = buttons[i];
            bool pointed = i == pointer && button.pressable();
            button.menuButtonOver = i == pointer;
            // pressed plays the press sound on every true assignment, so it is true only on the
            // frame of the press.
            button.pressed = pointed && pressedNow;
            if (button.pressed)
            {
                pressedIndex = i;
            }
            button.pressing = pointed && pressingNow;
        }

        if (pressedIndex != -1)
        {
            if (buttonMenus != null && pressedIndex < buttonMenus.Length && buttonMenus[pressedIndex] != null)
            {
                OpenMenu(buttonMenus[pressedIndex]);
            }
            else if (buttons[pressedIndex] == backButton)
            {
                Back();
            }
        }
    }

    /// <summary>
    /// Moves the pointer by dir to the next button that is not hidden. From outside the list, down
    /// goes to the first button and up to the last.
    /// </summary>
    private void step(int dir)
    {
        int count = buttons.Count;
        int p = pointer;
        if (p < 0 || p >= count)
        {
            p = dir > 0 ? -1 : count;
        }
        for (int n = 0; n < count; n++)
        {
            p += dir;
            if (p >= count)
            {
                p = 0;
            }
            else if (p < 0)
            {
                p = count - 1;
            }
            if (buttons[p].pressable())
            {
                pointer = p;
                return;
            }
        }
    }

    /// <summary>
    /// The vertical input of this menu's controller. Everything reads the keyboard and any
    /// gamepad; Keyboard and Controller read their own device by controllerId, with the keyboard
    /// split in two sets when two keyboard players play, as PlayerScript does. Mouse has none.
    /// </summary>
    private float verticalAxis()
    {
        if (controller == PlayerScript.Controller.Everything)
        {
            return Input.GetAxisRaw(InputStr.Vertical) + Input.GetAxisRaw(InputStr.verticalJoystick) + Input.GetAxisRaw(InputStr.verticalDpad);
        }
        if (controller == PlayerScript.Controller.Keyboard)
        {
            if (Menu.numberOfKeyboardPlayers < 2)
            {
                return Input.GetAxisRaw(InputStr.Vertical);
            }
            return Input.GetAxisRaw(InputStr.VerticalKeyboard(controllerId));
        }
        if (controller == PlayerScript.Controller.Controller)
        {
            return Input.GetAxisRaw(InputStr.VerticalJoystick(controllerId)) + Input.GetAxisRaw(InputStr.VerticalDpad(controllerId));
        }
        return 0f;
    }

    /// <summary>
    /// The press buttons of this menu's controller, read with button (Input.GetButtonDown for a
    /// new press, Input.GetButton for a held one), split by device as verticalAxis is.
    /// </summary>
    private bool interactButton(Func<string, bool> button)
    {
        if (controller == PlayerScript.Controller.Everything)
        {
            return button(InputStr.Interact) || button(InputStr.Submit) || button(InputStr.interactJoystick);
        }
        if (controller == PlayerScript.Controller.Keyboard)
        {
            if (Menu.numberOfKeyboardPlayers < 2)
            {
                return button(InputStr.Interact) || button(InputStr.Submit);
            }
            return button(InputStr.InteractKeyboard(controllerId));
        }
        if (controller == PlayerScript.Controller.Controller)
        {
            return button(InputStr.InteractJoystick(controllerId));
        }
        return false;
    }

    /// <summary>
    /// Turns the menu's input and its buttons' scripts on or off; a turned-off button keeps its
    /// look and reports enabled false. Press states are cleared either way.
    /// </summary>
    public void scriptsEnabled(bool enabled)
    {
        scriptEnabled = enabled;
        skipInput = true;
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].enabled = enabled;
        }
        clearPresses();
    }

    /// <summary>
    /// Hides this menu and shows the given menu object (which has its own MenuHandler) in its
    /// place; that menu's Back returns here.
    /// </summary>
    public void OpenMenu(GameObject menu)
    {
        MenuHandler next = menu.GetComponent<MenuHandler>();
        next.previousMenu = this;
        switchTo(next);
    }

    /// <summary>
    /// Returns to the menu that opened this one; a menu that was not opened by another does
    /// nothing.
    /// </summary>
    public void Back()
    {
        if (previousMenu != null)
        {
            switchTo(previousMenu);
        }
    }

    private void switchTo(MenuHandler next)
    {
        scriptsEnabled(false);
        GetComponent<CanvasGroup>().alpha = 0f;
        next.GetComponent<CanvasGroup>().alpha = 1f;
        next.scriptsEnabled(true);
    }
}
