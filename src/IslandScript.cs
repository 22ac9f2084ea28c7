/*
 * Drives the walkable island body. At Start it randomises tree sizes, optionally prepares a pool
 * of 100 footprints, and staggers its outline rings. Each frame it lays alternating footprints
 * every 0.4 units behind tracked players, and grows, circles and fades the rings in a loop. Its
 * triggers count players on the island, record the last island visited, send a first-arrival
 * analytics event, reveal the island on the map, and slow then stop an overlapping boat, releasing
 * it on exit. The three player lists are parallel and share indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class IslandScript : MonoBehaviour {

    public float boatPushConstant;
    public List<GameObject> trees;
    const float BucketHoldingDistance = 5f;
    IslandContainer islandContainer;

    public bool playersLeaveSteps;
    public List<GameObject> playersOnIsland;
    public List<Vector3> playerPositions;
    public List<bool> playerRightStep;
    const float StepLength = 0.4f;
    public static GameObject playerStepPrefab;
    GameObject playerStepsParent;

    const int NoOfPoolObjects = 100;
    GameObject[] poolObjects;
    int poolIndex;


    public static float OutlineMaxScale = 1.15f;
    public const float OutlineMaxScaleNormally = 1.15f;
    const float OutlineMinScale = 0.95f;

    public TintScript[] outlines;
    bool outlinesExist;

    const float OutlineSpeed = 0.02f;

    const float OutlinePositionCirclingOffset = 0.015f;
    const float OutlinePositionMovingVectorOffset = 0.1f;

    const float OutlineMaxAlpha = 1f;

    void Start() {
        // The parent must hold an IslandContainer, because every player trigger handler reads it.
        islandContainer = transform.parent.GetComponent<IslandContainer>();
        for (int i = 0; i < trees.Count; i++) {
            // Each tree gets a random uniform scale between 1 and 1.5.
            trees[i].transform.localScale = UnityEngine.Random.Range(1f, 1.5f) * new Vector3(1, 1, 1);
        }

        if (playersLeaveSteps) {
            playersOnIsland = new List<GameObject>();
            playerPositions = new List<Vector3>();
            playerRightStep = new List<bool>();
            playerStepsParent = new GameObject("stepParent");
            playerStepsParent.transform.parent = transform;
            playerStepsParent.transform.localPosition = Vector3.zero;
            // Footprints come from a fixed ring of 100 objects, so beyond that count the oldest
            // are reused.
            poolObjects = new GameObject[NoOfPoolObjects];
            for (int i = 0; i < NoOfPoolObjects; i++) {
                GameObject step = Instantiate(playerStepPrefab, transform.position, Quaternion.identity);
                step.transform.parent = playerStepsParent.transform;
                step.SetActive(false);
                poolObjects[i] = step;
            }
            poolIndex = 0;
        }

        outlinesExist = outlines.Length > 0;
        if (outlinesExist) {
            for (int i = 0; i < outlines.Length; i++) {
                // Rings start evenly staggered across the scale range: with max 1.15 and min 0.95,
                // four rings get 0.95, 1.017, 1.083 and 1.15.
                outlines[i].transform.localScale = Vector3.one * (OutlineMinScale + i * (OutlineMaxScale - OutlineMinScale) / 3f);
            }
        }
    }

    void Update() {
        if (playersLeaveSteps) { 
            for(int i = 0; i < playersOnIsland.Count; i++) {
                if (playersOnIsland[i] != null) {
                    PlayerScript p = playersOnIsland[i].GetComponent<PlayerScript>();
                    // Footprints are laid only while the player counts as on an island. Otherwise
                    // the slot is nulled so OnTriggerEnter2D can reuse it. A tracked object
                    // without PlayerScript always leaves steps.
                    if (p == null || p.onIsland>0) {
                        // The loop catches up after a fast move: a jump of 1.0 places two steps
                        // 0.4 apart and leaves the marker 0.2 behind.
                        while (Geometry.lengthOfVector3(playersOnIsland[i].transform.position - playerPositions[i]) >= StepLength) {
                            playerPositions[i] = playerPositions[i] + Geometry.normalizeVector3(playersOnIsland[i].transform.position - playerPositions[i], StepLength - 0f);
                            GameObject step = getPoolObject();
                            step.transform.position = playerPositions[i];
                            step.transform.eulerAngles = playersOnIsland[i].transform.eulerAngles;
                            step.transform.SetParent(transform);
                            // Depth is fixed at local z -0.01. The following offset of 0.16 along
                            // the facing angle plus or minus 90 degrees alternates right and left
                            // feet.
                            step.transform.localPosition = new Vector3(step.transform.localPosition.x, step.transform.localPosition.y, -0.01f);
                            step.transform.position += Geometry.createVector3(playerRightStep[i] ? playersOnIsland[i].transform.eulerAngles.z + 90 : playersOnIsland[i].transform.eulerAngles.z - 90, 0.4f - 0.24f);
                            playerRightStep[i] = !playerRightStep[i];
                        }
                    } else {
                        playersOnIsland[i] = null;
                    }
                    p = null;
                }
            }
        }
        if(outlinesExist) {
            for(int i = 0; i < outlines.Length; i++) {
                // Each ring grows by 0.02 per unit of Game.dt and, on reaching the maximum, drops
                // back by the 0.2 range, so the loop is continuous.
                outlines[i].transform.localScale += Vector3.one * Game.dt * OutlineSpeed;
                if(outlines[i].transform.localScale.x >= OutlineMaxScale) {
                    outlines[i].transform.localScale -= Vector3.one * (OutlineMaxScale - OutlineMinScale);
                }

                // The angle is proportional to scale, so rings circle as they grow. Even rings
                // turn one way and odd rings the other, higher indices faster, at a radius of
                // 0.015, keeping the existing z.
                outlines[i].transform.localPosition = Geometry.createVector3(((i % 2 == 0) ? 1 : -1) * (i + 1) * 360f * outlines[i].transform.localScale.x / (OutlineMaxScale - OutlineMinScale), OutlinePositionCirclingOffset)
                    + Vector3.forward * outlines[i].transform.localPosition.z;

                // Alpha falls linearly from 0.65 at the minimum scale to 0 at the maximum, so a
                // ring has faded out by the time it wraps.
                outlines[i].selfColor = new Color(outlines[i].selfColor.r, outlines[i].selfColor.g, outlines[i].selfColor.b, 0.65f*Easing.Linear(outlines[i].transform.localScale.x - OutlineMinScale, 1f, -1f, 1f*(OutlineMaxScale - OutlineMinScale)));
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            SetPlayerSteppedOnThisIsland();
            // randomNotDone islands do not overwrite the last named island, but their id is always
            // recorded.
            if (islandContainer.islandType != Island.randomNotDone) {
                GameState.lastIslandPlayerWasOn = islandContainer.islandType;
            }
            GameState.lastIslandIdPlayerWasOn = islandContainer.id;
            PlayerScript ps = other.GetComponent<PlayerScript>();
            // onIsland is a counter, so overlapping island triggers stack; the exit handler
            // decrements it.
            ps.onIsland++;
            ps.onBoatOrLandHandler();
            // Entering the home island skips the save check, but leaving any island runs it.
            if (islandContainer.islandType != Island.Home) {
                GameState.CheckIfShouldSave(islandContainer);
            }
            IslandContainer ic = transform.parent.GetComponent<IslandContainer>();
            if (ic != null && !ic.visibleOnMap) {
                ic.makeVisibleOnMap();
            }

            if (playersLeaveSteps) {
                bool playerInList = false;
                // A player already tracked keeps its slot. Otherwise the first freed slot is
                // reused before the lists grow, starting with a right step from the current
                // position.
                for (int i = 0; i < playersOnIsland.Count; i++) {
                    if (playersOnIsland[i] == ps.gameObject) {
                        playerInList = true;
                        break;
                    }
                }
                if (!playerInList) {
                    bool added = false;
                    for (int i = 0; i < playersOnIsland.Count; i++) {
                        if (playersOnIsland[i] == null) {
                            added = true;
                            playersOnIsland[i] = ps.gameObject;
                            playerRightStep[i] = true;
                            playerPositions[i] = ps.transform.position;
                            break;
                        }
                    }
                    if (!added) {
                        playersOnIsland.Add(ps.gameObject);
                        playerRightStep.Add(true);
                        playerPositions.Add(ps.transform.position);
                    }
                }
            }
            ps = null;
        }
    }

    void OnTriggerStay2D(Collider2D other) {
        if (other.CompareTag("BoatTrigger")) {
            BoatScript bs = other.transform.parent.GetComponent<BoatScript>();
            // While the boat overlaps, its speed limit drops by 4 per physics second until it
            // reaches zero, then the boat is stopped. stoppedNoTriggerTimer is reset on every
            // overlap callback.
            bs.stoppedNoTriggerTimer = 0f;
            if (!bs.stopped) {
                if (bs.maxSpeed > 0) {
                    bs.maxSpeed -= Game.dtPhysicsPure * 4f;
                } else {
                    bs.stop();
                }
            }
        } else if (other.CompareTag("Player")) {
            other.GetComponent<PlayerScript>().onIslandPerFrameIncrement();
            SetPlayerSteppedOnThisIsland();
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.CompareTag("BoatTrigger")) {
            BoatScript bs = other.transform.parent.GetComponent<BoatScript>();
            // Leaving the island lets the boat move again.
            bs.move();
        } else if (other.CompareTag("Player")) {
            PlayerScript ps = other.GetComponent<PlayerScript>();
            ps.onIsland--;

            ps.onBoatOrLandHandler();
            GameState.CheckIfShouldSave(islandContainer);

            if (playersLeaveSteps) {
                for (int i = 0; i < playersOnIsland.Count; i++) {
                    if (playersOnIsland[i] == ps.gameObject) {
                        playersOnIsland[i] = null;
                        break;
                    }
                }
            }
        } else if (other.name.Contains("MouseFollower")) {
            // The mouse follower is matched by name rather than tag, and its counter is only
            // decremented here.
            SnapToMouse mouseFollower = other.GetComponent<SnapToMouse>();
            mouseFollower.onIsland--;

            mouseFollower.onBoatOrLandHandler();
        }

    }

    GameObject getPoolObject() {
        // Hands out pool slots round-robin; the returned object may still show an older footprint,
        // which is simply moved.
        poolObjects[poolIndex].SetActive(true);
        GameObject step = poolObjects[poolIndex];
        poolIndex++;
        if (poolIndex >= NoOfPoolObjects) {
            poolIndex = 0;
        }
        return step;
    }

    void SetPlayerSteppedOnThisIsland() {
        // The first arrival on each island is reported once to both analytics calls, with the
        // island name requested in English.
        if (!islandContainer.playerSteppedOnThisIsland) {
            islandContainer.playerSteppedOnThisIsland = true;
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("islandName", MapIsland.islandToString(Lang.EN, islandContainer.islandType, Game.fullBoatMode));
                data.Add("saveSlot", GameState.saveSlot);
                data.Add("time", Game.time);
                data.Add("fullBoatMode", Game.fullBoatMode);
                data.Add("noOfPlayers", Game.noOfPlayers);
                WelnoriaAnalytics.CustomEvent("arrivedAtANewIsland", data);
            }

            // Game Analytics
            {
                // Co-op sessions use a separate event name prefix.
                if (Game.fullBoatMode) {
                    WelnoriaAnalytics.GameAnalyticsEvent("arrivedAtANewIslandCoop:" + MapIsland.islandToString(Lang.EN, islandContainer.islandType, Game.fullBoatMode), Game.time);
                } else {
                    WelnoriaAnalytics.GameAnalyticsEvent("arrivedAtANewIsland:" + MapIsland.islandToString(Lang.EN, islandContainer.islandType, Game.fullBoatMode), Game.time);
                }
            }

        }
    }



}
