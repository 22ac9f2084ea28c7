using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Souls, magic, the story's milestones and dreams, the endings, prompts and the achievement note.</summary>
public class StoryTests
{
    static PlayerScript P => World.Find<PlayerScript>("Player0");
    static T[] All<T>() where T : Component => Host.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    /// <summary>The story with its prologue done (StartFlowTests walks it): the player is home.</summary>
    static PlayerScript StoryAtHome()
    {
        World.Start(2);
        Host.Step();
        P.body.position = new Vector2(400f, 0f); // more than 70 units from the start
        Host.Run(0.2f);
        Assert.True(GameState.playedDemoBit);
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

    /// <summary>Moves the boat, with whoever is aboard, in one jump.</summary>
    static void Sail(float x, float y)
    {
        BoatScript boat = BoatScript.instance;
        Vector2 to = new Vector2(x, y), d = to - boat.body.position;
        foreach (PlayerScript p in boat.playersOnBoat) p.body.position += d;
        boat.body.position = to;
        boat.body.MovePosition(to);
        Console.WriteLine("sail to " + to + " d " + d + " boat now " + boat.body.position + " players " + boat.playersOnBoat.Count);
        Host.Step();
        Console.WriteLine(" after1 " + boat.body.position + " p " + P.transform.position + " dream " + DreamsControl.isDreamActive);
        Host.Run(0.1f);
    }

    static void HoldUntil(string axis, float value, Func<bool> done, float seconds)
    {
        Input.SetAxis(axis, value);
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
        Input.SetAxis(axis, 0f);
        Host.Step();
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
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
        HoldUntil(InputStr.Horizontal, -1f, () => p.transform.position.x < s.x + 0.8f, 3f);
        RunUntil(() => SoulNPC.SOUL > 0, 3f);
        Assert.True(soul.npc.gameObject.activeSelf);
        Assert.Equal(0, SoulPointsParent.countPickedUpSoulPoints());
        Assert.Equal(1, SoulNPC.SOUL);
        Assert.Equal(IslandContainer.SoulNPCState.SoulSpawned, busy.soulNPCState);

        // Its talk ends with its spell; then it fades away.
        for (int i = 0; i < 10 && !soul.npc.taughtMagic; i++) World.Tap(InputStr.Interact);
        Assert.True(p.doIKnowMagic(Magic.callBoat));
        Host.Run(3f);
        Assert.True(soul == null);
        Assert.Equal(IslandContainer.SoulNPCState.SoulSaved, busy.soulNPCState);
        Assert.True(GameState.instance.tutorialMagic.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TwentyFivePickedUpSoulPointsRaiseTheSoulIsland()
    {
        PlayerScript p = StoryAtHome();
        PickUpSoulPoints(p, 24);
        Assert.Empty(All<SoulIsland>());
        PickUpSoulPoints(p, 1);
        SoulIsland island = Assert.Single(All<SoulIsland>());
        Assert.Equal(0, SoulPointsParent.countPickedUpSoulPoints());
        Assert.True(Achievement.Get("soulIsland").isAchieved);
        Assert.True(Vector2.Distance(island.transform.position, BoatScript.position) < 0.1f);
        Assert.Same(island.transform, BoatScript.instance.objectThatDisablesBoatControl);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SailingDropsSoulPointsAndGoldThatASwimmerPicksUp()
    {
        RandomMap();
        PlayerScript p = P;
        BoatScript boat = BoatScript.instance;
        for (int i = 1; i <= 4; i++) Sail(boat.body.position.x, boat.body.position.y - 26f);
        SoulPoint[] points = All<SoulPoint>().Where(sp => sp.bornInSea).ToArray();
        PickUpResource[] coins = All<PickUpResource>().Where(g => g.name == "Gold" && g.inWater).ToArray();
        Assert.InRange(points.Length, 2, 3);
        Assert.InRange(coins.Length, 4, 5);

        p.body.position = (Vector2)points[0].transform.position + new Vector2(3f, 0f);
        Host.Run(0.5f);
        Assert.True(p.swimming);
        p.body.position = points[0].transform.position;
        Host.Run(0.2f);
        Assert.True(points[0].pickedUp);
        int gold = ResourceManager.gold;
        p.body.position = coins[0].transform.position;
        Host.Run(0.2f);
        Assert.Equal(gold + coins[0].amount, ResourceManager.gold);
        Assert.Empty(Host.exceptions);
    }
    [Fact]
    public void EachSpellIsCastFromTheMagicMenuForASoulPoint()
    {
        PlayerScript p = StoryAtHome();
        p.body.position = new Vector2(3f, 0f);
        Magic[] spells = ((Magic[])Enum.GetValues(typeof(Magic))).Where(m => m != Magic.none).ToArray();
        p.knownMagic = spells.ToList();
        PickUpSoulPoints(p, spells.Length);
        Game game = Game.instance;
        Vector2 home = IslandContainer.Get(Island.Home).transform.position;
        game.SetWindImmediately(new Vector3(0f, 0.5f, 0f));

        for (int k = 0; k <= spells.Length; k++)
        {
            int dolphins = All<Dolphin>().Length;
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
                Assert.Equal(0, All<Dolphin>().Length - dolphins);
                break;
            }
            Assert.Equal(spells.Length - k - 1, SoulPointsParent.countPickedUpSoulPoints());
            switch (spell)
            {
                case Magic.callBoat: Assert.InRange(Vector2.Distance(BoatScript.instance.body.position, home), 15f, 20f); break;
                case Magic.callDolphins: Assert.Equal(10, All<Dolphin>().Length - dolphins); break;
                case Magic.noBreathing: Assert.InRange(p.noBreathingMagic, 0f, 1f); break;
                case Magic.walkSpeed: Assert.InRange(p.moveFasterMagic, 0f, 1f); break;
                case Magic.chaseAwayTrouble: Assert.InRange(Game.magicChaseAwayTrouble, 14f, 15f); break;
                case Magic.lureFish: Assert.InRange(Game.magicLureFish, 14f, 15f); break;
                default:
                    // The wind turns, along a straight blend, toward a unit wind of the spell's direction.
                    Vector3 to = spell == Magic.changeWindEast ? Vector3.right : spell == Magic.changeWindWest ? Vector3.left : spell == Magic.changeWindNorth ? Vector3.up : Vector3.down;
                    Assert.True(Vector3.Dot((game.windVector - wind).normalized, (to - wind).normalized) > 0.999f, spell + " " + wind + " " + game.windVector);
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
        p.body.position = boat.body.position;
        Host.Run(0.2f);
        Assert.True(p.onBoat > 0);

        // Leaving home: 45 units out the wave comes up and holds the boat within its ring.
        Sail(0f, -49f);
        Assert.True(GameState.circularWaveTurnedOn && CircularWave.isOn);
        boat.speed = boat.maxSpeed;
        Host.Run(1f);
        Assert.InRange(boat.body.position.magnitude, 49.9f, 50.1f);
        // Its apparition speaks (interact goes on) and fades away, and the wave goes with it.
        RunUntil(() => NPC.noOfCurrentlyTalkingNPCs() > 0, 3f);
        World.Tap(InputStr.Interact);
        RunUntil(() => GameState.leftHome, 6f);
        Host.Step();
        Assert.True(GameState.circularWaveGone);
        Assert.True(CircularWave.instance == null);

        // The first island stays ahead of the boat until the boat comes within 25 of it.
        Vector2 graveyard = IslandContainer.Get(Island.Graveyard).transform.position;
        Assert.True(Vector2.Dot(graveyard.normalized, boat.body.position.normalized) > 0.999f);
        Sail(graveyard.x * 0.9f, graveyard.y * 0.9f);
        Assert.True(GameState.arrivedAtFirstIsland);
        Assert.Equal(Island.Lonelyman, Map.missionIsland);

        // Dreams 0 and 1 take the players away; walking into the light at the end brings them back.
        foreach (float x in new[] { -740f, -1800f })
        {
            Sail(x, 100f);
            Console.WriteLine("dream p " + p.transform.position + " boat " + boat.body.position + " inst " + BoatScript.instance.name);
            Assert.True(DreamsControl.isDreamActive);
            Assert.True(p.transform.position.y > 4000f);
            HoldUntil(InputStr.Vertical, 1f, () => !DreamsControl.isDreamActive, 3f);
            Assert.False(DreamsControl.isDreamActive);
            Console.WriteLine("after dream p " + p.transform.position + " boat " + boat.body.position + " inst " + BoatScript.instance.name + " " + BoatScript.position);
            Assert.InRange(Vector2.Distance(p.transform.position, boat.body.position), 0f, 3f);
        }
        Assert.True(GameState.dreamShown0 && GameState.dreamShown1);

        Assert.Empty(All<DragonLandOnBoat>());
        Sail(-2570f, 100f);
        Assert.True(GameState.dragonVisitedOnBoat);
        Assert.Single(All<DragonLandOnBoat>());
        Assert.Empty(Host.exceptions);
    }
}
