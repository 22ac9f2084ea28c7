using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The random map's own pieces: the manta-ray ride, a generated market's boat for sale, the
/// autosave that rebuilds the same map, and deaths in co-op and the saved ghost.
/// </summary>
public class RandomMapTests
{
    static IslandContainer Generated(string name) =>
        IslandsControl.instance.transform.Cast<Transform>().Select(t => t.GetComponent<IslandContainer>()).First(c => c.name.StartsWith(name));

    static float Flat(Vector3 a, Vector3 b) => new Vector2(a.x - b.x, a.y - b.y).magnitude;

    static void Move(BoatScript boat, Vector3 to)
    {
        boat.transform.position = new Vector3(to.x, to.y, boat.transform.position.z);
    }

    static void Place(PlayerScript p, Vector3 at) => p.transform.position = new Vector3(at.x, at.y, p.transform.position.z);

    /// <summary>The boat off the island's south shore, the players just ashore (a short sail and walk skipped).</summary>
    static void Ashore(IslandContainer island, params PlayerScript[] players)
    {
        Vector3 c = island.transform.position;
        float r = island.island.transform.lossyScale.x;
        Move(BoatScript.instance, c + new Vector3(0f, -r - 4f, 0f));
        for (int i = 0; i < players.Length; i++) Place(players[i], c + new Vector3(i, 2f - r, 0f));
        Host.Run(0.3f);
    }

    static string Bubble(NPC npc) =>
        World.All<NPCText>().Where(t => t.gameObject.activeSelf && t.npc == npc).Select(t => t.text.text).SingleOrDefault();

    [Fact]
    public void TheMantaRaysFreedSoulTeachesThenItCarriesTheBoatToTheClosestIsland()
    {
        PlayerScript player = World.StartRandom();
        BoatScript boat = BoatScript.instance;
        // At sea, 60 units off an island no one has stepped on (a trip under a second): the ray comes as
        // a manta-ray zone or the developer key brings it (whether the map has such a zone depends on
        // the random numbers).
        Vector3 at = Generated("UseOnceIsland").transform.position + new Vector3(0f, -60f, 0f);
        Move(boat, at);
        Host.Step();
        Place(player, at);
        Host.Run(0.3f);
        SeaEvent.randomInstance.callEvent(SeaEvent.SeaEventType.mantaRay);
        Host.Step();
        MantaRay ray = World.All<MantaRay>().Single();
        Assert.False(ray.soulNPC.npc.dontTeachMagic);   // in random mode its soul teaches
        Transform island = ray.island;

        ray.transformm.localScale = new Vector3(14.95f, 14.95f, 1f);   // near the end of its 12.5 s rise
        Host.Run(0.3f);
        Assert.Equal(MantaRay.State.Waiting, ray.state);
        Assert.Same(ray.transformm, boat.objectThatDisablesBoatControl);
        Assert.Equal(3, SoulPointsParent.countPickedUpSoulPoints());   // dropped under the player

        // Two more points, brought from the sea: five in its circle free the soul.
        for (int i = 0; i < 2; i++) ObjectPool.soulPointPool.get(player.transform.position).GetComponent<SoulPoint>().PickUp(player);
        Host.Run(1.2f);
        NPC npc = ray.soulNPC.npc;
        Assert.True(npc.gameObject.activeSelf);
        player.knownMagic.Remove(Magic.callDolphins);
        for (int i = 0; i < 5; i++) World.Tap(InputStr.Interact);
        Assert.Equal("You learned Call Dolphins!", Bubble(npc));
        World.Tap(InputStr.Interact);
        Assert.Contains(Magic.callDolphins, player.knownMagic);

        Game.timeSpeed = 4f;
        Host.Run(1.5f);                                 // the soul fades, then the ride at 100 u/s
        Assert.True(ray == null);
        Assert.True(boat.objectThatDisablesBoatControl == null);
        // Set down at the island's centre, the boat is being pushed out to its shore.
        Assert.True(Flat(boat.transform.position, island.position) < island.GetComponent<IslandContainer>().island.transform.lossyScale.x);
        Assert.True(Flat(player.transform.position, boat.transform.position) < 1f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AGeneratedMarketSellsItsBoatAndTheAutosaveKeepsTheSale()
    {
        PlayerScript player = World.StartRandom();
        IslandContainer market = Generated("MarketIsland");
        NPC seller = market.boatSeller;
        BoatScript forSale = World.Find<BoatScript>("BoatForSale");
        Assert.Same(seller, Game.instance.NPCBoatSellers[0]);
        Assert.Same(forSale.transform, seller.boatToSell);
        Assert.True(Flat(forSale.transform.position, market.boatCage.position) < 0.1f);

        ResourceManager.gold = 40;
        Place(player, seller.transform.position + new Vector3(0.8f, 0f, 0f));
        Host.Run(0.1f);
        World.Tap(InputStr.Interact);
        World.Tap(InputStr.Interact);
        Assert.Equal("Would you like to buy it for 30 gold?", Bubble(seller));
        World.Tap(InputStr.Interact);
        Assert.True(seller.soldBoat);
        Assert.Equal(10, ResourceManager.gold);
        Assert.Same(forSale, BoatScript.instance);

        // Stepping off the island onto the new boat a while later saves.
        Game.time = 100f;
        Place(player, forSale.transform.position);
        Host.Run(0.3f);
        Assert.Contains(player, forSale.playersOnBoat);
        Assert.Equal(100f, PlayerPrefs.GetFloat("saveSlot0:time"), 0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("saveSlot0:NPCBoatSeller0:soldBoat", 0));
        Assert.Equal(forSale.id, PlayerPrefs.GetInt("saveSlot0:boatInstanceID", -1));
        Assert.Empty(Host.exceptions);
    }

    static string Layout() =>
        string.Join("\n", IslandsControl.instance.transform.Cast<Transform>().Select(t => t.name + t.position + t.eulerAngles.z))
        + "\n" + string.Join("\n", SeaEvent.allEvents.Select(e => e.type + "" + e.transform.position));

    [Fact]
    public void TheAutosaveIsLoadedInANewRunOnTheSameMap()
    {
        World.Start(1);
        Program.RunScript(new StringReader("waitfor Story Mode\ndown\nenter\nwaitfor Done\nenter\nwaitfor Hunger\n"));
        PlayerScript player = Game.instance.players[0];
        Game.time = 100f;
        Ashore(Generated("UseOnceIsland"), player);
        Assert.Equal("exists", PlayerPrefs.GetString("saveSlot0:", "empty"));
        Game.time = 200f;
        Ashore(Generated("UnpopulatedIsland"), player);   // the island the run is saved on
        Assert.Equal(200f, PlayerPrefs.GetFloat("saveSlot0:time"), 0.5f);
        string layout = Layout();
        Vector3 playerAt = player.transform.position, boatAt = BoatScript.instance.transform.position;
        float hunger = player.resourceManager.hunger;

        // A new run (other random numbers: a new map would differ) loads the slot from the menu.
        string prefs = PlayerPrefs.path;
        World.Fresh();
        PlayerPrefs.ResetForTests(prefs);
        PlayerPrefs.Reload();
        UnityEngine.Random.InitState(8);
        Scenes.Register();
        Host.LoadSceneNow(1);
        Program.RunScript(new StringReader("waitfor Story Mode\ndown\n\ndown\n\nenter\nwaitfor Random Mode\nenter\nwaitfor Hunger\n"));
        player = Game.instance.players[0];
        Assert.True(Game.fullBoatMode);
        Assert.Equal(layout, Layout());
        Assert.Equal(200f, Game.time, 0.5f);
        Assert.True(Flat(player.transform.position, playerAt) < 0.3f);
        Assert.True(Flat(BoatScript.instance.transform.position, boatAt) < 0.3f);
        Assert.Equal(hunger, player.resourceManager.hunger, 0.5f);
        Assert.True(Generated("UseOnceIsland").playerSteppedOnThisIsland);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void WhenAllCoopPlayersDieTheSaveIsReloadedAndASavedGhostWakesALonePlayer()
    {
        PlayerScript a = World.StartRandom(2), b = World.Find<PlayerScript>("Player1");
        Game.time = 100f;
        Ashore(Generated("UseOnceIsland"), a, b);
        Vector3 aAt = a.transform.position, bAt = b.transform.position;
        b.resourceManager.thirst = 0f;
        a.resourceManager.thirst = 0f;
        Host.Run(0.2f);
        Assert.True(a.isDead && b.isDead);
        World.Tap(InputStr.Interact);
        Assert.Equal("You are dead.\nLoading last save file.", CameraScript.instance.loadingBlackScreenLoadingText.text);
        Host.Run(2.5f);
        PlayerScript a2 = World.Find<PlayerScript>("Player0"), b2 = World.Find<PlayerScript>("Player1");
        Assert.NotSame(a, a2);
        Assert.False(a2.isDead || b2.isDead);
        Assert.True(Flat(a2.transform.position, aAt) < 0.3f && Flat(b2.transform.position, bAt) < 0.3f);
        Assert.Equal(100f, Game.time, 1f);

        // Alone, with a ghost saved, the player faints instead and wakes on the boat a little later
        // with the ghost beside; in random mode the ghost fades at once.
        PlayerScript p = World.StartRandom();
        Game.time = 100f;
        Ashore(Generated("UseOnceIsland"), p);
        GameState.numSavedGhosts = 1;
        p.resourceManager.thirst = 0f;
        Host.Run(0.2f);
        World.Tap(InputStr.Interact);
        Assert.Equal("You fainted.\nYou have been unconscious only for a short while.\nNow you are waking up.", CameraScript.instance.loadingBlackScreenLoadingText.text);
        float dead = Game.time;
        Vector3 boatAt = BoatScript.instance.transform.position;
        Host.Run(2.5f);
        p = World.Find<PlayerScript>("Player0");
        BoatScript boat = BoatScript.instance;
        DevilNPC ghost = World.All<DevilNPC>().Single(d => d.name.StartsWith("GhostSaver"));
        Assert.Same(boat.transform, ghost.transform.parent);
        Assert.Equal(0, GameState.numSavedGhosts);
        Assert.InRange(Game.time - dead, 0.01f * Game.dayLength, 0.04f * Game.dayLength + 3f);
        Assert.InRange(Flat(boat.transform.position, boatAt), 10f, 50f);
        Assert.True(Flat(p.transform.position, boat.transform.position) < 1f && !p.isDead);
        Host.Run(2.5f);
        Assert.True(ghost == null);
        Assert.Equal(0, NPC.noOfCurrentlyTalkingNPCs());
        Assert.Empty(Host.exceptions);
    }
}
