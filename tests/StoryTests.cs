using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Souls, magic, the story's milestones and dreams, the endings, prompts and the achievement note.</summary>
public class StoryTests
{
    static PlayerScript P => World.Find<PlayerScript>("Player0");
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>The story with its prologue done (StartFlowTests walks it): the player is home.</summary>
    static PlayerScript StoryAtHome()
    {
        World.Start(2);
        Host.Step();
        P.body.position = new Vector2(400f, 0f); // more than 70 units from the start
        Host.Run(0.2f);
        Assert.True(GameState.playedDemoBit);
        P.body.position = new Vector2(2f, 2f); // off the origin, which the camera takes for no target
        Host.Step();
        return P;
    }

    /// <summary>A random map for one player, as the menu's Start button begins it.</summary>
    static void RandomMap()
    {
        World.Fresh();
        Game.fullBoatMode = true;
        Game.debugModeGetResources = true;
        Scenes.Register();
        Host.LoadSceneNow(3);
        Host.Run(0.5f);
    }

    /// <summary>Moves the boat (with no one aboard) in one jump.</summary>
    static void Sail(float x, float y)
    {
        BoatScript boat = BoatScript.instance;
        boat.body.position = new Vector2(x, y);
        Host.Run(0.1f);
    }

    /// <summary>Steps until done (at most the given seconds), holding the axis if one is given.</summary>
    static void Until(Func<bool> done, float seconds, string axis = "none", float value = 0f)
    {
        Input.SetAxis(axis, value);
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
        Input.SetAxis(axis, 0f);
    }

    static void PickUpSoulPoints(PlayerScript p, int n)
    {
        for (int i = 0; i < n; i++) ObjectPool.soulPointPool.get(p.transform.position);
        Host.Run(0.1f);
    }

    [Fact]
    public void FiveSoulPointsBroughtToALostSoulFreeIt()
    {
        PlayerScript p = StoryAtHome();
        SoulNPC soul = World.Find<SoulNPC>("BusySoul");
        IslandContainer busy = IslandContainer.Get(Island.Busy);
        Vector3 s = soul.transform.position;
        p.body.position = new Vector2(s.x + 6f, s.y);
        Host.Run(0.2f);
        PickUpSoulPoints(p, 5);
        Assert.Equal(5, SoulPointsParent.countPickedUpSoulPoints());

        // The points follow the player into the soul's circle, which takes them and brings it to life.
        Until(() => p.transform.position.x < s.x + 0.8f, 3f, InputStr.Horizontal, -1f);
        Until(() => SoulNPC.SOUL > 0, 3f);
        Assert.True(soul.npc.gameObject.activeSelf);
        Assert.Equal(0, SoulPointsParent.countPickedUpSoulPoints());
        Assert.Equal(IslandContainer.SoulNPCState.SoulSpawned, busy.soulNPCState);

        // Its talk ends with its spell; then it fades away.
        for (int i = 0; i < 10 && !soul.npc.taughtMagic; i++) World.Tap(InputStr.Interact);
        Assert.True(p.doIKnowMagic(Magic.callBoat));
        Assert.Equal(1, PlayerPrefs.GetInt(GameState.saveSlot + "player0:isMagicKnown:" + (int)Magic.callBoat, 0));
        Host.Run(3f);
        Assert.True(soul == null);
        Assert.Equal(IslandContainer.SoulNPCState.SoulSaved, busy.soulNPCState);
        Assert.True(GameState.instance.tutorialMagic.activeSelf);

        // A freed soul is a saved ghost: a faint with the boat far off (saved so) wakes the player on the
        // boat beside the ghost; with the red dragons about, on the boat at the final manta ray instead.
        GameState.circularWaveGone = true; // met on the way out
        GameState.Save();
        Faint(p);
        Assert.Equal("You fainted.\nYou have been unconscious only for a short while.\nNow you are waking up.", CameraScript.instance.loadingBlackScreenLoadingText.text);
        Host.Run(2.5f);
        Transform boat = BoatScript.instance.transform;
        Assert.InRange(Vector2.Distance(P.transform.position, boat.position), 0f, 1f);
        Assert.Same(boat, World.All<DevilNPC>().Single(d => d.name.StartsWith("GhostSaver")).transform.parent);
        Assert.Equal(0, GameState.numSavedGhosts);
        P.body.position = s;
        Game.instance.fourDragonsAreHere = true;
        Faint(P);
        Host.Run(2.5f);
        Vector2 manta = GameState.instance.finalMantaRay.transform.position;
        Assert.InRange(Vector2.Distance(BoatScript.instance.transform.position, manta) + Vector2.Distance(P.transform.position, manta), 0f, 1f);
        Assert.Equal((1, 1, 1), (BoatScript.noOfLadders, BoatScript.noOfOars, BoatScript.noOfSleeps));
        Assert.Empty(Host.exceptions);
    }

    static void Faint(PlayerScript p)
    {
        p.resourceManager.hunger = 0f;
        Host.Run(0.2f);
        World.Tap(InputStr.Interact);
    }

    [Fact]
    public void TwentyFivePickedUpSoulPointsRaiseTheSoulIsland()
    {
        PlayerScript p = StoryAtHome();
        PickUpSoulPoints(p, 24);
        Assert.Empty(World.All<SoulIsland>());
        PickUpSoulPoints(p, 1);
        SoulIsland island = Assert.Single(World.All<SoulIsland>());
        Assert.Equal(0, SoulPointsParent.countPickedUpSoulPoints());
        Assert.True(Achievement.Get("soulIsland").isAchieved);
        Assert.Same(island.transform, BoatScript.instance.objectThatDisablesBoatControl);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SailingDropsSoulPointsAndGoldThatASwimmerPicksUp()
    {
        RandomMap();
        PlayerScript p = P;
        for (int i = 1; i <= 4; i++) Sail(0f, -12.5f - 26f * i);
        SoulPoint[] points = World.All<SoulPoint>().Where(sp => sp.bornInSea).ToArray();
        PickUpResource[] coins = World.All<PickUpResource>().Where(g => g.name == "Gold" && g.inWater).ToArray();
        Assert.InRange(points.Length, 2, 3);
        Assert.InRange(coins.Length, 4, 5);

        p.body.position = (Vector2)points[0].transform.position + new Vector2(3f, 0f);
        Host.Run(0.5f);
        p.body.position = points[0].transform.position;
        Host.Run(0.2f);
        Assert.True(points[0].pickedUp);
        int gold = ResourceManager.gold + coins[0].amount;
        p.body.position = coins[0].transform.position;
        Host.Run(0.2f);
        Assert.Equal(gold, ResourceManager.gold);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EachSpellIsCastFromTheMagicMenuForASoulPoint()
    {
        PlayerScript p = StoryAtHome();
        p.body.position = new Vector2(3f, 0f);
        Sail(0f, -30f); // called from afar, the boat comes to 15 to 20 units off the player's island
        Magic[] spells = ((Magic[])Enum.GetValues(typeof(Magic))).Where(m => m != Magic.none).ToArray();
        p.knownMagic = spells.ToList();
        PickUpSoulPoints(p, spells.Length);
        Game game = Game.instance;
        Vector2 home = IslandContainer.Get(Island.Home).transform.position;
        game.SetWindImmediately(new Vector3(0f, 0.5f, 0f));

        for (int k = 0; k <= spells.Length; k++)
        {
            int dolphins = World.All<Dolphin>().Length;
            World.Tap(InputStr.magic);
            Assert.True(p.magicMenu.activeSelf);
            Assert.Equal(spells.Length + 1, p.magicMenu.GetComponent<MenuHandler>().buttons.Count);
            Assert.Equal(0f, Game.timeSpeedNew);
            Host.Run(0.2f);
            Vector3 wind = game.windVector;
            Magic spell = spells[k % spells.Length];
            for (int i = 0; i <= k % spells.Length; i++) World.Axis(InputStr.Vertical, -1f);
            World.Tap(InputStr.Interact);
            Assert.False(p.magicMenu.activeSelf);
            Host.Run(0.5f);
            if (k == spells.Length)
            {
                // No soul point left: nothing is cast, the player is told.
                Assert.Contains("NO SOUL POINTS!", game.alertText.text);
                Assert.Equal(spells.Length, GameState.numSoulPointsSpentOnMagic);
                Assert.Equal(0, World.All<Dolphin>().Length - dolphins);
                break;
            }
            Assert.Equal(spells.Length - k - 1, SoulPointsParent.countPickedUpSoulPoints());
            switch (spell)
            {
                case Magic.callBoat: Assert.InRange(Vector2.Distance(BoatScript.instance.body.position, home), 15f, 20f); break;
                case Magic.callDolphins: Assert.Equal(10, World.All<Dolphin>().Length - dolphins); break;
                case Magic.noBreathing: Assert.InRange(p.noBreathingMagic, 0f, 1f); break;
                case Magic.walkSpeed: Assert.InRange(p.moveFasterMagic, 0f, 1f); break;
                case Magic.chaseAwayTrouble: Assert.InRange(Game.magicChaseAwayTrouble, 14f, 15f); break;
                case Magic.lureFish: Assert.InRange(Game.magicLureFish, 14f, 15f); break;
                default:
                    // The wind blends along a straight line toward a unit wind of the spell's direction.
                    Vector3 to = spell == Magic.changeWindEast ? Vector3.right : spell == Magic.changeWindWest ? Vector3.left : spell == Magic.changeWindNorth ? Vector3.up : Vector3.down;
                    Assert.True(Vector3.Dot((game.windVector - wind).normalized, (to - wind).normalized) > 0.999f);
                    break;
            }
        }
        Assert.True(Achievement.Get("noviceMagician").isAchieved);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheStoryPassesTheWaveTheFirstIslandTwoDreamsAndTheDragonsVisit()
    {
        PlayerScript p = StoryAtHome();
        BoatScript boat = BoatScript.instance;

        // Leaving home: 45 units out the wave comes up and holds the boat within its ring.
        Sail(0f, -49f);
        Assert.True(GameState.circularWaveTurnedOn && CircularWave.isOn);
        boat.speed = boat.maxSpeed;
        Host.Run(1f);
        Assert.InRange(((Vector2)BoatScript.position).magnitude, 49.9f, 50.1f);
        // Its apparition speaks (interact goes on) and fades away, and the wave goes with it.
        Until(() => NPC.noOfCurrentlyTalkingNPCs() > 0, 3f);
        World.Tap(InputStr.Interact);
        Until(() => GameState.leftHome, 6f);
        Host.Step();
        Assert.True(GameState.circularWaveGone);
        Assert.True(CircularWave.instance == null);

        // The first island stays ahead of the boat until the boat comes within 25 of it.
        Vector2 graveyard = IslandContainer.Get(Island.Graveyard).transform.position;
        Assert.True(Vector2.Dot(graveyard.normalized, boat.body.position.normalized) > 0.999f);
        Sail(graveyard.x * 0.9f, graveyard.y * 0.9f);
        Assert.True(GameState.arrivedAtFirstIsland);
        Assert.Equal(Island.Lonelyman, Map.missionIsland);

        // Dreams 0 and 1 take the players away; walking into the light at the end brings them back
        // to where they were beside the boat.
        foreach (float x in new[] { -740f, -1800f })
        {
            Vector2 besideBoat = (Vector2)p.transform.position - new Vector2(x, 100f);
            Sail(x, 100f);
            Assert.True(DreamsControl.isDreamActive);
            Assert.True(p.transform.position.y > 4000f);
            Until(() => !DreamsControl.isDreamActive, 3f, InputStr.Vertical, 1f);
            Assert.False(DreamsControl.isDreamActive);
            Assert.InRange(Vector2.Distance((Vector2)p.transform.position - boat.body.position, besideBoat), 0f, 0.1f);
        }
        Assert.True(GameState.dreamShown0 && GameState.dreamShown1);

        Assert.Empty(World.All<DragonLandOnBoat>());
        Sail(-2570f, 100f);
        Assert.True(GameState.dragonVisitedOnBoat);
        Assert.Single(World.All<DragonLandOnBoat>());
        Assert.Empty(Host.exceptions);
    }

    // A new story in the same run as one whose prologue was done starts in the prologue again, with
    // what comes only after it hidden.
    [Fact]
    public void ANewStoryAfterAFinishedPrologueHidesWhatComesAfterIt()
    {
        StoryAtHome();
        MethodInfo story = typeof(Scenes).GetMethod("Story", BindingFlags.NonPublic | BindingFlags.Static);
        GameObject afterPrologue = null;
        Host.RegisterScene(2, () =>
        {
            story.Invoke(null, null);
            afterPrologue = new GameObject("AfterPrologue");
            World.All<GameState>().Single().enableWhenPlayedDemoBit = new[] { afterPrologue };
        });
        GameState.saveSlot = "saveSlot1:";
        Host.LoadSceneNow(2);
        Host.Step();
        Assert.False(GameState.playedDemoBit);
        Assert.False(afterPrologue.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheGreenDragonWaitingNorthOfTheFinalIslandFliesThePlayerHome()
    {
        PlayerScript p = StoryAtHome();
        DragonRide ride = World.Find<DragonRide>("DragonRide");
        p.body.position = (Vector2)ride.transform.position - new Vector2(0f, 4f); // woken from the last dream
        Until(() => ride.state != DragonRide.State.WaitForPlayer, 3f, InputStr.Vertical, 1f);
        Assert.Equal(DragonRide.State.GettingReadyForTakeOff, ride.state);
        Until(() => ride.state != DragonRide.State.GettingReadyForTakeOff, 4f);
        Assert.Equal(DragonRide.State.Spline, ride.state);
        Until(() => ride.state != DragonRide.State.Spline, 10f);
        Assert.Equal(DragonRide.State.Finish, ride.state);
        Vector2 end = ride.GetComponent<SplineSolver>().transforms[4].position;
        Assert.InRange(Vector2.Distance(p.transform.position, end), 0f, 0.1f);
        Assert.True(ride.homeIslandEnd.activeSelf && !ride.homeIslandBeginning.activeSelf);
        World.Axis(InputStr.Horizontal, 1f, 0.5f);
        Assert.True(p.transform.position.x > end.x + 1f);
        Assert.True(ride.homeMusic.isPlaying);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheFinalDevilLeadsToTheCreditsAndBackToTheMenuWithTheLoverWhenLoveIsHigh()
    {
        PlayerScript p = null;
        foreach (int love in new[] { 13, 14 })
        {
            p = StoryAtHome();
            LoveInterest.LOVE = love;
            p.body.position = IslandContainer.Get(Island.Final).transform.position; // the Final island's west shore is no ending
            Until(() => false, 3f, InputStr.Horizontal, -1f);
            Assert.Equal(FinalIslandManager.State.Begin, FinalIslandManager.state);
            World.Find<DragonRide>("DragonRide").homeIslandEnd.SetActive(true); // the ride home shows him
            Vector3 devil = GameObject.Find("DevilFinal").transform.position;
            p.body.position = new Vector2(devil.x + 1f, devil.y);
            Host.Run(0.2f);
            World.Tap(InputStr.Interact);
            Vector3 place = GameObject.Find("FinalPlace").transform.position;
            Assert.InRange(Vector2.Distance(p.transform.position, place), 0.5f, 1.5f);
            Assert.Equal(love >= 14, GameObject.Find("FinalPlace").GetComponentsInChildren<LoveInterestEnd>(true)[0].gameObject.activeSelf);
            Assert.True(Achievement.Get("beatStory").isAchieved);
        }

        // Walking west past the markers starts the credits; Cancel skips them once they scroll.
        Game.timeSpeed = 10f;
        Until(() => FinalIslandManager.state != FinalIslandManager.State.Begin, 2f, InputStr.Horizontal, -1f);
        Assert.Equal(FinalIslandManager.State.TransitionToCredits, FinalIslandManager.state);
        Until(() => GameObject.Find("Credits0") != null, 8f);
        Assert.Equal(FinalIslandManager.State.Credits, FinalIslandManager.state);
        Assert.True(p.forceDisableControl);
        World.Tap(InputStr.Cancel);
        Assert.Equal(FinalIslandManager.State.EndScene, FinalIslandManager.state);
        Until(() => Scene == 1, 3f);
        Assert.Equal(1, Scene);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ReachingTheRandomMapsFinalIslandWinsItAndTheNoteShowsTheAchievement()
    {
        RandomMap();
        P.body.position = IslandContainer.Get(Island.Final).transform.position;
        Host.Run(1f);
        Assert.True(Achievement.Get(Achievement.beatCoopSingle).isAchieved);
        Assert.False(Achievement.Get(Achievement.beatCoopMulti).isAchieved);
        Text note = World.Find<Text>("AchievementName");
        Assert.Equal("Single Player Random", note.text);
        Assert.Equal(1f, note.color.a);
        Text end = World.Find<Text>("CoopEndText");
        Assert.Equal("You reached the final island.", end.text);
        Host.Run(4.6f);
        Assert.Equal(0f, note.color.a);
        Assert.Equal(1f, end.color.a);
        Host.Run(2.5f);
        Assert.Equal(1, Scene);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheDemoEndCardFadesInAndAKeyGoesBackToTheLogo()
    {
        World.Start(4);
        Text card = World.Find<Text>("DemoEndText");
        Host.Run(4.9f);
        Assert.StartsWith("Thanks for playing.", card.text);
        Assert.Equal(0f, card.color.a);
        Host.Run(5.1f);
        Assert.InRange(card.color.a, 0.45f, 0.55f);
        World.TapKey(KeyCode.Space);
        Assert.Equal(4, Scene);
        Host.Run(5.1f);
        Assert.Equal(1f, card.color.a);
        World.TapKey(KeyCode.Space);
        Assert.Equal(0, Scene);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AButtonPromptShowsBesideTheBucketWhileTheThirstyPlayerStandsThere()
    {
        RandomMap();
        PlayerScript p = P;
        Tutorial t = World.Find<Tutorial>("BucketPrompt");
        Func<string> shown = () => { Host.Step(); return (t.keyboardPrompt.activeSelf ? "key" : "") + (t.controllerPrompt.activeSelf ? "pad" : ""); };
        p.body.position = t.interact.transform.position;
        Host.Run(0.3f);
        Assert.True(p.resourceManager.thirst < 95f);
        Assert.Equal("key", shown());
        Game.activeController = PlayerScript.Controller.Controller;
        Assert.Equal("pad", shown());
        p.resourceManager.thirst = 100f;
        Assert.Equal("", shown());
        p.resourceManager.thirst = 50f;
        Tutorial.tutorialsOn = false; // a loaded game
        Assert.Equal("", shown());
        Assert.Empty(Host.exceptions);
    }

    // The needs are full from the player's first frame, whichever of its scripts the engine starts
    // first; here the resources start a frame after the player's script, and keep what it set.
    [Fact]
    public void ThePlayersNeedsAreFullFromItsFirstFrameWhicheverScriptStartsFirst()
    {
        World.Start(2);
        ResourceManager r = P.GetComponent<ResourceManager>();
        r.enabled = false;
        Host.Step();
        Assert.Equal(100f, P.resourceManager.thirst);
        P.resourceManager.thirst = 50f;
        r.enabled = true;
        Host.Step();
        Assert.Equal(50f, P.resourceManager.thirst);
        Assert.Empty(Host.exceptions);
    }
}
