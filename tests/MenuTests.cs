using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    // A menu takes no input in the frame it is shown.
    static void StartMenu()
    {
        World.Start(1);
        Host.Step();
    }

    static void Down(int times = 1)
    {
        for (int i = 0; i < times; i++) World.Axis(InputStr.Vertical, -1f);
    }

    static void Up(int times = 1)
    {
        for (int i = 0; i < times; i++) World.Axis(InputStr.Vertical, 1f);
    }

    // The pointer starts on Story Mode; Done is where the customization menu's pointer starts.
    // A deleted slot number is never given again.
    [Fact]
    public void StoryModeThenDoneStartsAStoryGameInANewSlot()
    {
        StartMenu();
        PlayerPrefs.SetString("saveSlot0:", "deleted");
        World.Tap(InputStr.Submit);
        Assert.True(World.Find<MenuSceneHandler>("MenuSceneHandler").customizationMenu.activeSelf);
        World.Tap(InputStr.Submit);
        Assert.Equal(2, Game.levelToLoad);
        Assert.Equal("saveSlot1:", GameState.saveSlot);
        Assert.False(Game.fullBoatMode);
        Assert.Equal(1, Menu.noOfPlayers);
        Host.Run(0.05f);
        Assert.Equal(2, Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("saveSlot1:randomMap", -1));
        Assert.Empty(Host.exceptions);
    }

    // "Start" (below Story Mode); no player count was chosen, so one player, keyboard first.
    [Fact]
    public void StartThenDoneStartsARandomMapGame()
    {
        StartMenu();
        Down();
        World.Tap(InputStr.Submit);
        Assert.True(World.Find<PlayerCustomizationMenu>("Menu0").gameObject.activeSelf);
        Assert.False(World.Find<PlayerCustomizationScene>("Customization").menus[1].gameObject.activeSelf);
        World.Tap(InputStr.Submit);
        Assert.Equal(3, Game.levelToLoad);
        Assert.True(Game.fullBoatMode);
        Assert.Equal("saveSlot0:", GameState.saveSlot);
        Assert.Equal(PlayerScript.Controller.Keyboard, Menu.controllers[0]);
        Host.Run(0.05f);
        Assert.Equal(3, Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("saveSlot0:randomMap", -1));
        Assert.Empty(Host.exceptions);
    }

    // The title draws its strokes over 5 s, then a key erases it in 3 s.
    [Fact]
    public void TheTitleDrawsItselfAndGoesOnAKey()
    {
        StartMenu();
        Host.Run(5.1f);
        Assert.True(TitleAnim.isOn);
        Assert.True(GameObject.Find("Title12_1").transform.localScale.x > 0f);
        World.TapKey(KeyCode.X);
        Host.Run(3f);
        Assert.False(TitleAnim.isOn);
        Assert.Null(GameObject.Find("TitleAnim"));
        Assert.Empty(Host.exceptions);
    }

    // The older build's text menu (scene 5): three players, "Start full boat mode", then the main
    // menu's Start; Done by the first keyboard, the mouse and the second keyboard starts the random map.
    [Fact]
    public void TheTextMenuStartsARandomMapForThreePlayers()
    {
        World.Start(5);
        Host.Step();
        Down(2);
        World.TapKey(KeyCode.Return);
        World.TapKey(KeyCode.Return);
        Up();
        World.TapKey(KeyCode.Return);
        Host.Run(0.05f);
        Host.Step();
        Down();
        World.Tap(InputStr.Submit);
        World.Tap(InputStr.InteractKeyboard(0));
        Input.SetMousePosition(World.Find<PlayerCustomizationScene>("Customization").menus[1].done.transform.position);
        Host.Step();
        World.Tap(InputStr.Mouse);
        World.Tap(InputStr.InteractKeyboard(1));
        Host.Run(0.05f);
        Assert.Equal(3, Scene);
        for (int i = 0; i < 3; i++) Assert.NotNull(World.Find<PlayerScript>("Player" + i));
        Assert.Null(World.Find<PlayerScript>("Player3"));
        Assert.True(PlayfabManager.loggedIn && SteamManager.Initialized);
        Assert.Contains(PlayFab.PlayFabClientAPI.WrittenEvents, e => e.EventName == "gameCreated");
        Assert.Empty(Host.exceptions);
    }

    // The main colour's ">" (11 buttons above Done) turns the figure and its parts to the next
    // palette colour; Cancel leaves the screen, Demo Day (the last button, up from Story Mode) opens it
    // again, and Done carries the look into the game.
    [Fact]
    public void TheSteppersChangeThePlayersLook()
    {
        StartMenu();
        World.Tap(InputStr.Submit);
        Person person = World.Find<Person>("PlayerStory");
        Assert.Equal(Clr.blue, person.mainColor);
        Up(11);
        World.Tap(InputStr.Submit);
        Host.Step();
        Assert.Equal(Clr.yellow, person.mainColor);
        foreach (GameObject part in new[] { person.body, person.armLeft, person.legRight })
        {
            TintScript tint = part.GetComponent<TintScript>();
            Assert.Equal(Colorr.read(Clr.yellow), tint.selfColor);
            Color shown = tint.GetComponent<SpriteRenderer>().color;
            Assert.Equal(Colorr.read(Clr.yellow).r * TintScript.weatherColor.r, shown.r, 4);
            Assert.Equal(Colorr.read(Clr.yellow).b * TintScript.weatherColor.b, shown.b, 4);
        }
        Assert.Equal(Clr.yellow, PlayerCustomizationScene.mainColors[0]);

        World.Tap(InputStr.Cancel);
        Assert.True(World.Find<MenuSceneHandler>("MenuSceneHandler").mainMenu.activeSelf);
        Up();
        World.Tap(InputStr.Submit);
        Down(11);
        World.Tap(InputStr.Submit);
        Host.Run(0.05f);
        Assert.Equal(2, Scene);
        Assert.Equal(Clr.yellow, World.Find<Person>("Player0").mainColor);
        Assert.Equal((int)Clr.yellow, PlayerPrefs.GetInt("saveSlot0:player0:mainColor", -1));
        Assert.Empty(Host.exceptions);
    }

    /// <summary>Story Mode, then Done, from the menu; the game scene has started.</summary>
    static void NewStoryGame()
    {
        World.Tap(InputStr.Submit);
        World.Tap(InputStr.Submit);
        Host.Run(0.05f);
    }

    static void BackToMenu()
    {
        Host.LoadSceneNow(1);
        Host.Step();
    }

    /// <summary>
    /// A story game started from the menu, saved by the game's own call on island 3 at time 100 and on
    /// island 4 at time 500 (each island gets a roll-back entry), then the menu scene again.
    /// </summary>
    static void SavedStoryGame()
    {
        StartMenu();
        NewStoryGame();
        Game.time = 100f;
        GameState.lastIslandIdPlayerWasOn = 3;
        GameState.Save();
        Game.time = 500f;
        GameState.lastIslandIdPlayerWasOn = 4;
        GameState.Save();
        BackToMenu();
    }

    static SaveSlotsButton OpenSlotBrowser()
    {
        Down(2);
        World.Tap(InputStr.Submit);
        Host.Step();
        return World.Find<SaveSlotsButton>("SaveSlots");
    }

    // The pointer starts on Load; Back (three below) returns to the main menu and hides the
    // preview figures.
    [Fact]
    public void ASavedGameIsFoundInTheSlotBrowserAndLoaded()
    {
        SavedStoryGame();
        SaveSlotsButton slots = OpenSlotBrowser();
        Assert.StartsWith("Save Slot: 1\nStory Mode\n", slots.shortText.text);
        Assert.EndsWith("\nDay 2   " + Game.getTimeOfDayString(Game.getTimeOfDay(500f)), slots.shortText.text);
        Assert.True(slots.persons[0].gameObject.activeSelf);
        Assert.False(slots.persons[1].gameObject.activeSelf);

        Down(3);
        World.Tap(InputStr.Submit);
        Host.Step();
        Assert.True(World.Find<MenuHandler>("MainMenu").scriptEnabled);
        Assert.Equal(0f, World.Find<CanvasGroup>("SaveSlotsMenu").alpha);
        Assert.False(slots.persons[0].gameObject.activeSelf);
        World.Tap(InputStr.Submit);
        Up(3);
        World.Tap(InputStr.Submit);
        Host.Run(0.05f);
        Assert.Equal(2, Scene);
        Assert.InRange(Game.time, 500f, 501f);
        Assert.Empty(Host.exceptions);
    }

    // Roll Back lists one entry per island; the first is the save made on island 3.
    [Fact]
    public void ASavedGameIsRolledBackToItsFirstIsland()
    {
        SavedStoryGame();
        OpenSlotBrowser();
        Down();
        World.Tap(InputStr.Submit);
        Host.Step();
        SaveSlotsButton rollBacks = World.Find<SaveSlotsButton>("RollBackSlots");
        Assert.StartsWith("Roll Back Slot: 1\n", rollBacks.shortText.text);
        Assert.Contains("Day 1", rollBacks.shortText.text);
        Assert.Equal(1, rollBacks.maxSlot);

        World.Tap(InputStr.Submit);
        Host.Run(0.05f);
        Assert.Equal(2, Scene);
        Assert.InRange(Game.time, 100f, 101f);
        Assert.Equal(500f, PlayerPrefs.GetFloat("saveSlot0:time"));
        Assert.Empty(Host.exceptions);
    }

    // With two saved games, deleting the first shows the second (the browser skips a deleted
    // slot); deleting that too leaves none to load. Deleted slot numbers are not given again.
    [Fact]
    public void SavedGamesAreDeleted()
    {
        SavedStoryGame();
        NewStoryGame();
        Game.time = 1000f;
        GameState.Save();
        BackToMenu();
        SaveSlotsButton slots = OpenSlotBrowser();
        Assert.StartsWith("Save Slot: 1\n", slots.shortText.text);
        Down(2);
        World.Tap(InputStr.Submit);
        Host.Step();
        Assert.Equal("deleted", PlayerPrefs.GetString("saveSlot0:"));
        Assert.StartsWith("Save Slot: 2\n", slots.shortText.text);
        Assert.Equal("saveSlot1:", GameState.saveSlot);
        Assert.False(slots.startButton.hideButton);

        World.Tap(InputStr.Submit);
        Host.Step();
        Assert.Equal("deleted", PlayerPrefs.GetString("saveSlot1:"));
        Assert.Equal("You don't have a saved game", slots.shortText.text);
        Assert.True(slots.startButton.hideButton);
        Assert.False(slots.persons[0].gameObject.activeSelf);
        Assert.Equal(2, GameState.getNextAvailableSaveSlot());
        Assert.Empty(Host.exceptions);
    }

    // Cancel opens the pause menu; in its settings page Cancel first goes back to the main page,
    // then closes the pause menu.
    [Fact]
    public void CancelOpensAndClosesThePauseMenuAndBacksOutOfASubMenuFirst()
    {
        World.Start(2);
        Host.Run(0.2f);
        World.Tap(InputStr.Cancel);
        Assert.True(Game.paused);
        Assert.True(Game.instance.menu.activeSelf);
        Assert.Equal(0f, Game.timeSpeedNew);

        World.Tap(InputStr.Submit);
        Assert.False(MenuHolder.instance.isActiveMenuMain());
        Assert.Equal("PauseSettings", MenuHolder.instance.activeMenu().name);
        Host.Run(0.2f);
        World.Tap(InputStr.Cancel);
        Assert.True(Game.paused);
        Assert.True(MenuHolder.instance.isActiveMenuMain());
        Assert.Equal(0f, World.Find<CanvasGroup>("PauseSettings").alpha);

        Host.Run(0.2f);
        World.Tap(InputStr.Cancel);
        Assert.False(Game.paused);
        Assert.False(Game.instance.menu.activeSelf);
        Assert.Equal(1f, Game.timeSpeedNew);
        Assert.Empty(Host.exceptions);
    }

    // With the co-op death menu: while it is open Cancel does not pause; its OK button (a mouse
    // button) closes it, and then Cancel pauses.
    [Fact]
    public void ThePauseMenuWaitsForTheCoopDeathMenu()
    {
        World.Fresh();
        Scenes.Register();
        Game.fullBoatMode = true;
        Menu.noOfPlayers = 2;
        Host.LoadSceneNow(3);
        Host.Run(0.2f);
        Assert.False(CoopPlayerDiedMenu.isActive);
        World.Find<PlayerScript>("Player1").resourceManager.thirst = 0f;
        Host.Run(0.2f);
        Assert.True(CoopPlayerDiedMenu.isActive);
        World.Tap(InputStr.Cancel);
        Assert.False(Game.paused);

        Input.SetMousePosition(World.Find<WelnoriaButton>("CoopPlayerDiedOk").transform.position);
        Host.Step();
        World.Tap(InputStr.Mouse);
        Assert.False(CoopPlayerDiedMenu.isActive);
        World.Tap(InputStr.Cancel);
        Assert.True(Game.paused);
        Assert.Empty(Host.exceptions);
    }
}
