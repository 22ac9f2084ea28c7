/*
 * A pickup that, once interacted with, reveals its islands on the map, plays the pickup sound and
 * deactivates itself. Until then it emits a ripple in rippleColor every 2.5 seconds of forward
 * time.
 */
using UnityEngine;

public class MapPiece : MonoBehaviour {
		
    Interact interact;

    public IslandContainer[] islands;

    //rippling
    float rippleTimeCounter;
    public Clr rippleColor;

    void Start() {
        interact = GetComponent<Interact>();
    }

    void Update() {
        if (interact.ed) {
            use(islands);
            WelnoriaAudioSource.PlayInstance(AudioResources.instance.pickUpBoatObject, AudioType.Effect, null, 1f, 1f, 0f);
            gameObject.SetActive(false);
        } else {
            rippleTimeCounter += Game.timeSpeed > 0f ? Game.dtPure : 0f;
            if (rippleTimeCounter >= 2.5f) {
                rippleTimeCounter = 0f;
                WaterRipple rip = WaterRipple.create(transform.position, 0, 1f, 10f, 30f);
                rip.GetComponent<TintScript>().selfColor = Colorr.read(rippleColor);
            }
        }
    }

    /// <summary>
    /// Static, so it needs no MapPiece instance. An empty array reveals nothing.
    /// </summary>
    public static void use(IslandContainer[] islands) {
        for (int i = 0; i < islands.Length; i++) {
            islands[i].makeVisibleOnMap();
        }
    }
}
