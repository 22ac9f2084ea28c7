using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Ev = SeaEvent.SeaEventType;

/// <summary>The story's first island and the sea: landing and gathering, sea events,
/// fire, the autosave and loading it, dying of thirst and the reload.</summary>
public class IslandTests
{
    PlayerScript player;
    BoatScript boat;
    IslandContainer graveyard;
    Vector3 beach;

    static void Story()
    {
        GameState.saveSlot = "saveSlot0:";
        Game.debugModeTitleOff = true; // the title would hide the HUD's texts until a key after 5 s
        Scenes.Register();
        Host.LoadSceneNow(2);
        Host.Step();
    }

    /// <summary>
    /// The story past the prologue, sailed out from home: the boat with the player aboard has come to
    /// the Graveyard's south beach, a while (100 s) into the game.
    /// </summary>
    void AtTheFirstIsland()
    {
        SailedFromHome();
        graveyard = IslandContainer.Get(Island.Graveyard);
        beach = graveyard.transform.position + new Vector3(0f, -12.5f, 0f);
        Put(boat, beach);
        player.transform.position = new Vector3(beach.x, beach.y, -1f);
        Game.time = 100f;
        Host.Run(1.5f);
    }

    /// <summary>The story with the prologue played and the wave at home gone: leaving home is up to the boat.</summary>
    void SailedFromHome()
    {
        World.Fresh();
        Story();
        GameState.playedDemoBit = true;
        GameState.circularWaveGone = true;
        player = World.Find<PlayerScript>("Player0");
        boat = BoatScript.instance;
    }

    /// <summary>Moves the boat there.</summary>
    static void Put(BoatScript b, Vector3 p)
    {
        b.transform.position = new Vector3(p.x, p.y, b.transform.position.z);
    }

    /// <summary>Walks the player with the move axes until within 0.2 of the target (at most 10 s).</summary>
    static void WalkTo(PlayerScript p, Vector3 target)
    {
        for (int i = 0; i < 600; i++)
        {
            Vector2 d = target - p.transform.position;
            if (d.magnitude < 0.2f) break;
            Input.SetAxis(InputStr.Horizontal, d.normalized.x);
            Input.SetAxis(InputStr.Vertical, d.normalized.y);
            Host.Step();
        }
        Input.SetAxis(InputStr.Horizontal, 0f);
        Input.SetAxis(InputStr.Vertical, 0f);
        Host.Step();
    }

    static bool Near(Vector3 a, Vector3 b, float d = 0.3f) => ((Vector2)(a - b)).magnitude < d;

    static Transform Goods(IslandContainer island, string name) => island.transform.Cast<Transform>().First(t => t.name == name && t.gameObject.activeSelf);

    [Fact]
    public void LandingOnTheFirstIslandRemembersItAndGathersFruitGoldAndABucket()
    {
        AtTheFirstIsland();
        Assert.True(GameState.arrivedAtFirstIsland);
        Assert.True(boat.stopped && Near(boat.transform.position, beach, 2f));
        Assert.False(graveyard.playerSteppedOnThisIsland);
        int gold = ResourceManager.gold;

        WalkTo(player, beach + Vector3.up);
        Assert.True(player.onIsland > 0);
        Assert.True(graveyard.playerSteppedOnThisIsland);
        Assert.Equal(Island.Graveyard, GameState.lastIslandPlayerWasOn);
        Assert.Equal(graveyard.id, GameState.lastIslandIdPlayerWasOn);

        Assert.Null(IslandContainer.Get(Island.randomNotDone)); // the story has no random-map island

        Assert.Equal(2, graveyard.fruitCount());
        Assert.Equal(2, graveyard.goldCount());
        Transform bucket = Goods(graveyard, "FoundBucket");
        foreach (Vector3 at in graveyard.transform.Cast<Transform>().Skip(1).Select(t => t.position).ToArray()) WalkTo(player, at);
        World.Tap(InputStr.Interact);
        Host.Run(1f);

        Assert.Equal(0, graveyard.fruitCount());
        Assert.Equal(0, graveyard.goldCount());
        Assert.Equal(gold + 6, ResourceManager.gold);
        Assert.Equal(2, boat.foodCount());
        Assert.Equal(1, BoatScript.noOfBuckets);
        Assert.False(bucket.gameObject.activeSelf);
        Assert.True(boat.buckets[0].activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheAutosaveOnTheIslandIsLoadedBackInANewRun()
    {
        AtTheFirstIsland();
        WalkTo(player, beach + Vector3.up);
        Assert.Equal("exists", PlayerPrefs.GetString("saveSlot0:", "empty"));
        Assert.True(PlayerPrefs.GetFloat("saveSlot0:time", 0f) >= 100f);

        // Gather, then step back onto the boat a while later: the island exit saves again.
        WalkTo(player, Goods(graveyard, "Fruit").position);
        WalkTo(player, Goods(graveyard, "Gold").position);
        Game.time += 20f;
        WalkTo(player, boat.transform.position);
        Host.Step();
        float time = PlayerPrefs.GetFloat("saveSlot0:time", 0f);
        Assert.True(time > 120f);
        Assert.Equal("Game Saved", World.Find<Text>("SaveLoadText").text);
        Assert.Equal("exists", PlayerPrefs.GetString("saveSlot0:0:", "empty"));
        Assert.Equal(graveyard.id, PlayerPrefs.GetInt("saveSlot0:0:lastIslandIdPlayerWasOn", -1));
        Vector3 playerAt = player.transform.position, boatAt = boat.transform.position;
        int gold = ResourceManager.gold;

        // A new run of the program: the statics as at start, PlayerPrefs read back from their file.
        string prefs = PlayerPrefs.path;
        World.Fresh();
        PlayerPrefs.ResetForTests(prefs);
        PlayerPrefs.Reload();
        Story();
        player = World.Find<PlayerScript>("Player0");
        boat = BoatScript.instance;
        graveyard = IslandContainer.Get(Island.Graveyard);
        Host.Step();

        Assert.True(GameState.playedDemoBit && GameState.leftHome && GameState.arrivedAtFirstIsland);
        Assert.Equal(time, Game.time, 0.5f);
        Assert.True(Near(player.transform.position, playerAt));
        Assert.True(Near(boat.transform.position, boatAt));
        Assert.Equal(Island.Graveyard, GameState.lastIslandPlayerWasOn);
        Assert.True(graveyard.playerSteppedOnThisIsland);
        Assert.Equal(gold, ResourceManager.gold);
        Assert.Equal(1, graveyard.fruitCount());
        Assert.Equal(1, graveyard.goldCount());
        Assert.Equal(1, boat.foodCount());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DyingOfThirstShowsTheDeathScreenAndReloadsTheLastSaveOrWakesThePlayer()
    {
        AtTheFirstIsland();
        WalkTo(player, beach + Vector3.up);   // the autosave on landing
        Vector3 saved = new Vector3(PlayerPrefs.GetFloat("saveSlot0:player0:x"), PlayerPrefs.GetFloat("saveSlot0:player0:y"), 0f);
        float savedTime = PlayerPrefs.GetFloat("saveSlot0:time");

        player.resourceManager.thirst = 0.01f;
        Host.Run(0.5f);
        Assert.True(player.isDead);
        GameObject screen = CameraScript.instance.loadingBlackScreen.gameObject;
        Assert.False(screen.activeSelf);
        World.Tap(InputStr.Interact);
        Assert.True(screen.activeSelf);
        Assert.Equal("exists", PlayerPrefs.GetString("dead", "empty"));
        LoadType how = GameState.loadType;
        string text = CameraScript.instance.loadingBlackScreenLoadingText.text;
        if (how == LoadType.WakeUpNearIsland)
            Assert.Equal("You fainted.\nYou have been unconscious for a long while.\nNow you are waking up.", text);
        else
        {
            Assert.Equal(LoadType.None, how);
            Assert.Equal("You died from dehydration.\nLoading last save file.", text);
        }
        float deadTime = Game.time;

        Host.Run(2.5f);   // the screen fades in and the scene is loaded again
        PlayerScript woken = World.Find<PlayerScript>("Player0");
        Assert.NotSame(player, woken);
        Assert.False(woken.isDead);
        Assert.Equal(LoadType.None, GameState.loadType);
        if (how == LoadType.WakeUpNearIsland)
        {
            // From the "dead" save, hours later, on the boat 30 units off the nearest island.
            Vector3 b = BoatScript.instance.transform.position;
            Assert.True(Near(woken.transform.position, b, 1f));
                float off = ((Vector2)(b - IslandContainer.Get(Island.Graveyard).transform.position)).magnitude;
            Assert.InRange(off, 29f, 31f);
            Assert.True(Game.time >= deadTime + 0.1f * Game.dayLength);
            Assert.True(woken.resourceManager.thirst > 45f);
        }
        else
        {
            Assert.True(Near(woken.transform.position, saved));
            Assert.Equal(savedTime, Game.time, 1f);
        }
        Assert.Empty(Host.exceptions);
    }

    /// <summary>The story past the prologue, sailed out from home with the player aboard, at sea east of the route's zones.</summary>
    void SailedOut()
    {
        SailedFromHome();
        Put(boat, new Vector3(-250f, 0f, 0f));
        player.transform.position = new Vector3(-250f, 0f, -1f);
        Host.Run(1f);
        Assert.True(GameState.leftHome);
    }

    /// <summary>Brings the boat, then the player aboard, there (a frame apart, or the boat would carry the player too).</summary>
    void SailTo(Vector3 to, float seconds)
    {
        Put(boat, to);
        Host.Step();
        player.transform.position = new Vector3(to.x, to.y, player.transform.position.z);
        Host.Run(seconds);
    }

    /// <summary>Sails into the zone: to its edge, 20 units east of its centre.</summary>
    void SailInto(SeaEvent zone, float seconds = 0.5f) => SailTo(zone.transform.position + new Vector3(20f, 0f, 0f), seconds);

    void SailOutOf(SeaEvent zone) => SailTo(zone.transform.position + new Vector3(100f, 0f, 0f), 0.2f);

    static SeaEvent Zone(Ev type) => SeaEvent.allEvents.First(z => z.type == type);

    static int Started(Ev type) => Debug.logs.Count(l => l.StartsWith("seaEvent:" + type + "\n"));

    [Fact]
    public void EachSeaEventZoneStartsItsEventWhenSailedInto()
    {
        SailedOut();
        foreach (SeaEvent zone in SeaEvent.allEvents.OrderByDescending(z => z.transform.position.x))
        {
            float thirst = player.resourceManager.thirst;
            Game.timeSpeed = 3f;
            SailInto(zone, zone.type == Ev.heatWave ? 1f : 0.5f);
            Assert.Equal(1, Started(zone.type));
            Assert.True(zone.timer < 1.1f);
            if (zone.type != Ev.nothing) Assert.Equal(1f, Game.timeSpeed);
            Vector3 b = boat.transform.position;
            switch (zone.type)
            {
                case Ev.dolphins: Assert.Equal(10, World.All<Dolphin>().Count(d => Near(d.transform.position, b, 40f))); break;
                case Ev.killerWhale: Assert.Single(World.All<KillerWhale>()); break;
                case Ev.mantaRay: Assert.True(World.All<MantaRay>().Single().soulNPC.npc.dontTeachMagic); break;
                case Ev.dragonRed: Assert.Equal(4, World.All<DragonRed>().Length); Assert.True(Game.instance.fourDragonsAreHere); break;
                case Ev.dragonLandOnBoat: Assert.Single(World.All<DragonLandOnBoat>()); break;
                case Ev.storm: Assert.NotNull(Storm.instance); break;
                case Ev.heatWave: Assert.True(thirst - player.resourceManager.thirst > 0.9f); break;
                case Ev.waterBox: Assert.True(Near(World.All<SeaBox>().Single().transform.position, b, 35f)); break;
                case Ev.deadBoat: Assert.True(Near(World.All<DeadBoat>().Single().transform.position, b, 35f)); break;
                case Ev.bigBird: Assert.NotNull(BigBird.instance); break;
                case Ev.crows: Assert.InRange(World.All<Crow>().Length, 4, 6); break;
                case Ev.fishJumpy: Assert.NotNull(zone.GetComponent<FishJumpyGenerator>()); break;
                case Ev.whirlpool: Assert.Contains(Host.Objects, o => o.name.StartsWith("whirlpool") && Near(o.transform.position, b, 40f)); break;
            }
            Assert.True(player.onBoat > 0 && !player.isDead);
        }
        Assert.Equal(14, SeaEvent.allEvents.Count);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AZoneStartsAgainOnlyAfterItsPeriodAndTheMantaRayOnlyOnceItsRayIsGone()
    {
        SailedOut();
        SeaEvent dolphins = Zone(Ev.dolphins);
        SailInto(dolphins);
        SailOutOf(dolphins);
        SailInto(dolphins);
        Assert.Equal(1, Started(Ev.dolphins));

        dolphins.timer = SeaEvent.Period - 0.5f;   // nearly twenty minutes later
        SailOutOf(dolphins);
        Host.Run(0.5f);
        SailInto(dolphins);
        Assert.Equal(2, Started(Ev.dolphins));

        // The story's manta ray has no period: it comes again once the one it brought is gone.
        SeaEvent manta = Zone(Ev.mantaRay);
        SailInto(manta);
        SailOutOf(manta);
        SailInto(manta);
        Assert.Equal(1, Started(Ev.mantaRay));
        Object.Destroy(World.All<MantaRay>().Single().transformm.gameObject);
        SailOutOf(manta);
        SailInto(manta);
        Assert.Equal(2, Started(Ev.mantaRay));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FireBurnsBoatItemsAndPlayersAndSwimmingPutsItOut()
    {
        AtTheFirstIsland();
        WalkTo(player, beach + Vector3.up * 3f);   // ashore, away from the boat's stern
        BoatScript.noOfOars = 2;
        BoatScript.noOfEngines = BoatScript.noOfMaps = BoatScript.noOfBuckets = BoatScript.noOfBinoculars = 3;
        BoatScript.noOfWindroses = BoatScript.noOfSleeps = BoatScript.noOfAutoControls = 3;
        int items = BoatItems();

        // Fires that land on the boat stay on it; each that burns out may take an item (20 %).
        Vector3 stern = boat.transform.position + Vector3.down * 2.5f;
        GameObject[] fires = Enumerable.Range(0, 20).Select(i => Fire(stern)).ToArray();
        Host.Step();
        Assert.All(fires, f => Assert.Equal("BoatTrigger", f.transform.parent.name));
        foreach (GameObject f in fires) f.GetComponent<ScaleDownAndDisable>().timer = 9.9f;   // near the end of their 10 s
        Host.Run(0.2f);
        Assert.All(fires, f => Assert.False(f.activeSelf));
        Assert.True(BoatItems() < items);
        // The same fires, taken from the pool again at sea far from the boat, take no item when they burn out.
        items = BoatItems();
        fires = Enumerable.Range(0, 20).Select(i => Fire(boat.transform.position + Vector3.left * 30f)).ToArray();
        Host.Step();
        foreach (GameObject f in fires) f.GetComponent<ScaleDownAndDisable>().timer = 9.9f;
        Host.Run(0.2f);
        Assert.Equal(items, BoatItems());

        // A fire on a player on land goes out when the player swims.
        GameObject fire = Fire(player.transform.position);
        Host.Step();
        Assert.Same(player.transform, fire.transform.parent);
        WalkTo(player, beach + new Vector3(-5f, -2f, 0f));
        Assert.True(player.swimming);
        Assert.False(fire.activeSelf);
        Assert.False(player.isDead);

        // Back on land, a fire that burns out on the player kills them.
        WalkTo(player, beach + Vector3.up * 3f);
        fire = Fire(player.transform.position);
        Host.Step();
        Assert.Same(player.transform, fire.transform.parent);
        fire.GetComponent<ScaleDownAndDisable>().timer = 9.9f;
        Host.Run(0.2f);
        Assert.True(player.isDead);
        World.Tap(InputStr.Interact);
        Assert.Equal("You were burnt to death.\nLoading last save file.", CameraScript.instance.loadingBlackScreenLoadingText.text);
        Assert.Empty(Host.exceptions);
    }

    static int BoatItems() => BoatScript.noOfOars + BoatScript.noOfEngines + BoatScript.noOfMaps + BoatScript.noOfBuckets + BoatScript.noOfBinoculars
        + BoatScript.noOfWindroses + BoatScript.noOfSleeps + BoatScript.noOfAutoControls;

    /// <summary>A fire from the pool, as a fireball or a lightning bolt makes it.</summary>
    static GameObject Fire(Vector3 at)
    {
        GameObject fire = ObjectPool.firePool.get(new Vector3(at.x, at.y, -2f));
        fire.GetComponent<Collider2D>().enabled = true;
        return fire;
    }
}
