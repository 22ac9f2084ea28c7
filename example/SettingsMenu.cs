// The start: the settings (resolution, interface zoom, camera zoom, button prompts, the four volumes) on
// the main menu's settings sub-menu and on the pause menu's settings page, and the menu music whose
// volume the music setting sets.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A "Settings" button on the main menu and the sub-menu it opens through the main menu's
    /// buttonMenus; Back returns to the main menu.
    /// </summary>
    static void SettingsMenu(Transform canvas, MenuHandler mainHandler)
    {
        WelnoriaButton open = Titled(MenuButtonAt(mainHandler, "SettingsButton", "", -140f), "Settings", "Ayarlar");

        MenuHandler handler = SubMenu("SettingsMenu", canvas, 0f, 580f);
        SettingsButtons(handler, 260f);
        handler.backButton = Titled(MenuButtonAt(handler, "SettingsBack", "", -230f), "Back", "Geri");
        // Unlike the other sub-menus', its buttons' scripts are off too until it opens.
        handler.scriptsEnabled(false);

        Opens(mainHandler, open, handler.gameObject);
    }

    /// <summary>
    /// The settings, each directly under the menu object (where its script looks for the MenuHandler),
    /// added to the menu's buttons from the top down: on the main menu's settings sub-menu and on the
    /// pause menu's settings page.
    /// </summary>
    static void SettingsButtons(MenuHandler handler, float y)
    {
        Transform menu = handler.transform;
        Make.Add<ResolutionsSetButton>(Stepper("Resolution", handler, 1, ref y).gameObject);

        WelnoriaPosNegButton zoom = Stepper("InterfaceZoom", handler, 1, ref y);
        zoom.minValue = 400;
        zoom.maxValue = 1600;
        zoom.increaseValue = 100;
        zoom.loop = false;
        UIZoomSetButton zoomSet = Make.Add<UIZoomSetButton>(zoom.gameObject);
        zoomSet.shortText = Make.Text("InterfaceZoomShortText", menu, "", 0f, -270f);

        Make.Add<ZoomOnOffButton>(MenuButton("CameraZoom", handler, "", ref y).gameObject);
        Make.Add<TutorialOnOffButton>(MenuButton("ButtonPrompts", handler, "", ref y).gameObject);

        foreach (VolumeSliderButton.VolumeSlider type in System.Enum.GetValues(typeof(VolumeSliderButton.VolumeSlider)))
        {
            WelnoriaPosNegButton volume = Stepper(type + "Volume", handler, 5, ref y);
            volume.loop = false;
            Make.Add<VolumeSliderButton>(volume.gameObject).type = type;
        }
    }

    /// <summary>The menu's music: one looping track, playing from the start.</summary>
    static void MenuMusic()
    {
        Loop(Make.Obj("MenuMusic"), AudioType.Music, "menuMusic", 60f, volume: 0.8f);
    }
}
