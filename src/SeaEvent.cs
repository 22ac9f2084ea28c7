/*
 * Turns a trigger zone into a one-shot sea encounter. When a collider tagged Player enters, it
 * spawns the configured creature or object near the boat, may start music and a looping ambient
 * sound, and logs analytics. Repeat firing is gated by a cooldown timer that counts up to Period;
 * some types are gated instead by a previously spawned object still existing. A short just-born
 * delay defers the first call, which OnTriggerStay2D retries. Only one instance holds the static
 * musicPlayer: equal or higher priority takes it over, and Update fades the holder in and every
 * other playing source out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeaEvent : MonoBehaviour {

    /// <summary>
    /// Set in Start to the first instance that starts while it is null; later instances leave it
    /// unchanged.
    /// </summary>
    public static SeaEvent randomInstance;
    /// <summary>
    /// The single instance whose music may play at full volume. It is claimed in OnTriggerEnter2D,
    /// and cleared when its music fades to zero or, with killMusicWhenPlayerLeaves, when the player
    /// exits.
    /// </summary>
    public static SeaEvent musicPlayer;

    /// <summary>
    /// Selects the branch of callEvent. nothing spawns no object and is exempt from the cooldown,
    /// but it still logs analytics and can start music and ambient.
    /// </summary>
    public enum SeaEventType 
    { 
        nothing,
        dolphins,
        killerWhale,
        mantaRay,
        dragonRed,
        dragonLandOnBoat,
        storm,
        heatWave,
        waterBox,
        deadBoat,
        bigBird,
        crows,
        fishJumpy,
        whirlpool
    };

    /// <summary>
    /// Static prefab references cloned by callEvent, shared by every instance rather than set per
    /// object.
    /// </summary>
    public static GameObject dolphin;
    public static GameObject killerWhale;
    public static GameObject mantaRay;
    public static GameObject dragonRed;
    public static GameObject dragonLandOnBoat;
    public static GameObject storm;
    public static GameObject heatWave;
    public static GameObject waterBox;
    /// <summary>
    /// Used by the waterBox type, which picks this prefab or waterBox with even odds.
    /// </summary>
    public static GameObject fruitBox;
    public static GameObject deadBoat;
    public static GameObject bigBird;
    public static GameObject crow;
    public static GameObject fishJumpy;
    public static GameObject whirlpool;

    public SeaEventType type;
    /// <summary>
    /// Cooldown measured against timer, which advances by Game.dt. A timer left at 0 in the
    /// inspector is raised to Period in Start, so the event is ready at once.
    /// </summary>
    public const float Period = 1200;
    /// <summary>
    /// Read only by dragonRed. The loop runs while i &lt; multiplier, so 1 spawns one dragon and
    /// 2.5 spawns three.
    /// </summary>
    public float multiplier = 1;
    public float timer;
    /// <summary>
    /// Set in Start for nothing, and for mantaRay outside full boat mode. Such events skip the
    /// cooldown and fire whenever dontCallAgainUntilThisObjectDisappears reads null.
    /// </summary>
    private bool dontCareAboutTimer;
    /// <summary>
    /// Set only by the mantaRay case. Unity's null comparison becomes true once the manta is
    /// destroyed, which reopens the event.
    /// </summary>
    private GameObject dontCallAgainUntilThisObjectDisappears; //alternative to timer

    //music and ambient
    private WelnoriaAudioSource audioSource;
    /// <summary>
    /// Inspector volume captured in Start; the fades ramp between 0 and this value.
    /// </summary>
    private float maxVolume;
    public bool killMusicWhenPlayerLeaves;
    public Transform followObject;
    public bool noSlowMusicFadeIn; //if yes, it always fades in instantly. 
    /// <summary>
    /// Set by callEvent for types whose music ends when the spawned creature is destroyed. Once
    /// objectToDisappearToEndMusic reads null, Update fades the music out, and another event may
    /// take over regardless of priority.
    /// </summary>
    private bool musicWillEndWhenObjectDisappears;
    private GameObject objectToDisappearToEndMusic;

    /// <summary>
    /// Starts at 1 and counts down by Game.dtPure. While it is positive, entering the trigger only
    /// stores the collider so OnTriggerStay2D can retry.
    /// </summary>
    private float justBornTimer;
    public int priority; //if higher than musicplayer, fade in and take the empire 

    public int id; //used by generator.

    /// <summary>
    /// Filled by SeaEventManager from its children; this class never reads it.
    /// </summary>
    public static List<SeaEvent> allEvents;

    /// <summary>
    /// Collider of an entry deferred by justBornTimer; OnTriggerStay2D replays it until the entry
    /// succeeds.
    /// </summary>
    private Collider2D callTriggerWithThis;

    public AudioClip ambient;
    private WelnoriaAudioSource ambientSource;
    public float ambientVolume = 1;
    /// <summary>
    /// Ambient is at full volume within 8 units and silent beyond 20; see getAmbientVolume.
    /// </summary>
    private const float ambientMaxDistance = 20;
    private const float ambientMinDistance = 8;

    private void Start() {
        if (randomInstance == null) {
            randomInstance = this;
        }
        if (followObject != null) {
            transform.position = followObject.position;
        }
        // Every 2D collider on the object is forced to a trigger, so the OnTrigger callbacks below
        // fire instead of physical collisions.
        foreach (Collider2D c in GetComponents<Collider2D>()) {
            c.isTrigger = true;
        }

        if (timer == 0) {
            timer = Period;
        }

        audioSource = GetComponent<WelnoriaAudioSource>();
        if (audioSource != null) {
            maxVolume = audioSource.volume;
        }

        justBornTimer = 1;

        // The ambient clip gets its own child source that loops and starts silent. It is played
        // only from the trigger callbacks, and Update sets its volume each frame.
        if (ambient != null) {
            GameObject a = new GameObject("ambient");
            a.transform.parent = transform;
            a.transform.localPosition = Vector3.zero;

            ambientSource = a.AddComponent<WelnoriaAudioSource>();
            ambientSource.type = AudioType.Ambient;
            ambientSource.loop = true;
            ambientSource.playOnAwake = false;
            ambientSource.clips = new[] {ambient};
            ambientSource.volume = 0;
            ambientSource.ForceAwake();
        }

        dontCareAboutTimer = (!Game.fullBoatMode && type == SeaEventType.mantaRay) || type == SeaEventType.nothing;
    }

    private void Update() {

        if (followObject != null) {
            transform.position = followObject.position;
        }

        if (justBornTimer > 0) {
            justBornTimer -= Game.dtPure;
        }

        // The timer stops growing at Period, so it overshoots by at most one frame's Game.dt.
        if (timer < Period) {
            timer += Game.dt;
        }
        // else there is no need to update the timer. Save some resources!

        //music sound
        if (audioSource != null && audioSource.isPlaying) {
            
            bool farFromTheBoat = Geometry.lengthOfVector3(transform.position - BoatScript.position) > 1000;

            // Fades out when this instance lost musicPlayer, its tied creature is gone, the boat
            // is over 1000 units away, or a dream is active. Each step removes maxVolume*0.2 per
            // unit of dtPure, so maxVolume 0.5 drops 0.1 per second and empties in 5.
            if (musicPlayer != this || 
                (musicWillEndWhenObjectDisappears && objectToDisappearToEndMusic == null) ||
                farFromTheBoat ||
                DreamsControl.isDreamActive //dream overrides everything
               ) 
            {
                audioSource.changeVolume(audioSource.volume - maxVolume * Game.dtPure * 0.2f);
                if (audioSource.volume <= 0) {
                    audioSource.Stop();

                    // musicPlayer is released only after the fade completes, so a lower-priority
                    // event can claim it afterwards.
                    if (musicPlayer == this) {
                        musicPlayer = null;
                    }
                }

            } else if (!noSlowMusicFadeIn && audioSource.volume < maxVolume) {
                audioSource.changeVolume(audioSource.volume + maxVolume * Game.dtPure * 0.2f);

            } else {
                audioSource.changeVolume(maxVolume);
            }
        }

        //ambient sound
        if (ambient != null && ambientSource.isPlaying) {

            
            float vol = getAmbientVolume(Camera.main.transform.position);
            // An exact 0 stops the ambient until a trigger callback plays it again. Otherwise the
            // global beach ambient is scaled by 1 - vol, so it is silent where this ambient is at
            // full strength.
            if (vol == 0) {
                ambientSource.Stop();
                
            } else {
                ambientSource.changeVolume(vol * ambientVolume);
                Game.ambientBeach.changeVolume(Game.ambientBeachVolume * (1 - vol));
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D other) {
        // During a dream, entering is ignored entirely: nothing fires, and no music or ambient
        // starts.
        if (DreamsControl.isDreamActive) {
            return;
        }

        if (other.CompareTag("Player")) { //may be multiple players, and last line turns volume too high
            if (timer >= Period ||
                (dontCareAboutTimer && dontCallAgainUntilThisObjectDisappears == null)) { //coop user doesnt care about timer, but cares about an object disappearing

                // While justBornTimer is positive, the collider is kept in callTriggerWithThis.
                // OnTriggerStay2D then calls back in here each physics step until the delay
                // passes.
                if (justBornTimer <= 0) {
                    // Resetting to 0 starts a fresh cooldown of Period.
                    timer = 0;
                    callEvent(type);
                    if (type != SeaEventType.nothing && Game.timeSpeed >= 1) { //turns game speed to one if not already going to fixed speed of 5. Sea events will not fire when time is faster since the player already gone through
                        Game.timeSpeed = 1;
                    }

                    //music
                    if (audioSource != null && !audioSource.isPlaying) {

                        // priority was just set by callEvent. A killer whale (3) therefore takes
                        // over from dolphins (1) but not from a playing manta ray (4), unless the
                        // manta holder's music already stopped.
                        if (musicPlayer == null
                            || priority >= musicPlayer.priority
                            || !musicPlayer.audioSource.isPlaying //if it already ended, noone muted it, so we shouldn't care about the priority
                            || (musicPlayer.musicWillEndWhenObjectDisappears && musicPlayer.objectToDisappearToEndMusic == null)) {

                            // Starting at one frame's dtPure lets Update ramp the volume up
                            // instead of starting loud. The previous holder loses musicPlayer and
                            // fades itself out in Update.
                            audioSource.changeVolume(Game.dtPure);
                            audioSource.Play();
                            musicPlayer = this;
                        }
                    }
                    // Clearing the pending collider stops OnTriggerStay2D from calling in again.
                    callTriggerWithThis = null;
                } else {
                    callTriggerWithThis = other;
                }

                //ambient because when the boat is not close enough the sea event trigger might be active without 
                //OnTriggerEnter(called then) or OnTriggerStay(never called)
                if (ambient != null && !ambientSource.isPlaying) {
                    ambientSource.Play();
                }
            }
        }
    }

    /// <summary>
    /// Replays a deferred entry, and restarts ambient that Update stopped when the camera moved
    /// beyond ambientMaxDistance while the player stayed inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other) {

        if (DreamsControl.isDreamActive) {
            return;
        }

        if (other.CompareTag("Player")) {
            if (callTriggerWithThis != null) {
                OnTriggerEnter2D(callTriggerWithThis);
                    
            }

            if (ambient != null && !ambientSource.isPlaying) {
                ambientSource.Play();
            }

        }
    }

    private void OnTriggerExit2D(Collider2D other) {

        if (DreamsControl.isDreamActive) {
            return;
        }

        if (other.CompareTag("Player")) {
            // With killMusicWhenPlayerLeaves, releasing musicPlayer makes Update fade this music
            // out on the next frames.
            if (audioSource != null && killMusicWhenPlayerLeaves) {
                if (musicPlayer == this) {
                    musicPlayer = null;
                }
            }

            // Ambient stops at once, and the beach ambient returns to its full
            // Game.ambientBeachVolume.
            if (ambient != null) {
                ambientSource.Stop();
                Game.ambientBeach.changeVolume(Game.ambientBeachVolume);
            }
        }
    }

    /// <summary>
    /// Distance beyond ambientMinDistance is clamped to 0..12 and passed to Easing.Linear with 1,
    /// -1 and 12. For example, a camera 14 units away passes 6.
    /// </summary>
    private float getAmbientVolume(Vector3 pos) {
        return Easing.Linear(Mathf.Clamp(Geometry.lengthOfVector3Cheap(pos - transform.position) - ambientMinDistance, 0, ambientMaxDistance - ambientMinDistance), 1, -1, ambientMaxDistance - ambientMinDistance);
    }

    /// <summary>
    /// Spawns the encounter relative to the boat and sets priority and the music-ending object for
    /// that type. Types whose case leaves musicWillEndWhenObjectDisappears or priority untouched
    /// keep the values from an earlier call or the inspector.
    /// </summary>
    public void callEvent(SeaEventType type) {
        switch (type) {
            case SeaEventType.dolphins:
                // Ten dolphins, each rotated 180 degrees from the boat, placed 30 to 32 units out
                // at the boat angle plus 180 and an integer offset from -10 to 9. Each keeps its
                // prefab z.
                for (int i = 0; i < 10; i++) {
                    GameObject dolphinObject = Instantiate(dolphin);
                    dolphinObject.transform.eulerAngles = BoatScript.instance.transform.eulerAngles + Vector3.forward * 180;
                    dolphinObject.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, 0) +
                                           Geometry.createVector3(BoatScript.instance.getAngle() + 180 + Random.Range(-10, 10),
                                               30 + 2 * Random.value) + Vector3.forward * dolphinObject.transform.position.z;
                }
                musicWillEndWhenObjectDisappears = false;
                priority = 1;
                break;

            case SeaEventType.killerWhale:
                // One whale uses the same placement as the dolphins, but takes BoatScript.angle
                // and keeps the boat's rotation.
                GameObject whale = Instantiate(killerWhale);
                whale.transform.eulerAngles = BoatScript.angle * Vector3.forward;
                whale.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, 0) +
                                       Geometry.createVector3(BoatScript.angle + 180 + Random.Range(-10, 10),
                                           30 + 2 * Random.value) + Vector3.forward * whale.transform.position.z;
                musicWillEndWhenObjectDisappears = true;
                objectToDisappearToEndMusic = whale;
                priority = 3;
                break;
            case SeaEventType.mantaRay:
                GameObject manta = Instantiate(mantaRay);
                // The manta appears directly at the boat at z 2. For timer-exempt setups, it
                // blocks re-firing until it is destroyed.
                manta.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, 2);

                //for coop. Mantaray wont teach in coop
                manta.GetComponentInChildren<MantaRay>().soulNPC.npc.dontTeachMagic = !Game.fullBoatMode;
                musicWillEndWhenObjectDisappears = false;

                dontCallAgainUntilThisObjectDisappears = manta;
                priority = 4;
                break;
            case SeaEventType.dragonRed:
                // Each dragon gets waitBeforeBegin of i plus a random fraction and sits 0.5 lower
                // in z than the one before. The music follows the last dragon spawned.
                for (int i = 0; i < multiplier; i++) {
                    GameObject dragon = Instantiate(dragonRed);
                    dragon.GetComponent<DragonRed>().waitBeforeBegin = i + Random.value;
                    dragon.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, dragonRed.transform.position.z - i * 0.5f);
                    musicWillEndWhenObjectDisappears = true;
                    objectToDisappearToEndMusic = dragon;
                    priority = 3;
                }
                if (multiplier > 1 && !Game.fullBoatMode) {
                    Game.instance.fourDragonsAreHere = true;
                }
                break;

            case SeaEventType.dragonLandOnBoat:
                GameObject landingDragon = Instantiate(dragonLandOnBoat);
                // Spawned 10000 units to the right of the boat at z -3.
                landingDragon.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, -3) + Vector3.right * 10000;
                musicWillEndWhenObjectDisappears = true;
                objectToDisappearToEndMusic = landingDragon;
                priority = 2;
                break;
            case SeaEventType.storm:
                GameObject stormObject = Instantiate(storm);
                stormObject.transform.localScale = new Vector3(5, 5, 1);
                priority = 2;
                break;
            case SeaEventType.heatWave:
                Instantiate(heatWave);
                priority = 2;
                break;
            case SeaEventType.waterBox:
                // Both boxes share the same placement: a random 0 to 90 degree rotation, 30 to 32
                // units away, within 30 degrees of the boat angle.
                if (Random.value < 0.5f) {
                    //fruit box
                    GameObject box = Instantiate(fruitBox);
                    box.transform.eulerAngles = Vector3.forward * Random.Range(0f, 90f);
                    box.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, box.transform.position.z) +
                                         Geometry.createVector3(BoatScript.instance.getAngle() + Random.Range(-30f, 30f),
                                             30 + 2 * Random.value);
                } else {
                    //water box
                    GameObject box = Instantiate(waterBox);
                    box.transform.eulerAngles = Vector3.forward * Random.Range(0f, 90f);
                    box.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, box.transform.position.z) +
                                           Geometry.createVector3(BoatScript.instance.getAngle() + Random.Range(-30f, 30f),
                                               30 + 2 * Random.value);
                }
                break;
            case SeaEventType.deadBoat:
                GameObject wreck = Instantiate(deadBoat);
                wreck.transform.eulerAngles = Vector3.forward * Random.Range(0f, 360f);
                wreck.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, wreck.transform.position.z) +
                                       Geometry.createVector3(BoatScript.instance.getAngle() + Random.Range(-30f, 30f),
                                           30 + 2 * Random.value);
                break;
            case SeaEventType.bigBird:
                GameObject bird = Instantiate(bigBird);
                musicWillEndWhenObjectDisappears = true;
                objectToDisappearToEndMusic = bird;
                priority = 3;
                break;
            case SeaEventType.crows:
                // All crows read the static Crow.beginPos, set once here 30 units from the boat in
                // a random direction at z -2. The integer Random.Range(4, 7) yields 4 to 6 crows.
                Crow.beginPos = BoatScript.instance.transform.position + Geometry.createVector3(Random.Range(0f, 360f), 30);
                Crow.beginPos.z = -2;
                for (int i = 0, qnt = Random.Range(4, 7); i < qnt; i++) {
                    Instantiate(crow);
                }
            break;
            case SeaEventType.fishJumpy:
                // Adds the generator to this event's own object, so each firing adds another
                // component.
                gameObject.AddComponent<FishJumpyGenerator>();
            break;
            case SeaEventType.whirlpool:
                GameObject whirlpoolObject = Instantiate(whirlpool);
                // Placed exactly 35 units along the boat angle, with no random spread.
                whirlpoolObject.transform.position = new Vector3(BoatScript.position.x, BoatScript.position.y, whirlpoolObject.transform.position.z) +
                                       Geometry.createVector3(BoatScript.instance.getAngle(), 35);

                musicWillEndWhenObjectDisappears = true;
                objectToDisappearToEndMusic = whirlpoolObject;
                priority = 3;
                break;
        }
        // Analytics are sent for every type, including nothing; full boat mode selects the coop
        // event name.
        WelnoriaAnalytics.CustomEvent("seaEvent:" + type.ToString(), new Dictionary<string, object>() {{"time", Game.time}});
        if (Game.fullBoatMode) {
            WelnoriaAnalytics.GameAnalyticsEvent("seaEventCoop:" + type.ToString(), Game.time);
        } else {
            WelnoriaAnalytics.GameAnalyticsEvent("seaEvent" + type.ToString(), Game.time);
        }
    }
}
