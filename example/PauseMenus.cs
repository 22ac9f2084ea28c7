// The game scenes' pause menu pages: the MenuHolder on the pause menu object (Game.menu), its main
// page with a "Settings" button, and the settings page (object "PauseSettings", hidden by its
// CanvasGroup until opened, with a Back button and then the settings) that Cancel backs out of
// before the pause menu closes.
using UnityEngine;

public static partial class Scenes
{
    static void PauseMenus(GameObject pause)
    {
        MenuHolder holder = Make.Add<MenuHolder>(pause);

        GameObject main = Make.Ui("PauseMain", pause.transform, 0f, 0f, 400f, 200f);
        main.AddComponent<CanvasGroup>();
        MenuHandler mainHandler = Make.Add<MenuHandler>(main);
        WelnoriaButton settingsButton = Titled(MenuButtonAt(mainHandler, "SettingsButton", "", 20f), "Settings", "Ayarlar");

        MenuHandler settings = SubMenu("PauseSettings", pause.transform, 0f, 200f);
        settings.backButton = Titled(MenuButtonAt(settings, "SettingsBackButton", "", -60f), "Back", "Geri");

        Opens(mainHandler, settingsButton, settings.gameObject);
        holder.mainMenu = mainHandler;
        holder.menus = new MenuHandler[] { mainHandler, settings };
        SettingsButtons(settings, 260f);
    }
}
