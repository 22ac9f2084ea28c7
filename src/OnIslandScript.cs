/*
 * Carries players along with this moving object. Players who enter its trigger while swimming, or
 * any player when dontCheckSwimming is set, are tracked in three parallel lists: the player, their
 * last world position, and their last position in this object's local space. On each FixedUpdate,
 * tracked players whose onBoat is 0 are shifted by how far their stored local point has moved in
 * world space, and then both positions are re-recorded. Entering and leaving also adjust the
 * player's onIsland counter and call onBoatOrLandHandler.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnIslandScript : MonoBehaviour {
    public List<PlayerScript> playersOnBoat;
    private List<Vector3> playersLastPosition;
    private List<Vector3> playersLastLocalPosition;

    /// <summary>
    /// Counts additions minus removals; FixedUpdate skips all work while it is zero.
    /// </summary>
    private int playerCount;

    public bool dontCheckSwimming;

    private void Start() {
        playersOnBoat = new List<PlayerScript>();
        playersLastPosition = new List<Vector3>();
        playersLastLocalPosition = new List<Vector3>();

        playerCount = 0;
    }

    private void FixedUpdate() {
        if (playerCount > 0) {
            for (int i = 0; i < playersOnBoat.Count; i++) {
                if (playersOnBoat[i] != null && playersOnBoat[i].GetComponent<PlayerScript>().onBoat == 0) {
                    // For example, if this object moved 0.3 right since the last step, the stored
                    // local point now lies 0.3 right of the stored world point, and the player
                    // body is moved by that same 0.3.
                    Vector3 diff = transform.TransformPoint(playersLastLocalPosition[i]) - playersLastPosition[i];
                    playersOnBoat[i].body.position += new Vector2(diff.x, diff.y);
                }
            }
            updatePlayerPositions();
        }
    }

    #region Collisions
    void OnTriggerEnter2D(Collider2D other) {
        if (!enabled) {
            return;
        }
        if (other.CompareTag("Player")) {
            PlayerScript player = other.GetComponent<PlayerScript>();
            if (dontCheckSwimming || player.swimming) {
                // The Contains check keeps a player from being counted twice, since
                // OnTriggerStay2D re-runs this every frame when dontCheckSwimming is set; a player
                // on a ladder is not picked up.
                if (!playersOnBoat.Contains(player) && player.climbingLadder == null) {
                    player.onIsland++;
                    player.onBoatOrLandHandler();
                    addPlayer(player);
                }
            }
            player = null;
        }
    }

    void OnTriggerStay2D(Collider2D other) {
        if (!enabled) {
            return;
        }
        if (other.CompareTag("Player")) {
            // Every player inside the trigger gets the per-frame call, whether tracked or not.
            other.GetComponent<PlayerScript>().onIslandPerFrameIncrement();
        }
        if (dontCheckSwimming)
            OnTriggerEnter2D(other);
    }

    void OnTriggerExit2D(Collider2D other) {
        if (!enabled) {
            return;
        }
        if (other.name.Contains("Player")) {
            PlayerScript player = other.GetComponent<PlayerScript>();
            // Only tracked players are removed, which keeps onIsland matched with the increment
            // made on entry.
            if (playersOnBoat.Contains(player)) {
                removePlayer(player);
                player.onIsland--;
                player.onBoatOrLandHandler();
            }
            player = null;
        }
    }
    #endregion

    #region Players
    private void addPlayer(PlayerScript player) {
        playersOnBoat.Add(player);
        // All three lists must be appended to, and removed from, at the same index to stay
        // parallel.
        playersLastLocalPosition.Add(transform.InverseTransformPoint(player.body.position));
        playersLastPosition.Add(player.body.position);
        playerCount++;
    }

    private void updatePlayerPositions() {
        bool playerFound = false;
        for (int i = 0; i < playersOnBoat.Count; i++) {
            if(playersOnBoat[i] != null) {
                playerFound = true;
                playersLastLocalPosition[i] = transform.InverseTransformPoint(playersOnBoat[i].body.position);
                playersLastPosition[i] = playersOnBoat[i].body.position;
            }
        }
        // When every entry is null, the three lists are replaced with empty ones, while
        // playerCount keeps its value.
        if (!playerFound) {
            playersOnBoat = new List<PlayerScript>();
            playersLastPosition = new List<Vector3>();
            playersLastLocalPosition = new List<Vector3>();
        }
    }

    private void removePlayer(PlayerScript player) {
        // IndexOf must find the player; the only caller checks Contains first.
        int index = playersOnBoat.IndexOf(player);
        playersOnBoat.RemoveAt(index);
        playersLastLocalPosition.RemoveAt(index);
        playersLastPosition.RemoveAt(index);

        playerCount--;

        updatePlayerPositions();
    }
    #endregion
}
