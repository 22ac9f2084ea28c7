/*
 * Calls DreamsControl.EndDream on entry and on every physics step while a Player-tagged collider
 * overlaps this trigger.
 */
using UnityEngine;

public class TriggerEndDream : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other) {
        Trigger(other);
    }

    void OnTriggerStay2D(Collider2D other) {
        Trigger(other);
    }

    void Trigger(Collider2D other) {
        if (other.CompareTag("Player")) {
            DreamsControl.EndDream();
        }
    }
}
