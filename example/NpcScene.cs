// The start: the story's market, Busy Island, with the people who talk, sell and teach (NPC): a
// villager, an oar seller, a boat seller with its boat lying in the cage at the shore, the bartender
// (LoveInterest) and a lost soul that teaches a spell once freed (SoulNPC). Each person is a Person
// with an Interact trigger and an NPC; the game's own lines for them are not in the code, so these
// say short stand-in lines.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Busy Island lies west of Home, beyond the wave ring, on the way out to sea.</summary>
    static readonly Vector3 BusyPos = new Vector3(-400f, 100f, 0f);

    /// <summary>Where a market island's boat cage lies: at its south shore.</summary>
    static readonly Vector3 BoatCagePos = new Vector3(0f, -16.5f, 0f);

    static void MarketIsland(World w)
    {
        IslandContainer busy = Island(w.islands, "Busy", global::Island.Busy, 4, BusyPos, 14f);
        Transform t = busy.transform;

        Townsperson(t, "Villager", -4f, 4f, Clr.green,
            new[] { "Welcome to Busy Island.", "Everyone comes here to trade.", "Safe travels." },
            new[] { "Meşgul Ada'ya hoş geldin.", "Herkes buraya ticaret için gelir.", "İyi yolculuklar." });

        NPC oars = Townsperson(t, "OarSeller", 4f, 4f, Clr.yellow,
            new[] { "Lost an oar at sea?", "I have good ones." },
            new[] { "Denizde kürek mi kaybettin?", "Bende iyileri var." });
        oars.isSeller = true;
        oars.boatItemToSell.Add(BoatItem.oar);
        oars.costOfItem = 5;

        // The boat for sale lies in its cage, bow to the south, touching the island as the home boat
        // does (so it stays stopped); it is one of the boats (a direct child of the boats root) and its
        // seller is Game.NPCBoatSellers[id], which GameState saves.
        BoatScript forSale = Boat(w.boats, "BoatForSale", 1, BusyPos + BoatCagePos, false);
        NPC boats = BoatSeller(busy,
            new[] { "A fine boat, bigger than yours." },
            new[] { "Güzel bir sal, seninkinden büyük." });
        boats.boatToSell = forSale.transform;
        boats.costOfItem = 30;
        w.game.NPCBoatSellers = new[] { boats };

        Bartender(t, -5f, -3f);
        LostSoul(t, 6f, -4f, Magic.callBoat);
    }

    /// <summary>A market island's boat seller (id 0) and the cage at the south shore that its boat lies in.</summary>
    static NPC BoatSeller(IslandContainer island, string[] linesEN, string[] linesTR)
    {
        GameObject cage = Make.Obj("BoatCage", island.transform, BoatCagePos.x, BoatCagePos.y, BoatCagePos.z);
        NPC seller = Townsperson(island.transform, "BoatSeller", 0f, -10f, Clr.blue, linesEN, linesTR);
        seller.isSeller = true;
        seller.id = 0;
        island.boatSeller = seller;
        island.boatCage = cage.transform;
        return seller;
    }

    /// <summary>A person on the island who talks when a player at it presses interact.</summary>
    static NPC Townsperson(Transform island, string name, float x, float y, Clr color, string[] linesEN, string[] linesTR)
    {
        GameObject go = Make.Obj(name, island, x, y, -2f);
        Person person = PersonParts(go);
        person.mainColor = color;
        person.eyeColor = Clr.nightBlueDark;
        return Talker(go, 1.2f, linesEN, linesTR);
    }

    /// <summary>
    /// Makes go a character who talks when a player at it presses interact: a trigger of that radius,
    /// an Interact and an NPC with its lines.
    /// </summary>
    static NPC Talker(GameObject go, float radius, string[] linesEN, string[] linesTR)
    {
        Make.Circle(go, radius, true);
        Make.Add<Interact>(go);
        NPC npc = Make.Add<NPC>(go);
        npc.linesEN = linesEN;
        npc.linesTR = linesTR;
        return npc;
    }

    /// <summary>
    /// The bartender: she sells drinks (thirst) and builds her own lines from LOVE; her music
    /// plays while she talks, and one more bottle shows on the bar for each drink.
    /// </summary>
    static LoveInterest Bartender(Transform island, float x, float y)
    {
        NPC npc = Townsperson(island, "Bartender", x, y, Clr.red, new string[0], new string[0]);
        Person person = npc.GetComponent<Person>();
        person.gender = Gender.female;
        npc.isSeller = true;
        npc.resourceToSell.Add(ResourceType.thirst);
        npc.costOfItem = 2;
        WelnoriaAudioSource music = Loop(npc.gameObject, AudioType.Music, "barMusic", 60f, false, 0.6f);
        LoveInterest love = Make.Add<LoveInterest>(npc.gameObject);
        love.id = 0;
        love.music = music;
        love.drinkObjectsToEnable = new GameObject[5];
        for (int i = 0; i < 5; i++)
            love.drinkObjectsToEnable[i] = Sprite("Drink" + i, "drinkBottle", island, x + 1f + 0.3f * i, y + 1f, -1.5f);
        return love;
    }

    /// <summary>
    /// A lost soul in its circle: hidden until five soul points are brought into the circle, then
    /// it speaks, teaches its spell and fades away.
    /// </summary>
    static SoulNPC LostSoul(Transform island, float x, float y, Magic magic)
    {
        SoulNPC soul = SoulNPCObject("BusySoul", island);
        soul.transform.localPosition = new Vector3(x, y, -1.5f);
        soul.npc.magicToTeach = magic;
        soul.npc.gameObject.SetActive(false);
        return soul;
    }
}
