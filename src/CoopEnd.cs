using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The end of random mode (GameState.coopEnd). The random map always ends with one final island;
/// the first time a player steps onto it in this session, the run is won: the achievement for one
/// player or for several is given, the screen fades to black over a closing text, and the menu
/// scene is loaded.
/// </summary>
public class CoopEnd : MonoBehaviour {

    /// <summary>
    /// Full-screen black overlay, transparent until the end.
    /// </summary>
    public Image image;
    public Text text;

    IslandContainer finalIsland;
    bool armed;
    bool ending;
    float timer;

    const float FadePeriod = 5f;
    const float EndPeriod = 8f;

    void Start() {
        // Story mode has its own ending (DevilFinal, FinalIslandManager).
        if (!Game.fullBoatMode) {
            enabled = false;
            return;
        }
        // RandomMap has built the islands in GameState.Awake, so the final one exists by now.
        finalIsland = IslandContainer.Get(Island.Final);
    }

    void Update() {
        if (!ending) {
            // Only stepping on the island in this session counts: a save made on the final island
            // loads with the island already stepped on, and does not end again at once.
            if (!finalIsland.playerSteppedOnThisIsland) {
                armed = true;
            } else if (armed) {
                End();
            }
            return;
        }
        timer += Game.dtPure;
        float alpha = Mathf.Min(1f, timer / FadePeriod);
        image.color = new Color(0f, 0f, 0f, alpha);
        text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        if (timer >= EndPeriod) {
            SceneManager.LoadScene(1);
        }
    }

    void End() {
        ending = true;
        CameraScript.flashColor(Color.white);
        Achievement.Get(Game.noOfPlayers > 1 ? Achievement.beatCoopMulti : Achievement.beatCoopSingle).Achieve(false);
        if (Game.lang == Lang.TR) {
            text.text = "Son adaya ulaştınız.";
        } else {
            text.text = "You reached the final island.";
        }
    }
}
