/*
 * Checks that the loading tips cycle through five texts and follow the language, and that the
 * legacy text menu moves its pointer, changes the player count and loads its level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts on a fresh world.
    /// </summary>
    public StartTests() { World.Fresh(); }

    [Fact]
    public void LoadingTipsRotateThroughFiveAndFollowTheLanguage()
    {
        Game.lang = Lang.EN;
        string first = Game.GetTipText();
        for (int i = 0; i < 4; i++) Assert.NotEqual(first, Game.GetTipText());
        Assert.Equal(first, Game.GetTipText());
        Assert.Equal(6, PlayerPrefs.GetInt("tipCount", 0));
        Game.lang = Lang.TR;
        // Resetting the counter replays the slot that gave first, so a different text here comes
        // from the language.
        PlayerPrefs.SetInt("tipCount", 0);
        Assert.NotEqual(first, Game.GetTipText());
    }

    [Fact]
    public void LegacyTextMenuMovesItsPointerAndLoadsItsLevel()
    {
        int built = -1;
        Host.RegisterScene(0, () =>
        {
            GameObject info = new GameObject("info");
            Text infoText = info.AddComponent<Text>();
            GameObject go = new GameObject("menu");
            go.AddComponent<Text>();
            go.AddComponent<Menu>().infoText = infoText;
        });
        // Scene 1 only records that it was built, so the test can see the menu load it.
        Host.RegisterScene(1, () => built = 1);
        Host.LoadSceneNow(0);
        Host.Step();
        Text text = GameObject.Find("menu").GetComponent<Text>();
        Assert.Contains(">>> Start story mode", text.text);
        World.Axis(InputStr.Vertical, -1);
        World.Axis(InputStr.Vertical, -1);
        Assert.Contains(">>> Number of players: 1", text.text);
        World.TapKey(KeyCode.Return);
        Assert.Equal(2, Menu.noOfPlayers);
        World.Axis(InputStr.Vertical, 1);
        World.Axis(InputStr.Vertical, 1);
        World.TapKey(KeyCode.Return);
        Assert.Equal(1, built);
        Assert.False(Game.fullBoatMode);
        Assert.Empty(Host.exceptions);
    }
}
