/*
 * Pushes a parent boat while a player interacts with this object and stands on that boat, adding
 * speed scaled by frame time, animating, and keeping two rowing sounds playing. Start must run
 * first to fetch the components.
 */
using UnityEngine;

public class Engine : MonoBehaviour {
    private BoatScript boat;
    public Interact interact;
    private WelnoriaAnimation anim;

    private WelnoriaAudioSource sound;
    private WelnoriaAudioSource sound2;

    public float speed = 1;

    // Use this for initialization
    void Start () {
        interact = GetComponent<Interact> ();
        // Without a BoatScript parent, boat stays null and Update only disables the animation.
        if (transform.parent != null && transform.parent.GetComponent<BoatScript> () != null) {
            boat = transform.parent.GetComponent<BoatScript> ();
        }
        anim = GetComponent<WelnoriaAnimation> ();
    }

    // Update is called once per frame
    void Update () {
        if (boat != null && interact.ing && boat.playersOnBoat.Contains (interact.player)) {
            boat.addSpeed (speed * Game.dt);
            anim.enabled = true;

            // A new sound starts only after the previous one is gone or inactive, so instances
            // never stack.
            if (sound == null || !sound.gameObject.activeSelf) {
                sound = WelnoriaAudioSource.PlayInstance (AudioResources.instance.rowIn, AudioType.Effect, transform, Random.Range (0.15f, 0.3f), Random.Range (1.3f, 2f), 0f);
            }
            if (sound2 == null || !sound2.gameObject.activeSelf) {
                sound2 = WelnoriaAudioSource.PlayInstance (AudioResources.instance.rowIn, AudioType.Effect, transform, Random.Range (0.15f, 0.3f), Random.Range (1.3f, 2f), 0f);
            }
        } else {
            anim.enabled = false;
        }
    }
}
