/*
 * Checks the market's people through one shared pattern. Each test gets a fresh instance, and the
 * constructor starts the world, marks the prologue played, the circular wave gone and home left,
 * then keeps Player0. GoTo moves the player beside a named NPC. Say presses Interact a given
 * number of times and reads that NPC's visible speech bubble, returning null once no bubble shows.
 * Each test then asserts the spoken lines, the gold, boat and love counters, achievements and
 * saved prefs, and that Host.exceptions stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The people of the story's market, Busy Island (example/NpcScene.cs), talked to with the interact
/// button, and what they teach.
/// </summary>
public class NpcTests
{
    readonly PlayerScript player;

    // The story after the prologue, out from home (gold counts from here on).
    public NpcTests()
    {
        World.Start(2);
        Host.Step();
        GameState.playedDemoBit = true;
        GameState.circularWaveGone = true;
        GameState.leftHome = true;
        player = World.Find<PlayerScript>("Player0");
    }

    NPC GoTo(string name)
    {
        Vector3 at = GameObject.Find(name).transform.position;
        // Places the player 0.8 units right of the NPC at the same height and z -1. Three frames
        // then run before any tap, and the NPC component is looked up under the same object name.
        player.transform.position = new Vector3(at.x + 0.8f, at.y, -1f);
        for (int i = 0; i < 3; i++) Host.Step();
        return World.Find<NPC>(name);
    }

    static string Say(NPC npc, int taps = 1)
    {
        for (int i = 0; i < taps; i++) World.Tap(InputStr.Interact);
        // Scans every hosted object for an NPCText tied to this NPC whose object is active. A null
        // result is how the tests tell that the talk has ended.
        NPCText bubble = Host.Objects.Select(g => g.GetComponent<NPCText>()).FirstOrDefault(t => t != null && t.npc == npc && t.gameObject.activeSelf);
        return bubble == null ? null : bubble.text.text;
    }

    [Fact]
    public void AVillagerSaysItsLinesOneByOneWhileThePlayerIsHeldThenTheTalkEnds()
    {
        NPC villager = GoTo("Villager");
        Assert.Equal("Welcome to Busy Island.", Say(villager));
        Assert.Equal(1, NPC.noOfCurrentlyTalkingNPCs());
        // While the villager talks, the interact object captures the player, so a half-second of
        // full right input must leave the position unchanged.
        Assert.True(player.interactObject.capturePlayer);
        Vector3 held = player.transform.position;
        World.Axis(InputStr.Horizontal, 1f, 0.5f);
        Assert.Equal(held, player.transform.position);
        Assert.Equal("Everyone comes here to trade.", Say(villager));
        Assert.Equal("Safe travels.", Say(villager));
        // The fourth tap closes the talk: no bubble shows, the state returns to Idle, no NPC
        // counts as talking and the capture is released.
        Assert.Null(Say(villager));
        Assert.Equal(NPC.TalkState.Idle, villager.talkState);
        Assert.Equal(0, NPC.noOfCurrentlyTalkingNPCs());
        Assert.False(player.interactObject.capturePlayer);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AnOarIsSoldForGoldOnlyWithGoldAndRoomOnTheBoat()
    {
        NPC seller = GoTo("OarSeller");
        BoatScript.noOfOars = 1; // one lost at sea
        // Three taps reach the offer. The next tap accepts it, raising the oars from 1 to 2 and
        // leaving gold at 5 after the 5-gold price.
        Assert.Equal("Would you like to buy it for 5 gold?", Say(seller, 3));
        Assert.Null(Say(seller));
        Assert.Equal(2, BoatScript.noOfOars);
        Assert.Equal(5, ResourceManager.gold);

        // With two oars aboard, the same four-tap path ends in the no-room line and the oar count
        // stays at 2.
        Assert.Equal("There is no room for it on your boat.", Say(seller, 4));
        Assert.Null(Say(seller));
        Assert.Equal(2, BoatScript.noOfOars);

        BoatScript.noOfOars = 1;
        ResourceManager.gold = 4;
        Assert.Equal("You don't have enough gold.", Say(seller, 4));
        Assert.Null(Say(seller));
        Assert.Equal(1, BoatScript.noOfOars);
        Assert.Equal(4, ResourceManager.gold);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABoatSellerSellsItsBoatOnceAndTheSaleIsSaved()
    {
        NPC seller = GoTo("BoatSeller");
        // 40 gold less the 30-gold price leaves the 10 asserted below. The bought boat also
        // becomes BoatScript.instance.
        ResourceManager.gold = 40;
        Assert.Equal("Would you like to buy it for 30 gold?", Say(seller, 2));
        Assert.Null(Say(seller));
        Assert.True(seller.soldBoat);
        Assert.Equal(10, ResourceManager.gold);
        Assert.Same(World.Find<BoatScript>("BoatForSale"), BoatScript.instance);
        GameState.SaveNPCBoatSellers();
        // The saved flag lives under the save slot prefix plus the seller's key, and reads 1 only
        // after SaveNPCBoatSellers has run.
        Assert.Equal(1, PlayerPrefs.GetInt(GameState.saveSlot + "NPCBoatSeller0:soldBoat", 0));

        Assert.Equal("A fine boat, bigger than yours.", Say(seller));
        Assert.Null(Say(seller));
        Assert.Equal(10, ResourceManager.gold);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheBartenderServesADrinkOnYesAndLoveGrowsThenSaysGoodbyeOnNo()
    {
        NPC bartender = GoTo("Bartender");
        Assert.Equal("Hey there, welcome.", Say(bartender));
        Assert.Equal("Can I get you something?", Say(bartender, 5));
        Assert.Equal("Enjoy!", Say(bartender));
        Assert.Equal(1, LoveInterest.LOVE);
        Assert.Equal(8, ResourceManager.gold);
        GameObject[] drinks = bartender.GetComponent<LoveInterest>().drinkObjectsToEnable;
        Assert.True(drinks[0].activeSelf);
        Assert.False(drinks[1].activeSelf);

        while (bartender.talkState == NPC.TalkState.Talking) Say(bartender);
        Assert.Equal("Would you like a drink?", Say(bartender, 0));
        World.Axis(InputStr.Horizontal, 1f); // No
        Assert.Equal("Bye!", Say(bartender));
        Assert.Null(Say(bartender));
        Assert.Equal(1, LoveInterest.LOVE);
        Assert.Equal(8, ResourceManager.gold);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheSpellThatCompletesEveryonesMagicGivesMasterMagician()
    {
        // Teaches every Magic value except none and callBoat, so Call Boat from the soul is the
        // one spell that completes the set and flips masterMagician from false to true.
        foreach (Magic m in System.Enum.GetValues(typeof(Magic)))
            if (m != Magic.none && m != Magic.callBoat) player.knownMagic.Add(m);
        SoulNPC soul = World.Find<SoulNPC>("BusySoul");
        soul.forceBorn();
        Host.Run(1.2f);
        NPC npc = GoTo("BusySoulPerson");
        Assert.False(Achievement.Get(Achievement.masterMagician).isAchieved);
        Assert.Equal("You learned Call Boat!", Say(npc, 5));
        Assert.True(Achievement.Get(Achievement.masterMagician).isAchieved);
        Say(npc);
        Host.Run(2.6f);
        // After the last tap and 2.6 s of play, the magic tutorial object is expected to be
        // hidden.
        Assert.False(GameState.instance.tutorialMagic.activeSelf);
        Assert.Empty(Host.exceptions);
    }
}
