/*
 * Holds the input name strings the game reads per action and per controller slot, and hands them
 * out through lookup methods keyed by a controller index. Public fields expose shared names
 * directly, while the numbered private fields can only be reached through the accessors. AddOS
 * appends Game.OSX once to the dpad, interact, magic, start, back and time-speed joystick names.
 * It must run before those names are read for the suffixed set to be seen; any name read earlier
 * keeps the plain text.
 */
using UnityEngine;

public static class InputStr
{
    /// <summary>
    /// Guards AddOS so the suffix is appended at most once; a second call would otherwise append
    /// Game.OSX again, giving a name with the suffix twice.
    /// </summary>
    private static bool addedOS;

    /// <summary>
    /// These are plain mutable statics, not constants, because AddOS rewrites several of them in
    /// place.
    /// </summary>
    public static string horizontalJoystick = "HorizontalJoystick";
    private static string horizontalJoystick0 = "HorizontalJoystick0",
      horizontalJoystick1 = "HorizontalJoystick1",
      horizontalJoystick2 = "HorizontalJoystick2",
      horizontalJoystick3 = "HorizontalJoystick3";
    public static string verticalJoystick = "VerticalJoystick";
    private static string verticalJoystick0 = "VerticalJoystick0",
      verticalJoystick1 = "VerticalJoystick1",
      verticalJoystick2 = "VerticalJoystick2",
      verticalJoystick3 = "VerticalJoystick3";
    public static string horizontalDpad = "HorizontalDpad";
    private static string horizontalDpad0 = "HorizontalDpad0",
      horizontalDpad1 = "HorizontalDpad1",
      horizontalDpad2 = "HorizontalDpad2",
      horizontalDpad3 = "HorizontalDpad3";
    public static string verticalDpad = "VerticalDpad";
    private static string verticalDpad0 = "VerticalDpad0",
      verticalDpad1 = "VerticalDpad1",
      verticalDpad2 = "VerticalDpad2",
      verticalDpad3 = "VerticalDpad3";
    /// <summary>
    /// Horizontal, Vertical, the keyboard names and the non-joystick Magic names are never touched
    /// by AddOS.
    /// </summary>
    public static string Horizontal = "Horizontal",
      Vertical = "Vertical";
    private static string horizontalKeyboard0 = "HorizontalKeyboard0",
      horizontalKeyboard1 = "HorizontalKeyboard1",
      verticalKeyboard0 = "VerticalKeyboard0",
      verticalKeyboard1 = "VerticalKeyboard1";
    public static string interactJoystick = "InteractJoystick";
    private static string interactJoystick0 = "InteractJoystick0",
      interactJoystick1 = "InteractJoystick1",
      interactJoystick2 = "InteractJoystick2",
      interactJoystick3 = "InteractJoystick3";
    public static string Interact = "Interact";
    private static string interactKeyboard0 = "InteractKeyboard0",
      interactKeyboard1 = "InteractKeyboard1";
    public static string magic = "Magic",
      magicJoystick = "MagicJoystick";
    private static string magic0 = "Magic0",
      magic1 = "Magic1",
      magicJoystick0 = "MagicJoystick0",
      magicJoystick1 = "MagicJoystick1",
      magicJoystick2 = "MagicJoystick2",
      magicJoystick3 = "MagicJoystick3";
    /// <summary>
    /// Of these, only StartJoystick, BackJoystick and TimeSpeedJoystick receive the Game.OSX
    /// suffix; ZoomJoystickLeftOSX and ZoomJoystickRightOSX are fixed strings that AddOS leaves
    /// alone.
    /// </summary>
    public static string ZoomKeyboard = "ZoomKeyboard",
      Cancel = "Cancel",
      StartJoystick = "StartJoystick",
      BackJoystick = "BackJoystick",
      Mouse = "Mouse",
      TimeSpeedKeyboard = "TimeSpeedKeyboard",
      TimeSpeedJoystick = "TimeSpeedJoystick",
      MouseScrollWheel = "Mouse ScrollWheel",
      ZoomJoystickLeftOSX = "ZoomJoystickLeftOSX",
      ZoomJoystickRightOSX = "ZoomJoystickRightOSX",
      ZoomJoystick = "ZoomJoystick",
      Submit = "Submit";

    /// <summary>
    /// The horizontal and vertical joystick names are not in this list, so they keep their plain
    /// text after this call.
    /// </summary>
    public static void AddOS()
    {
        if (addedOS) return;
        addedOS = true;
        horizontalDpad      += Game.OSX;
        horizontalDpad0     += Game.OSX;
        horizontalDpad1     += Game.OSX;
        horizontalDpad2     += Game.OSX;
        horizontalDpad3     += Game.OSX;
        verticalDpad        += Game.OSX;
        verticalDpad0       += Game.OSX;
        verticalDpad1       += Game.OSX;
        verticalDpad2       += Game.OSX;
        verticalDpad3       += Game.OSX;
        interactJoystick    += Game.OSX;
        interactJoystick0   += Game.OSX;
        interactJoystick1   += Game.OSX;
        interactJoystick2   += Game.OSX;
        interactJoystick3   += Game.OSX;
        magicJoystick       += Game.OSX;
        magicJoystick0      += Game.OSX;
        magicJoystick1      += Game.OSX;
        magicJoystick2      += Game.OSX;
        magicJoystick3      += Game.OSX;
        StartJoystick       += Game.OSX;
        BackJoystick        += Game.OSX;
        TimeSpeedJoystick   += Game.OSX;
    }

    /// <summary>
    /// Ids 0, 1 and 2 map straight to their fields, and every other value, including negatives and
    /// anything above 3, falls through to slot 3. An out-of-range id therefore never throws but
    /// silently reads the fourth controller. The other four-slot accessors below follow the same
    /// rule.
    /// </summary>
    public static string HorizontalJoystick(int controllerId)
    {
        if (controllerId == 0)
            return horizontalJoystick0;
        if (controllerId == 1)
            return horizontalJoystick1;
        if (controllerId == 2)
            return horizontalJoystick2;
        return horizontalJoystick3;
    }

    public static string VerticalJoystick(int controllerId)
    {
        if (controllerId == 0)
            return verticalJoystick0;
        if (controllerId == 1)
            return verticalJoystick1;
        if (controllerId == 2)
            return verticalJoystick2;
        return verticalJoystick3;
    }

    /// <summary>
    /// Returns the field as it currently stands, so after AddOS the result carries the suffix: slot
    /// 1 gives HorizontalDpad1 followed by Game.OSX.
    /// </summary>
    public static string HorizontalDpad(int controllerId)
    {
        if (controllerId == 0)
            return horizontalDpad0;
        if (controllerId == 1)
            return horizontalDpad1;
        if (controllerId == 2)
            return horizontalDpad2;
        return horizontalDpad3;
    }

    public static string VerticalDpad(int controllerId)
    {
        if (controllerId == 0)
            return verticalDpad0;
        if (controllerId == 1)
            return verticalDpad1;
        if (controllerId == 2)
            return verticalDpad2;
        return verticalDpad3;
    }

    /// <summary>
    /// Only two keyboard slots exist: id 0 gets slot 0, and any other id, such as 1 or 3, gets slot
    /// 1.
    /// </summary>
    public static string HorizontalKeyboard(int controllerId)
    {
        if (controllerId == 0)
            return horizontalKeyboard0;
        return horizontalKeyboard1;
    }

    public static string VerticalKeyboard(int controllerId)
    {
        if (controllerId == 0)
            return verticalKeyboard0;
        return verticalKeyboard1;
    }

    public static string InteractJoystick(int controllerId)
    {
        if (controllerId == 0)
            return interactJoystick0;
        if (controllerId == 1)
            return interactJoystick1;
        if (controllerId == 2)
            return interactJoystick2;
        return interactJoystick3;
    }

    public static string InteractKeyboard(int controllerId)
    {
        if (controllerId == 0)
            return interactKeyboard0;
        return interactKeyboard1;
    }

    /// <summary>
    /// Uses the same two-way split as the keyboard accessors: 0 selects Magic0 and anything else
    /// selects Magic1. Neither name is suffixed by AddOS.
    /// </summary>
    public static string Magic(int controllerId)
    {
        if (controllerId == 0)
            return magic0;
        return magic1;
    }

    public static string MagicJoystick(int controllerId)
    {
        if (controllerId == 0)
            return magicJoystick0;
        if (controllerId == 1)
            return magicJoystick1;
        if (controllerId == 2)
            return magicJoystick2;
        return magicJoystick3;
    }
}
