// The start: the random map's market island, where a boat seller stands by the cage at the shore that
// RandomMap puts a boat for sale into.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Hooked into RandomMapScene once the map's prefab lists are set.</summary>
    static void RandomMarket(World w, RandomMap map)
    {
        // The boat waits out of the way until RandomMap moves it into the market island's cage; it
        // is one of the boats (a direct child of the boats root), as GameState saves and loads them.
        map.boatsToSell = new[] { Boat(w.boats, "BoatForSale", 1, new Vector3(0f, -5000f, 0f), false) };
        map.marketIslands = new[] { Host.Prefab(MarketIslandPrefab) };
        // RandomMap puts each seller into Game.NPCBoatSellers by its id.
        w.game.NPCBoatSellers = new NPC[1];
    }

    /// <summary>A market island: the boat seller and its cage, as on Busy Island.</summary>
    static GameObject MarketIslandPrefab()
    {
        IslandContainer market = Island(null, "MarketIsland", global::Island.randomNotDone, 0, Vector3.zero, 14f);
        BoatSeller(market,
            new[] { "This boat has crossed every sea." },
            new[] { "Bu sal bütün denizleri geçti." });
        return market.gameObject;
    }
}
