/*
 * Collects the SeaEvent of each direct child into the shared SeaEvent.allEvents on Awake, creating
 * the list if needed and skipping entries already present. ForceAwake reruns the same
 * registration.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeaEventManager : MonoBehaviour {

    void Awake() {

        if (SeaEvent.allEvents == null) {
            SeaEvent.allEvents = new List<SeaEvent>();
        }

        //load sea events
        foreach (Transform t in transform) {
            if (!SeaEvent.allEvents.Contains(t.GetComponent<SeaEvent>())) {
                SeaEvent.allEvents.Add(t.GetComponent<SeaEvent>());
            }
        }
    }

    public void ForceAwake() {
        Awake();
    }
}
