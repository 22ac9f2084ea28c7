/*
 * Root of one island. At Start it finds its IslandScript child and registers the island on the map
 * once. Each frame it activates or deactivates that child as the boat, any player or the main
 * camera comes within or leaves 250 units. It also gathers fruit and gold registered by
 * descendants, counts those still present, holds the dream soul state, and plays or stops its
 * audio sources on enable and disable after initialisation. The static Get finds a container by
 * island type, falling back to IslandsControl.
 */
using UnityEngine;
using System.Collections.Generic;

public class IslandContainer : MonoBehaviour {

    public Island islandType;
    public IslandScript island;
    public bool identified;
    bool isBoatClose;
    float boatDistance;
    public bool visibleOnMap = true;
    public bool foreverInvisibleOnMap;
    static float MaxDistance = 250;
    bool mapIslandCreated;
    public List<Fruit> fruits;
    public List<Gold> golds;
    public SoulNPCState soulNPCState;
    public bool playerSteppedOnThisIsland;
    public int id;
    static public List<IslandContainer> islandContainers;
    public bool isDreamIsland;
    public WelnoriaAudioSource[] audios;
    bool firstTime = true;
    bool inited;

    void OnEnable() {
        // inited is set only at the end of Start, so the first OnEnable, which runs before Start,
        // leaves the audio alone.
        if (!inited) return;
        foreach (WelnoriaAudioSource a in audios) {
            a.Play();
        }
    }

    void OnDisable() {
        if (!inited) return;
        foreach (WelnoriaAudioSource a in audios) {
            a.Stop();
        }
    }

    void Awake() {
        soulNPCState = SoulNPCState.DoneNothing;
    }

    void Start() {
        // Only direct children are searched; if several have an IslandScript, the last one wins.
        foreach (Transform t in transform) {
            if (t.GetComponent<IslandScript>() != null) {
                island = t.GetComponent<IslandScript>();
            }
        }
        Identify();
        inited = true;
    }

    void Update() {
        // The first frame applies the state unconditionally, so the island body starts correctly
        // active or inactive; later frames act only on a change.
        if (firstTime) {
            firstTime = false;
            isBoatClose = checkDistanceToBoat();
            if (isBoatClose) {
                CreateIsland();
            } else {
                DestroyIsland();
            }
        } else {
            bool isClose = checkDistanceToBoat();
            if (isClose && !isBoatClose) {
                CreateIsland();
            } else if (!isClose && isBoatClose) {
                DestroyIsland();
            }
            isBoatClose = isClose;
        }
    }

    bool checkDistanceToBoat() {

        // The island counts as close if it is within 250 units of the boat, any existing player or
        // the main camera, checked in that order with early exit.
        bool iscloseToTheBoat = Geometry.lengthOfVector3(this.transform.position - BoatScript.position) < MaxDistance;
        if (iscloseToTheBoat) {
            return true;
        }
        for (int i = 0; i < Game.instance.players.Length; i++) {
            if (Game.instance.players[i] != null && Geometry.lengthOfVector3(this.transform.position - Game.instance.players[i].transform.position) < MaxDistance) {
                return true;
            }
        }
        return Geometry.lengthOfVector3(this.transform.position - Camera.main.transform.position) < MaxDistance;
    }

    void Identify() {

        if (!identified) {
            identified = true;
            if (visibleOnMap) {
                makeVisibleOnMap();
            }
        }
    }
    /// <summary>
    /// The map marker is added at most once, and forever-invisible islands are left unchanged.
    /// </summary>
    public void makeVisibleOnMap() {
        if (!foreverInvisibleOnMap) {
            if (!mapIslandCreated) {
                Map.addIsland(transform, islandType);
                mapIslandCreated = true;
            }
            visibleOnMap = true;
        }
    }

    public void makeInvisibleOnMap() {
        if (!foreverInvisibleOnMap) {
            if (mapIslandCreated) {
                Map.removeIsland(transform);
                mapIslandCreated = false;
            }
            visibleOnMap = false;
        }

    }

    void CreateIsland() {
        // In this debug mode the island body keeps whatever active state it has.
        if (Game.debugModeIslandReloadOptimization) {
            return;
        }
        island.gameObject.SetActive(true);
    }

    void DestroyIsland() {
        if (Game.debugModeIslandReloadOptimization) {
            return;
        }
        island.gameObject.SetActive(false);
    }


    static public IslandContainer Get(Island type) {


        // For randomNotDone, a random matching container is returned; for other types, the first
        // match in list order. Null entries are skipped, and with no match the lookup falls to
        // IslandsControl. islandContainers must already be filled.
        if (type == Island.randomNotDone) {
            List<IslandContainer> matches = new List<IslandContainer>();

            for (int i = 0; i < islandContainers.Count; i++) {
                if (islandContainers[i] != null) {
                    if (islandContainers[i].islandType == type) {
                        matches.Add(islandContainers[i]);
                    }
                }
            }
            if (matches.Count > 0) {
                return matches[Random.Range(0, matches.Count)];
            }

        } else {
            for (int i = 0; i < islandContainers.Count; i++) {
                if (islandContainers[i] != null) {
                    if (islandContainers[i].islandType == type) {
                        return islandContainers[i];
                    }
                }
            }
        }

        return IslandsControl.Get(type);
    }

    //fruits control

    public void addFruit(Fruit fruit) {
        if (fruits == null) {
            fruits = new List<Fruit>();
        }
        fruits.Add(fruit);
        // The fruit keeps a back-reference to this container.
        fruit.islandContainer = this;
    }

    public int fruitCount() {

        if (fruits == null) {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < fruits.Count; i++) {
            // Only fruit still lying on the island is counted: destroyed, picked-up and food
            // entries are excluded.
            if (fruits[i] != null && !fruits[i].isPickedUp && !fruits[i].isFood) {
                count++;
            }
        }
        return count;
    }

    public int goldCount() {
        if (golds == null) {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < golds.Count; i++) {
            // Destroyed gold compares equal to null in Unity, so only remaining gold is counted.
            // The list itself is never pruned.
            if (golds[i] != null) {
                count++;
            }
        }
        return count;
    }

    public NPC boatSeller;
    public Transform boatCage;

    //dreamWorld
    public enum SoulNPCState {
        DoneNothing = 0, SoulSpawned = 1, SoulSaved = 2
    }
}
