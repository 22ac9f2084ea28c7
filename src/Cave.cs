using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger area of a cave. Every physics step a player stands in it, it marks that player as in
/// this cave; PlayerScript debounces the count like islands and then applies color to the
/// player's body, and keeps players up to date.
/// </summary>
public class Cave : MonoBehaviour {

    public Color color = Color.white;
    public bool tintsNotAffectedByWeather;
    /// <summary>
    /// The players inside, kept by PlayerScript.inCaveHandler.
    /// </summary>
    public List<PlayerScript> players = new List<PlayerScript>();

    void OnTriggerStay2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            PlayerScript player = other.GetComponent<PlayerScript>();
            // The last cave stays recorded after the player leaves, so leaving untints against it.
            player.caveTriggerStay = this;
            player.inCavePerFrame++;
        }
    }
}
