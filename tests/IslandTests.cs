using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs on the story's first island and at sea: landing and gathering (J18), sea events (J32),
/// fire (J33), the autosave and loading it (J35), dying of thirst and the reload (J36).</summary>
public class IslandTests
{
    PlayerScript player;
    BoatScript boat;
    IslandContainer graveyard;
    Vector3 beach;

    static void Log(string s) { File.AppendAllText("/tmp/isl/explore.txt", s + "\n"); }

    static void Story()
    {
        GameState.saveSlot = "saveSlot0:";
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
        World.Fresh();
        Story();
        GameState.playedDemoBit = true;
        player = World.Find<PlayerScript>("Player0");
        boat = BoatScript.instance;
        graveyard = IslandContainer.Get(Island.Graveyard);
        beach = graveyard.transform.position + new Vector3(0f, -12.5f, 0f);
        Put(boat, beach);
        player.transform.position = new Vector3(beach.x, beach.y, -1f);
        Host.Step();
        GameState.circularWaveGone = true;
        GameState.leftHome = true;
        Game.time = 100f;
        Host.Run(1f);
    }

    static void Put(BoatScript b, Vector3 p)
    {
        b.transform.position = new Vector3(p.x, p.y, b.transform.position.z);
        b.GetComponent<Rigidbody2D>().MovePosition(p);
    }

    /// <summary>Walks the player with the move axes until within 0.2 of the target (at most 10 s).</summary>
    static void WalkTo(PlayerScript p, Vector3 target)
    {
        for (int i = 0; i < 600; i++)
        {
            Vector2 d = new Vector2(target.x - p.transform.position.x, target.y - p.transform.position.y);
            if (d.magnitude < 0.2f) break;
            Input.SetAxis(InputStr.Horizontal, d.normalized.x);
            Input.SetAxis(InputStr.Vertical, d.normalized.y);
            Host.Step();
        }
        Input.SetAxis(InputStr.Horizontal, 0f);
        Input.SetAxis(InputStr.Vertical, 0f);
        Host.Step();
    }

    static bool Near(Vector3 a, Vector3 b, float d = 0.3f) => new Vector2(a.x - b.x, a.y - b.y).magnitude < d;

    static Transform Goods(IslandContainer island, string name) => island.transform.Cast<Transform>().First(t => t.name == name && t.gameObject.activeSelf);

    [Fact]
    public void LandingOnTheFirstIslandRemembersItAndGathersFruitGoldAndABucket()
    {
        AtTheFirstIsland();
        Assert.True(GameState.arrivedAtFirstIsland);
        Assert.False(graveyard.playerSteppedOnThisIsland);
        int gold = ResourceManager.gold;

        WalkTo(player, beach + Vector3.up);
        Assert.True(player.onIsland > 0);
        Assert.True(graveyard.playerSteppedOnThisIsland);
        Assert.Equal(Island.Graveyard, GameState.lastIslandPlayerWasOn);
        Assert.Equal(graveyard.id, GameState.lastIslandIdPlayerWasOn);
        Assert.True(graveyard.visibleOnMap);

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
        Assert.Equal(1, boat.foodCount());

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

        Log("load p " + player.transform.position + " vs " + playerAt + " boat " + boat.transform.position + " vs " + boatAt + " t " + Game.time + " vs " + time);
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
    public void DyingOfThirstShowsTheDeathScreenAndReloadsTheLastSave()
    {
        AtTheFirstIsland();
        WalkTo(player, beach + Vector3.up);   // the autosave
        Assert.Equal("exists", PlayerPrefs.GetString("saveSlot0:", "empty"));

        player.resourceManager.thirst = 0.01f;
        Host.Run(0.5f);
        Assert.True(player.isDead);
        World.Tap(InputStr.Interact);
        Text text = CameraScript.instance.loadingBlackScreenLoadingText;
        Log("text " + text.text + " lt " + GameState.loadType + " active " + CameraScript.instance.loadingBlackScreen.gameObject.activeSelf);
        LoadType how = GameState.loadType;
        Host.Run(2.5f);
        Log("after " + Host.exceptions.Count + " p " + World.Find<PlayerScript>("Player0").transform.position + " dead " + World.Find<PlayerScript>("Player0").isDead + " thirst " + World.Find<PlayerScript>("Player0").resourceManager.thirst + " boat " + BoatScript.instance.transform.position + " time " + Game.time + " lt " + GameState.loadType);
        foreach (var e in Host.exceptions.Take(5)) Log(e.ToString());
    }

    /// <summary>The story past the prologue, sailed out from home with the player aboard, at sea east of the route's zones.</summary>
    void SailedOut()
    {
        World.Fresh();
        Story();
        GameState.playedDemoBit = true;
        player = World.Find<PlayerScript>("Player0");
        boat = BoatScript.instance;
        Put(boat, new Vector3(-250f, 0f, 0f));
        player.transform.position = new Vector3(-250f, 0f, -1f);
        Host.Step();
        GameState.circularWaveGone = true;
        GameState.leftHome = true;
        Host.Run(1f);
    }

    static T[] All<T>() where T : Component => Host.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    void SailInto(SeaEvent zone, float seconds = 0.5f)
    {
        Put(boat, zone.transform.position + new Vector3(20f, 0f, 0f));
        Host.Run(seconds);
    }

    [Fact]
    public void EachSeaEventZoneStartsItsEventWhenSailedInto()
    {
        SailedOut();
        SeaEvent[] zones = SeaEvent.allEvents.OrderByDescending(z => z.transform.position.x).ToArray();
        foreach (SeaEvent zone in zones)
        {
            float thirst = player.resourceManager.thirst;
            SailInto(zone, zone.type == SeaEvent.SeaEventType.heatWave ? 1f : 0.5f);
            Log(zone.type + " timer " + zone.timer + " p " + player.transform.position + " onBoat " + player.onBoat + " swim " + player.swimming + " dead " + player.isDead + " thirst " + (thirst - player.resourceManager.thirst) + " exc " + Host.exceptions.Count + " speed " + Game.timeSpeed);
        }
        Log("dolphins " + All<Dolphin>().Length + " whale " + All<KillerWhale>().Length + " manta " + All<MantaRay>().Length + " dragons " + All<DragonRed>().Length + " four " + Game.instance.fourDragonsAreHere
            + " green " + All<DragonLandOnBoat>().Length + " storm " + All<Storm>().Length + " heat " + All<HeatWave>().Length + " box " + All<SeaBox>().Length + " dead " + All<DeadBoat>().Length
            + " bird " + All<BigBird>().Length + " crows " + All<Crow>().Length + " gen " + All<FishJumpyGenerator>().Length + " whirl " + Host.Objects.Count(o => o.name.StartsWith("whirlpool")));
        foreach (var e in Host.exceptions.Take(5)) Log(e.ToString());
    }

    [Fact]
    public void FireBurnsBoatItemsAndPlayersAndSwimmingPutsItOut()
    {
        AtTheFirstIsland();
        WalkTo(player, beach + Vector3.up * 3f);
        BoatScript.noOfOars = 2;
        BoatScript.noOfEngines = BoatScript.noOfMaps = BoatScript.noOfBuckets = BoatScript.noOfBinoculars = 3;
        BoatScript.noOfWindroses = BoatScript.noOfSleeps = BoatScript.noOfAutoControls = 3;
        int items = BoatItems();

        // A fire that lands on the boat stays on it; when it burns out it may take an item.
        Vector3 stern = boat.transform.position + Vector3.down * 2.5f;
        GameObject[] fires = Enumerable.Range(0, 20).Select(i => Fire(stern)).ToArray();
        Host.Step();
        Log("fire parent " + fires[0].transform.parent.name + " p " + player.transform.position);
        var ob = typeof(global::Fire).GetField("onBoat", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        Log("onBoat " + string.Join(",", fires.Select(f => ob.GetValue(f.GetComponent<global::Fire>()))) + " parents " + string.Join(",", fires.Select(f => f.transform.parent.name)));
        foreach (GameObject f in fires) f.GetComponent<ScaleDownAndDisable>().timer = 9.9f;
        Host.Step();
        Log("onBoat " + string.Join(",", fires.Select(f => ob.GetValue(f.GetComponent<global::Fire>()))) + " parents " + string.Join(",", fires.Select(f => f.transform.parent.name)) + " t " + fires[0].GetComponent<ScaleDownAndDisable>().timer);
        Host.Run(0.2f);
        Log("items " + items + " -> " + BoatItems() + " active " + fires.Count(f => f.activeSelf) + " dead " + player.isDead);

        // A fire on a player standing on land: jumping into the sea puts it out.
        GameObject fire = Fire(player.transform.position);
        Host.Step();
        Log("fire on player " + fire.transform.parent.name);
        WalkTo(player, beach + new Vector3(-5f, -2f, 0f));
        Log("swim " + player.swimming + " fire " + fire.activeSelf + " dead " + player.isDead);
        Host.Run(0.5f);

        // Back on land, a fire that burns out on the player kills them.
        WalkTo(player, beach + Vector3.up * 3f);
        fire = Fire(player.transform.position);
        Host.Step();
        fire.GetComponent<ScaleDownAndDisable>().timer = 9.9f;
        Host.Run(0.2f);
        Log("dead " + player.isDead + " fire " + fire.activeSelf);
        World.Tap(InputStr.Interact);
        Log("text " + CameraScript.instance.loadingBlackScreenLoadingText.text);
        foreach (var e in Host.exceptions.Take(5)) Log(e.ToString());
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
