// The start: what the random map generates besides bare islands: a market island, where a boat seller
// stands by the cage at the shore that RandomMap puts a boat for sale into, and the manta ray among
// the sea events.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Hooked into RandomMapScene once the map's prefab lists are set.</summary>
    static void RandomMarketAndManta(World w, RandomMap map)
    {
        // The boat waits out of the way until RandomMap moves it into the market island's cage; it
        // is one of the boats (a direct child of the boats root), as GameState saves and loads them.
        map.boatsToSell = new[] { Boat(w.boats, "BoatForSale", 1, new Vector3(0f, -5000f, 0f), 90f, false, false) };
        map.marketIslands = new[] { Host.Prefab(MarketIslandPrefab) };
        // RandomMap puts each seller into Game.NPCBoatSellers by its id.
        w.game.NPCBoatSellers = new NPC[1];
        map.seaEvents = map.seaEvents.Append(SeaEventPrefab("SeaEventMantaRay", SeaEvent.SeaEventType.mantaRay, 40f)).ToArray();
    }

    /// <summary>A market island: the boat seller (id 0) and the cage at the south shore, as on Busy Island.</summary>
    static GameObject MarketIslandPrefab()
    {
        IslandContainer market = Island(null, "MarketIsland", global::Island.randomNotDone, 0, Vector3.zero, 14f);
        GameObject cage = Make.Obj("BoatCage", market.transform, 0f, -16.5f, 0f);
        NPC seller = Townsperson(market.transform, "BoatSeller", 0f, -10f, Clr.blue,
            new[] { "This boat has crossed every sea." },
            new[] { "Bu sal bütün denizleri geçti." });
        seller.isSeller = true;
        seller.id = 0;
        market.boatSeller = seller;
        market.boatCage = cage.transform;
        return market.gameObject;
    }
}
