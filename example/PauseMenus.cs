// The game scenes' pause menu pages: the MenuHolder on the pause menu object (Game.menu), its main
// page with a "Settings" button, and the settings page (object "PauseSettings", hidden by its
// CanvasGroup until opened, with a Back button) that Cancel backs out of before the pause menu closes.
using UnityEngine;

public static partial class Scenes
{
    static void PauseMenus(GameObject pause)
    {
        MenuHolder holder = Make.Add<MenuHolder>(pause);

        GameObject main = Make.Ui("PauseMain", pause.transform, 0f, 0f, 400f, 200f);
        main.AddComponent<CanvasGroup>();
        MenuHandler mainHandler = Make.Add<MenuHandler>(main);
        WelnoriaButton settingsButton = Make.Button("SettingsButton", main.transform, "", true, 0f, 20f);
        settingsButton.useTheseStrings = true;
        settingsButton.titleEN = "Settings";
        settingsButton.titleTR = "Ayarlar";
        mainHandler.buttons.Add(settingsButton);

        GameObject settings = Make.Ui("PauseSettings", pause.transform, 0f, 0f, 400f, 200f);
        settings.AddComponent<CanvasGroup>().alpha = 0f;
        MenuHandler settingsHandler = Make.Add<MenuHandler>(settings);
        settingsHandler.scriptsEnabled(false);
        WelnoriaButton back = Make.Button("SettingsBackButton", settings.transform, "", true, 0f, -60f);
        back.useTheseStrings = true;
        back.titleEN = "Back";
        back.titleTR = "Geri";
        settingsHandler.buttons.Add(back);
        settingsHandler.backButton = back;

        mainHandler.buttonMenus = new GameObject[] { settings };
        holder.mainMenu = mainHandler;
        holder.menus = new MenuHandler[] { mainHandler, settingsHandler };
    }
}
