using UnityEngine;

/// <summary>
/// Starts and ends the dream set pieces of the story scene. A dream enables its set piece and, if
/// it has a start point, carries the players (and the camera) there; ending it disables the set
/// piece and puts them back where they were beside the boat, which does not sail during a dream.
/// </summary>
public class DreamsControl : MonoBehaviour {

    /// <summary>
    /// Read by the boat, the magic menu, weather, sea events and the story checks, which all pause
    /// while a dream runs.
    /// </summary>
    public static bool isDreamActive;
    static DreamsControl instance;
    static int currentDream;

    /// <summary>
    /// One set piece per dream number, each inactive in the scene.
    /// </summary>
    public GameObject[] dreams;
    /// <summary>
    /// Where the players wake in each dream. An empty entry leaves them where they are, as for a
    /// dream that happens on the spot (Dream3Controller).
    /// </summary>
    public Transform[] dreamStartPoints;

    Vector3[] offsetsFromBoat;
    bool playersMoved;

    void Awake() {
        instance = this;
        // The flag is static, so a dream cut short by a scene change must not outlive its scene.
        isDreamActive = false;
    }

    void OnDestroy() {
        if (instance == this) {
            isDreamActive = false;
        }
    }

    /// <summary>
    /// Called once per dream by the story. A dream already running is not interrupted.
    /// </summary>
    public static void BeginDream(int i) {
        if (isDreamActive) {
            return;
        }
        isDreamActive = true;
        currentDream = i;
        CameraScript.flashColor(Color.white);
        instance.dreams[i].SetActive(true);
        instance.movePlayersInto(i);
    }

    /// <summary>
    /// Called by TriggerEndDream on every physics step a player stands in it, so it does nothing
    /// when no dream runs.
    /// </summary>
    public static void EndDream() {
        if (!isDreamActive) {
            return;
        }
        instance.dreams[currentDream].SetActive(false);
        instance.movePlayersBack();
        // A traffic dream's sound is only handled by DreamTrafficMusic while a dream runs.
        if (DreamTrafficMusic.welnoriaAudioSource != null) {
            DreamTrafficMusic.welnoriaAudioSource.Stop();
        }
        CameraScript.flashColor(Color.white);
        isDreamActive = false;
    }

    /// <summary>
    /// Developer key: ends any running dream and shows dream i again, whatever the story flags say.
    /// </summary>
    public static void DebugDream(int i) {
        EndDream();
        BeginDream(i);
    }

    void movePlayersInto(int i) {
        playersMoved = dreamStartPoints[i] != null;
        if (!playersMoved) {
            return;
        }
        PlayerScript[] players = Game.instance.players;
        Vector3 boatPosition = BoatScript.instance.transform.position;
        offsetsFromBoat = new Vector3[players.Length];
        Vector3 from = players[0].transform.position;
        for (int p = 0; p < players.Length; p++) {
            if (players[p] != null) {
                offsetsFromBoat[p] = players[p].transform.position - boatPosition;
                // Each player keeps their depth and their place relative to player 0.
                Vector3 to = dreamStartPoints[i].position + (players[p].transform.position - from);
                to.z = players[p].transform.position.z;
                players[p].transform.position = to;
            }
        }
        moveCamera(players[0].transform.position - from);
    }

    void movePlayersBack() {
        if (!playersMoved) {
            return;
        }
        playersMoved = false;
        PlayerScript[] players = Game.instance.players;
        Vector3 boatPosition = BoatScript.instance.transform.position;
        Vector3 from = players[0].transform.position;
        for (int p = 0; p < players.Length; p++) {
            if (players[p] != null) {
                Vector3 to = boatPosition + offsetsFromBoat[p];
                to.z = players[p].transform.position.z;
                players[p].transform.position = to;
            }
        }
        moveCamera(players[0].transform.position - from);
    }

    /// <summary>
    /// The camera jumps with the players, so it does not glide across the world.
    /// </summary>
    static void moveCamera(Vector3 dif) {
        dif.z = 0f;
        Camera.main.transform.position += dif;
    }
}
