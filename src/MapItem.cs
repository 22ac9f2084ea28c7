/*
 * Lets one player at a time open and close the shared map through this item's Interact component.
 * Opening requires Map.instance.player to be empty; it then claims the map, activates
 * CameraScript.instance.map and captures the player. Closing happens on a new interact press, on
 * losing the player, or on a mouse click without a drag. A 0.3-second wait after each toggle stops
 * one press from both opening and closing the map. Until the map is first used in story mode, an
 * item on the main boat ripples orange once a second.
 */
using UnityEngine;

public class MapItem : MonoBehaviour {

    public bool used;

    Interact interact;
    /// <summary>
    /// Cooldown in seconds, counted down with Game.dtPure.
    /// </summary>
    float wait;

    PlayerScript player;

    float rippleTime;

    void Start() {
        interact = GetComponent<Interact>();
    }

    void Update() {
        if (wait > 0f) {
            wait -= Game.dtPure;
        }

        if (used) {
            // The map closes if its player is gone or presses interact again; mouse and Everything
            // players can also close it by a click without dragging.
            bool leaveMap = interact.player == null || interact.player.justPressedInteractWithoutMouse();
            if (!leaveMap) {
                if (interact.player.controller == PlayerScript.Controller.Everything 
                    || interact.player.controller == PlayerScript.Controller.Mouse) {
                    // A mouse release whose slide is shorter than 1 counts as a click; longer
                    // releases are map drags and keep the map open.
                    if (Game.mouseUp && Geometry.lengthOfVector2(Map.mouseSlide) < 1f) {
                        leaveMap = true;
                    }
                }
            }

            if (leaveMap && wait <= 0f) {
                // Clearing the owner lets another player or item open the map.
                Map.instance.player = null;
                CameraScript.instance.map.SetActive(false);
                interact.capturePlayer = false;
                used = false;
                wait = 0.3f;
            }
        }
        //not used
        else {
            //ripple on boat if the first time on the boat
            if (!GameState.usedMapForTheFirstTime && !Game.fullBoatMode) {
                // Ripples only while this item is parented to the main boat; the object must have
                // a parent.
                if (GetComponent<Transform>().parent.GetComponent<BoatScript>() == BoatScript.instance) {
                    if (Game.timeSpeed != 0f) {
                        // The timer advances only while time runs forward.
                        rippleTime += Game.timeSpeed > 0f ? Game.dtPure : 0f;
                        if (rippleTime > 1f) {
                            rippleTime = 0f;
                            WaterRipple rip = WaterRipple.create(transform.position, 1, 1f, 20f, 20f);
                            rip.GetComponent<TintScript>().selfColor = Game.color01Orange;
                            rip.transform.parent = transform;
                        }
                    }
                }
            }

            if (interact.ed && wait <= 0f && Map.instance.player == null) {
                Map.instance.player = interact.player;
                CameraScript.instance.map.SetActive(true);
                interact.capturePlayer = true;
                used = true;
                wait = 0.3f;

                // Setting this stops the boat ripple hint from then on.
                GameState.usedMapForTheFirstTime = true;
            }
        }
    }
}
