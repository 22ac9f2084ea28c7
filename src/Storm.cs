/*
 * Runs a timed storm: for 65 seconds of game time it spawns pooled rain near the camera every 0.06
 * seconds and lightning after random 2–10 second gaps. Over the first 5 seconds it fades the
 * shared static tint toward a bluish color and raises the audio; over 5 more seconds it fades both
 * back, then destroys itself. Start must run first to fetch the pool and audio source and pick the
 * first gap.
 */
using UnityEngine;



public class Storm : MonoBehaviour {
    public static Storm instance;
    const float period = 0.06f;
    const float periodTotal = 65;
    const float transitionPeriod = 5;
    ObjectPool objectPool;

    float timer;
    float timerLightning;
    float periodLightning;
    float timerTotal;
    public static Color colorToMultiply;
    public static float colorMultiplier;

    Color finalColor = new Color (0.6f, 0.6f, 1);

    WelnoriaAudioSource audioSource;

    void Start() {

        instance = this;

        colorToMultiply = Color.white;
        colorMultiplier = 1;

        timer = 0;
        timerLightning = 0;
        timerTotal = 0;
        objectPool = GetComponent<ObjectPool> ();

        SetLightningTime();

        audioSource = GetComponent<WelnoriaAudioSource>();
        audioSource.changeVolume(0);
    }

    void Update () {

        // Reset every frame, so the lightning boost of 3 only holds on frames inside a flash
        // window.
        colorMultiplier = 1;

        timerTotal += Game.dt;

        // Any chase-away magic skips the rest of the storm and starts the fade-out at once; past
        // 65 seconds it changes nothing.
        if (Game.magicChaseAwayTrouble > 0 && timerTotal < periodTotal) {
            timerTotal = periodTotal;
        }

        if (timerTotal >= periodTotal) {

            if (timerTotal < periodTotal + transitionPeriod) {

                // The first argument counts down from 5 to 0 as timerTotal goes from 65 to 70, so
                // the fade-in curve plays backwards: the tint returns to white and the volume to
                // 0.
                float _r = Easing.Linear (periodTotal + transitionPeriod - timerTotal, 1, finalColor.r-1, transitionPeriod);
                float _g = Easing.Linear (periodTotal + transitionPeriod - timerTotal, 1, finalColor.g-1, transitionPeriod);
                float _b = Easing.Linear (periodTotal + transitionPeriod - timerTotal, 1, finalColor.b-1, transitionPeriod);

                colorToMultiply = new Color (_r, _g, _b);

                audioSource.changeVolume(Easing.Linear (periodTotal + transitionPeriod - timerTotal, 0, 1, transitionPeriod));
            }

            else {
                // At 70 seconds of total time the storm removes itself; no rain or lightning is
                // made during the fade-out.
                Destroy(gameObject);
            }
        }

        else {

            if (timerTotal < transitionPeriod) {

                float _r = Easing.Linear (timerTotal, 1, finalColor.r-1, transitionPeriod);
                float _g = Easing.Linear (timerTotal, 1, finalColor.g-1, transitionPeriod);
                float _b = Easing.Linear (timerTotal, 1, finalColor.b-1, transitionPeriod);

                colorToMultiply = new Color (_r, _g, _b);

                audioSource.changeVolume(Easing.Linear (timerTotal, 0, 1, transitionPeriod));
            }

            else {
                colorToMultiply = finalColor;

                audioSource.changeVolume(1);
            }

            timer += Game.dt;
            if (timer >= period) {
                // Reset to 0 rather than reduced by the period, so a long frame spawns at most one
                // drop.
                timer = 0;
                Vector3 pos = Camera.main.transform.position + Geometry.createVector3 (Random.value * 360, Random.value * 6);
                pos.z = 1;
                objectPool.get(pos);
            }


            timerLightning += Game.dt;
            // After a gap ends, the next 0.1 seconds are a flash: white tint with multiplier 3.
            // Past that, thunder plays, the thunder object is placed near the camera and a new
            // 2–10 second gap starts; that frame still flashes.
            if (timerLightning >= periodLightning) {
                if (timerLightning >= periodLightning + 0.1f) {
                    timerLightning = 0;
                    SetLightningTime();
                    CameraScript.flashColor(new Color(1, 1, 1, 0.2f));

                    WelnoriaAudioSource.PlayInstance(AudioResources.instance.thunder, AudioType.Ambient, transform, 1, Random.Range(0.9f, 1.1f), 0);
                    Game.instance.thunder.gameObject.SetActive(true);
                    Game.instance.thunder.transform.position = Camera.main.transform.position + Vector3.forward * 2 + Geometry.createVector3 (Random.value * 360, Random.Range(4f, 20f));
                }

                colorToMultiply = new Color (1, 1, 1);
                colorMultiplier = 3;
            }


		}

    }

    void SetLightningTime() {
        periodLightning = Random.Range(2f, 10f);
    }
}
