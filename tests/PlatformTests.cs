/*
 * Checks platform hooks from a freshly reset world. Boot registers the scenes and loads scene 0.
 * Achievements must flow both ways between prefs and Steam and report unlocks, and the Steam
 * overlay must pause the game. Analytics must only log before login, while PlayFab logs in once
 * and then writes events.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlatformTests
{
    public PlatformTests() { World.Fresh(); }

    static void Boot()
    {
        Scenes.Register();
        Host.LoadSceneNow(0);
    }

    [Fact]
    public void AchievementsAreSavedAndSyncedBothWaysWithSteamAndTheOverlayPauses()
    {
        // fisherman is set only in prefs and soulIsland only on Steam. After boot each must appear
        // on the other side.
        PlayerPrefs.SetInt("achievement:" + Achievement.fisherman, 1);
        SteamUserStats.SetAchievedOnSteam(Achievement.soulIsland);
        Boot();
        Host.Run(0.1f);
        SteamUserStats.GetAchievement(Achievement.fisherman, out bool onSteam);
        Assert.True(onSteam);
        Assert.True(Achievement.Get(Achievement.soulIsland).isAchieved);
        Assert.Equal(1, PlayerPrefs.GetInt("achievement:" + Achievement.soulIsland, 0));

        // A new unlock becomes the last achievement at once. It reaches Steam and the log after
        // 0.1 s of play.
        Achievement.Get(Achievement.beatStory).Achieve();
        Assert.Same(Achievement.Get(Achievement.beatStory), Achievement.GetLast());
        Host.Run(0.1f);
        SteamUserStats.GetAchievement(Achievement.beatStory, out onSteam);
        Assert.True(onSteam);
        Assert.Contains(Debug.logs, l => l.Contains("Achievement 'beatStory' unlocked!"));

        Host.LoadSceneNow(2);
        Host.Run(0.2f);
        // Dispatching an overlay-activated callback with m_bActive 1 after loading scene 2 must
        // set Game.paused.
        Callback<GameOverlayActivated_t>.Dispatch(new GameOverlayActivated_t { m_bActive = 1 });
        Assert.True(Game.paused);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PlayFabLogsInOnceAndAnalyticsSendsOnlyWhenLoggedIn()
    {
        // Before login the event is only logged, so no PlayFab event is written.
        WelnoriaAnalytics.CustomEvent("before", new System.Collections.Generic.Dictionary<string, object> { { "a", 1 } });
        Assert.Empty(PlayFab.PlayFabClientAPI.WrittenEvents);
        Assert.Contains(Debug.logs, l => l.StartsWith("before"));
        Boot();
        Host.Step();
        Assert.True(PlayfabManager.loggedIn);
        Assert.Contains(PlayFab.PlayFabClientAPI.WrittenEvents, e => e.EventName == "sessionStarted");
        // Loading scene 0 again must not log in anew: sessionStarted stays the single written
        // event until "after" brings the count to 2.
        Host.LoadSceneNow(0);
        Host.Run(0.1f);
        Assert.Single(PlayFab.PlayFabClientAPI.WrittenEvents);
        WelnoriaAnalytics.CustomEvent("after", new System.Collections.Generic.Dictionary<string, object> { { "b", 2 } });
        Assert.Equal(2, PlayFab.PlayFabClientAPI.WrittenEvents.Count);
        Assert.Empty(Host.exceptions);
    }
}
