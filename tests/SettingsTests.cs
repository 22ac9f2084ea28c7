using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    /// <summary>Moves the menu's pointer down to the button with the vertical input, then presses Submit.</summary>
    static void Press(MenuHandler menu, string button)
    {
        int target = menu.buttons.IndexOf(World.Find<WelnoriaButton>(button));
        for (int i = 0; i < menu.buttons.Count && menu.pointer != target; i++) World.Axis(InputStr.Vertical, -1);
        Assert.Equal(target, menu.pointer);
        World.Tap(InputStr.Submit);
    }

    static float[] Volumes()
    {
        return new[] { WelnoriaAudioSource.masterVolume, WelnoriaAudioSource.sfxVolume, WelnoriaAudioSource.ambientVolume, WelnoriaAudioSource.musicVolume };
    }

    static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

    // The logo restores the saved language, prompts flag, volumes and resolution (the full-screen
    // flag a frame later), and opens the menu after 5 s; Submit skips; unsaved, the system language rules.
    [Fact]
    public void TheLogoLoadsTheSavedSettingsAndOpensTheMenu()
    {
        World.Fresh();
        PlayerPrefs.SetInt("lang", 0);
        PlayerPrefs.SetInt("debugDisableTutorials", 1);
        PlayerPrefs.SetFloat("audioLevel:masterVolume", 0.5f);
        PlayerPrefs.SetFloat("audioLevel:sfxVolume", 0.25f);
        PlayerPrefs.SetFloat("audioLevel:ambientVolume", 0f);
        PlayerPrefs.SetFloat("audioLevel:musicVolume", 0.75f);
        PlayerPrefs.SetInt("graphicOption:resolutionWidth", 1280);
        PlayerPrefs.SetInt("graphicOption:resolutionHeight", 720);
        PlayerPrefs.SetInt("graphicOption:fullScreen", 0);
        Scenes.Register();
        Host.LoadSceneNow(0);
        Assert.Equal(Lang.TR, Game.lang);
        Assert.True(Game.debugDisableTutorials);
        Assert.Equal(new[] { 0.5f, 0.25f, 0f, 0.75f }, Volumes());
        Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
        Host.Run(4.9f);
        Assert.False(Screen.fullScreen);
        Assert.Equal(0, Scene());
        Host.Run(0.2f);
        Assert.Equal(1, Scene());
        Assert.Empty(Host.exceptions);

        World.Fresh();
        Application.systemLanguage = SystemLanguage.Turkish;
        Scenes.Register();
        Host.LoadSceneNow(0);
        Assert.Equal(Lang.TR, Game.lang);
        Assert.False(Game.debugDisableTutorials);
        Assert.Equal(new[] { 1f, 1f, 1f, 1f }, Volumes());
        Host.Step();
        World.Tap(InputStr.Submit);
        Assert.Equal(1, Scene());
        Assert.Empty(Host.exceptions);
    }

    // In a game: F10/F9 step through the resolutions (wrapping), F12 toggles full screen;
    // in the pause menu's settings the resolution stepper shows and applies its choice, the interface zoom
    // scales the canvas and is saved, and turning camera zoom off makes the zoom keys do nothing.
    [Fact]
    public void ResolutionKeysAndThePauseMenuSettingsWorkInAGame()
    {
        World.Start(2);
        Host.Run(0.2f);
        Resolution[] list = Screen.resolutions;
        World.TapKey(KeyCode.F10);
        Assert.Equal((list[1].width, list[1].height), (Screen.width, Screen.height));
        World.TapKey(KeyCode.F9);
        World.TapKey(KeyCode.F9);
        Assert.Equal(list[list.Length - 1].width, Screen.width);
        World.TapKey(KeyCode.F12);
        Assert.False(Screen.fullScreen);

        float size = CameraFixer.instance.orthographicSize;
        World.Axis(InputStr.ZoomKeyboard, 1f, 0.2f);
        Assert.True(CameraFixer.instance.orthographicSize < size - 1f);

        World.Tap(InputStr.Cancel);
        World.Tap(InputStr.Submit);
        MenuHandler settings = World.Find<MenuHandler>("PauseSettings");
        Assert.True(settings.scriptEnabled);
        Press(settings, "ResolutionPlus");
        Assert.Equal("Resolution:\n" + list[0].width + "x" + list[0].height, World.Find<Text>("ResolutionLabel").text);
        Assert.Equal((list[0].width, list[0].height), (Screen.width, Screen.height));

        Press(settings, "InterfaceZoomPlus");
        Assert.Equal(900f, World.Find<CanvasScaler>("Canvas").referenceResolution.x);
        Assert.Equal(900, PlayerPrefs.GetInt("canvasWidth", 0));
        Assert.Equal("Interface Zoom:\n88%", World.Find<Text>("InterfaceZoomLabel").text);

        Press(settings, "CameraZoomButton");
        Assert.True(Game.debugCameraZoomOff);
        Host.Step();
        Assert.Equal("Zooming: Off", World.Find<Text>("CameraZoomButtonText").text);
        World.Tap(InputStr.Cancel);
        Host.Run(0.2f);
        World.Tap(InputStr.Cancel);
        Assert.False(Game.paused);
        size = CameraFixer.instance.orthographicSize;
        World.Axis(InputStr.ZoomKeyboard, -1f, 0.2f);
        Assert.Equal(size, CameraFixer.instance.orthographicSize);
        Assert.Empty(Host.exceptions);
    }

    // In the main menu: the volume steppers change the volume of the playing music and
    // of a playing effect (a button's press sound, which then ends by itself); the interface zoom is only
    // stored there; the resolution stepper applies its choice; quitting saves the global settings, and
    // the next run's logo loads them.
    [Fact]
    public void MainMenuSettingsApplyAtOnceAndQuitSavesThemForTheNextRun()
    {
        World.Start(1);
        Host.Run(0.2f);
        WelnoriaAudioSource music = World.Find<WelnoriaAudioSource>("MenuMusic");
        Assert.True(music.isPlaying);
        Assert.Equal(0.8f, music.audioSource.volume, 4);
        Press(World.Find<MenuHandler>("MainMenu"), "SettingsButton");
        MenuHandler settings = World.Find<MenuHandler>("SettingsMenu");
        Assert.Equal(1f, settings.GetComponent<CanvasGroup>().alpha);

        Press(settings, "MusicVolumeMinus");
        Assert.Equal(0.75f, WelnoriaAudioSource.musicVolume);
        Assert.Equal(0.6f, music.audioSource.volume, 4);
        Assert.Equal("Music Volume:\n75%", World.Find<Text>("MusicVolumeLabel").text);

        Host.Run(0.3f);
        Press(settings, "EffectVolumeMinus");
        WelnoriaAudioSource[] effects = ObjectPool.audioPlayerPool.GetComponentsInChildren<WelnoriaAudioSource>().Where(e => e.isPlaying).ToArray();
        Assert.Equal(0.75f, WelnoriaAudioSource.sfxVolume);
        Assert.Contains(effects, e => AudioResources.instance.buttonPress.Contains(e.audioSource.clip));
        Assert.All(effects, e => Assert.Equal(e.volume * 0.75f, e.audioSource.volume, 4));
        Assert.Equal(0.6f, music.audioSource.volume, 4);
        Host.Run(0.5f);
        Assert.All(effects, e => Assert.False(e.gameObject.activeSelf));

        Press(settings, "InterfaceZoomMinus");
        Assert.Equal(700, PlayerPrefs.GetInt("canvasWidth", 0));
        Assert.Equal("Interface Zoom:\n114%", World.Find<Text>("InterfaceZoomLabel").text);
        Assert.StartsWith("Interface zoom is only applied in game.", World.Find<Text>("InterfaceZoomShortText").text);
        Press(settings, "ResolutionPlus");
        Press(settings, "ResolutionPlus");
        Assert.Equal("Resolution:\n1366x768", World.Find<Text>("ResolutionLabel").text);
        Assert.Equal((1366, 768), (Screen.width, Screen.height));
        Assert.Empty(Host.exceptions);

        Host.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("audioLevel:sfxVolume", 0f));
        Assert.Equal(1, PlayerPrefs.GetInt("lang", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("debugDisableTutorials", -1));
        Assert.Equal(1366, PlayerPrefs.GetInt("graphicOption:resolutionWidth", 0));

        string file = PlayerPrefs.path;
        World.Fresh();
        PlayerPrefs.ResetForTests(file);
        PlayerPrefs.Reload();
        Scenes.Register();
        Host.LoadSceneNow(0);
        Assert.Equal(new[] { 1f, 0.75f, 1f, 0.75f }, Volumes());
        Assert.Equal((1366, 768), (Screen.width, Screen.height));
        Assert.Empty(Host.exceptions);
    }

    // In a four-player random map with the controller table the menu sets when no gamepad was in
    // use (keyboard 0, mouse, keyboard 1, gamepad 0), the two keyboard players and the gamepad player each
    // move with their own inputs only; the single-keyboard axes move no one.
    [Fact]
    public void KeyboardAndGamepadPlayersMoveWithTheirOwnInputs()
    {
        World.Fresh();
        Game.fullBoatMode = true;
        Menu.noOfPlayers = 4;
        Scenes.Register();
        Host.LoadSceneNow(3);
        Host.Run(0.2f);
        PlayerScript[] players = Enumerable.Range(0, 4).Select(i => World.Find<PlayerScript>("Player" + i)).ToArray();
        Assert.Equal(new[] { PlayerScript.Controller.Keyboard, PlayerScript.Controller.Mouse, PlayerScript.Controller.Keyboard, PlayerScript.Controller.Controller },
            players.Select(p => p.controller));
        Assert.Equal((2, 1), (Menu.numberOfKeyboardPlayers, Menu.numberOfGamepadPlayers));

        string[] axes = { InputStr.HorizontalKeyboard(0), InputStr.HorizontalKeyboard(1), InputStr.HorizontalJoystick(0), InputStr.Horizontal };
        int[] mover = { 0, 2, 3, -1 };
        for (int a = 0; a < axes.Length; a++)
        {
            float[] x = players.Select(p => p.transform.position.x).ToArray();
            World.Axis(axes[a], 1f, 0.2f);
            for (int i = 0; i < 4; i++)
                Assert.True((players[i].transform.position.x - x[i] > 0.3f) == (i == mover[a]), axes[a] + " moved Player" + i);
        }
        Assert.Empty(Host.exceptions);
    }
}
