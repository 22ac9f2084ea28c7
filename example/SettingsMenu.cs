// The start: the settings (resolution, interface zoom, camera zoom, button prompts, the four volumes) on
// the main menu's settings sub-menu and on the pause menu's settings page, and the menu music whose
// volume the music setting sets.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// A "Settings" button on the main menu and the sub-menu it opens through the main menu's
    /// buttonMenus. Like the other sub-menus it stays active, hidden by its CanvasGroup and taking no
    /// input until opened; Back returns to the main menu.
    /// </summary>
    static void SettingsMenu(Transform canvas, MenuHandler mainHandler)
    {
        if (mainHandler.GetComponent<CanvasGroup>() == null) mainHandler.gameObject.AddComponent<CanvasGroup>();
        WelnoriaButton open = Make.Button("SettingsButton", mainHandler.transform, "", true, 0f, -140f);
        open.useTheseStrings = true;
        open.titleEN = "Settings";
        open.titleTR = "Ayarlar";
        mainHandler.buttons.Add(open);

        GameObject menu = Make.Ui("SettingsMenu", canvas, 0f, 0f, 400f, 580f);
        menu.AddComponent<CanvasGroup>().alpha = 0f;
        MenuHandler handler = Make.Add<MenuHandler>(menu);
        SettingsButtons(handler, 260f);
        WelnoriaButton back = Make.Button("SettingsBack", menu.transform, "", true, 0f, -230f);
        back.useTheseStrings = true;
        back.titleEN = "Back";
        back.titleTR = "Geri";
        handler.buttons.Add(back);
        handler.backButton = back;
        handler.scriptsEnabled(false);

        System.Array.Resize(ref mainHandler.buttonMenus, mainHandler.buttons.Count);
        mainHandler.buttonMenus[mainHandler.buttons.IndexOf(open)] = menu;
    }

    /// <summary>The same settings on the pause menu's settings page (after its Back button).</summary>
    static void PauseSettingsButtons(GameObject pause)
    {
        SettingsButtons(System.Array.Find(pause.GetComponent<MenuHolder>().menus, m => m.name == "PauseSettings"), 260f);
    }

    /// <summary>
    /// The settings, each directly under the menu object (where its script looks for the MenuHandler),
    /// added to the menu's buttons from the top down.
    /// </summary>
    static void SettingsButtons(MenuHandler handler, float y)
    {
        Transform menu = handler.transform;
        Make.Add<ResolutionsSetButton>(Stepper("Resolution", menu, handler, 1, ref y).gameObject);

        WelnoriaPosNegButton zoom = Stepper("InterfaceZoom", menu, handler, 1, ref y);
        zoom.minValue = 400;
        zoom.maxValue = 1600;
        zoom.increaseValue = 100;
        zoom.loop = false;
        UIZoomSetButton zoomSet = Make.Add<UIZoomSetButton>(zoom.gameObject);
        zoomSet.shortText = Make.Text("InterfaceZoomShortText", menu, "", 0f, -270f);

        Make.Add<ZoomOnOffButton>(MenuButton("CameraZoom", menu, handler, "", ref y).gameObject);
        Make.Add<TutorialOnOffButton>(MenuButton("ButtonPrompts", menu, handler, "", ref y).gameObject);

        foreach (VolumeSliderButton.VolumeSlider type in System.Enum.GetValues(typeof(VolumeSliderButton.VolumeSlider)))
        {
            WelnoriaPosNegButton volume = Stepper(type + "Volume", menu, handler, 5, ref y);
            volume.loop = false;
            Make.Add<VolumeSliderButton>(volume.gameObject).type = type;
        }
    }

    /// <summary>The menu's music: one looping track, playing from the start.</summary>
    static void MenuMusic()
    {
        WelnoriaAudioSource music = Make.Add<WelnoriaAudioSource>(Make.Obj("MenuMusic"));
        music.type = AudioType.Music;
        music.clips = new[] { Make.Clip("menuMusic", 60f) };
        music.loop = true;
        music.volume = 0.8f;
    }
}
