/*
 * Builds the sea map from parallel arrays, which it either generates and saves through GameState
 * or loads from there, and then turns into prefab instances. Generate sizes the island arrays to
 * numIslandsToGenerate+1 and places market and use-once islands in random free slots. It fills the
 * remaining slots with unpopulated islands and keeps the last slot for the final island. InitMap
 * walks the arrays in index order, so each island's id equals its array index.
 */
using UnityEngine;

public class RandomMap : MonoBehaviour
{
    public Transform firstIsland;
    public Transform seaEventParent;
    public SeaEventManager seaEventManager;

    public GameObject[] unpopulatedIslands;
    public GameObject[] useOnceIslands;
    public GameObject[] marketIslands;
    public GameObject finalIsland;
    public int numIslandsToGenerate;
    public int numIslandsRandomAdd;

    public int numEventsToGenerate;
    public int numEventsRandomAdd;

    public float minIslandDistance;
    public float maxIslandDistance;

    public GameObject[] seaEvents;

    public BoatScript[] boatsToSell;
    public enum IslandType
    {
        None,
        Unpopulated,
        UseOnce,
        Market,
        Final
    }

    /// <summary>
    /// Parallel arrays indexed by island id, each with numIslandsToGenerate+1 entries; the last
    /// entry is the final island.
    /// </summary>
    public IslandType[] islandTypesToGenerate;
    public int[] islandIndicesToGenerate;
    public Vector3[] positionsOfIslands;
    public float[] anglesOfIslands;

    public int[] seaEventIndices;
    public Vector3[] positionsOfSeaEvents;

    public void InitMap(bool load)
    {
        if (load)
            GameState.LoadRandomMap();
        else
        {
            Generate();
            GameState.SaveRandomMap();
        }

        int boatIndex = 0;
        for (int i = 0; i < numIslandsToGenerate + 1; i++)
        {
            GameObject prefabToInstantiate = null;
            if (islandTypesToGenerate[i] == IslandType.Final)
                prefabToInstantiate = finalIsland;
            else if (islandTypesToGenerate[i] == IslandType.Market)
                prefabToInstantiate = marketIslands[islandIndicesToGenerate[i]];
            else if (islandTypesToGenerate[i] == IslandType.UseOnce)
                prefabToInstantiate = useOnceIslands[islandIndicesToGenerate[i]];
            else
                prefabToInstantiate = unpopulatedIslands[islandIndicesToGenerate[i]];

            GameObject go = Instantiate(prefabToInstantiate, firstIsland.parent);
            go.transform.position = positionsOfIslands[i];
            go.transform.eulerAngles = new Vector3(0f, 0f, anglesOfIslands[i]);

            IslandContainer islandContainer = go.GetComponent<IslandContainer>();
            islandContainer.id = i;

            if (islandContainer.boatSeller != null)
            {
                var npc = islandContainer.boatSeller;
                GameState.instance.GetComponent<Game>().NPCBoatSellers[npc.id] = npc;

                // Boat prices rise in the order sellers appear in the arrays: the first asks 30,
                // the second 35, the third 40.
                npc.costOfItem = 30 + boatIndex * 5;

                // boatsToSell is used in the same order, so it needs at least one boat per seller
                // island; the boat moves onto the cage's x and y but keeps its own z.
                islandContainer.boatSeller.boatToSell = boatsToSell[boatIndex].transform;
                boatsToSell[boatIndex].transform.position = new Vector3(islandContainer.boatCage.position.x, islandContainer.boatCage.position.y, boatsToSell[boatIndex].transform.position.z);
                boatIndex++;
            }
        }

        for (int i = 0; i < numEventsToGenerate; i++)
        {
            GameObject go = Instantiate(seaEvents[seaEventIndices[i]], seaEventParent);
            go.transform.position = positionsOfSeaEvents[i];

            SeaEvent seaEvent = go.GetComponent<SeaEvent>();
            seaEvent.id = i;
        }

        // Called only after every sea event has been instantiated and given its id.
        seaEventManager.ForceAwake();
    }

    void Generate()
    {
        // Integer Random.Range excludes its upper bound, so with numIslandsRandomAdd 2 the count
        // changes by -2 to +1. The field itself changes, so InitMap's loops use the adjusted
        // count.
        numIslandsToGenerate += Random.Range(-numIslandsRandomAdd, numIslandsRandomAdd);
        numEventsToGenerate += Random.Range(-numEventsRandomAdd, numEventsRandomAdd);

        islandTypesToGenerate = new IslandType[numIslandsToGenerate+1];
        islandIndicesToGenerate = new int[numIslandsToGenerate + 1];
        positionsOfIslands = new Vector3[numIslandsToGenerate + 1];
        anglesOfIslands = new float[numIslandsToGenerate + 1];
        seaEventIndices = new int[numEventsToGenerate];
        positionsOfSeaEvents = new Vector3[numEventsToGenerate];

        int numIslandsGenerated = 0;

        for (int i = 0; i < Mathf.Min(numIslandsToGenerate, marketIslands.Length); i++)
        {
            // The range stops before numIslandsToGenerate, so the final island's slot is never
            // picked; the retry loop below keeps drawing until it hits a slot still marked None.
            int indexOfMap = Random.Range(0, numIslandsToGenerate);

            while (islandTypesToGenerate[indexOfMap] != IslandType.None)
                indexOfMap = Random.Range(0, numIslandsToGenerate);

            islandIndicesToGenerate[indexOfMap] = i;
            islandTypesToGenerate[indexOfMap] = IslandType.Market;

            numIslandsGenerated++;
        }

        for (int i = 0; i < Mathf.Min(numIslandsToGenerate - numIslandsGenerated, useOnceIslands.Length); i++)
        {
            int indexOfMap = Random.Range(0, numIslandsToGenerate);

            while (islandTypesToGenerate[indexOfMap] != IslandType.None)
                indexOfMap = Random.Range(0, numIslandsToGenerate);

            islandIndicesToGenerate[indexOfMap] = i;
            islandTypesToGenerate[indexOfMap] = IslandType.UseOnce;

            numIslandsGenerated++;
        }

        for (int i = 0; i < numIslandsToGenerate; i++)
        {
            if (islandTypesToGenerate[i] == IslandType.None)
            {
                // Unpopulated prefabs may repeat, unlike the market and use-once prefabs, whose
                // index i is handed out once.
                islandIndicesToGenerate[i] = Random.Range(0, unpopulatedIslands.Length);
                islandTypesToGenerate[i] = IslandType.Unpopulated;
                numIslandsGenerated++;
            }
        }

        islandTypesToGenerate[numIslandsToGenerate] = IslandType.Final;

        Vector3 firstPos = firstIsland.position;

        float currentIslandDistance = 0f;

        for (int i = 0; i < numIslandsToGenerate + 1; i++)
        {
            // Distances accumulate, so each island is farther from the first island than the one
            // before. With min 10 and max 20, island 0 sits 10–20 away and island 1 sits 20–40
            // away, each at its own random angle.
            currentIslandDistance += Random.Range(minIslandDistance, maxIslandDistance);
            positionsOfIslands[i] = firstPos + Geometry.createVector3(Random.value * 360f, currentIslandDistance);

            anglesOfIslands[i] = Random.value * 360f;
        }

        float eventRadius = numEventsToGenerate * (minIslandDistance + maxIslandDistance) * 0.5f;

        for (int i = 0; i < numEventsToGenerate; i++)
        {
            seaEventIndices[i] = Random.Range(0, seaEvents.Length);
            // Events are placed around the world origin, not the first island, at 1000 plus a
            // share of eventRadius. With 10 events, min 10 and max 20, eventRadius is 150, so
            // distances run from 1000 to 1150. Using 1 minus the random value raised to 1.3 tilts
            // them slightly outward.
            positionsOfSeaEvents[i] = Geometry.createVector3(Random.value * 360f, 1000f + eventRadius * (1f-Mathf.Pow(Random.value, 1.3f) ));
        }
    }
}
