/*
 * Runs one timed heat wave. A multiplier ramps from 0 to 1 and back every periodColor seconds and
 * tints HeatWaveImage. Players out of the water lose thirst each frame until periodTotal passes,
 * when the overlay is hidden and the object destroyed. HeatWaveImage.instance must already exist
 * at Start.
 */
using UnityEngine;

public class HeatWave : MonoBehaviour {

    public static HeatWave instance;
    Color colorToMultiply;
    float timer;
    public Color colorMax;
    float periodColor = 5f;
    float periodTotal = 50f;
    bool fireStart;

    void Start() {
        instance = this;
        colorToMultiply = Color.white;
        HeatWaveImage.instance.SetOnOff(true);
    }

    void Update() {
        timer += Game.dt;


        if (Game.magicChaseAwayTrouble > 0) {
            // While the trouble-chasing magic is active, the timer jumps ahead in 5-second steps
            // to at least 45, so the wave ends within one more cycle.
            while (timer < periodTotal - periodColor) {
                timer += periodColor;
            }
        }

        // Folding the phase, mapped to 0..2, at 1 gives a triangle: at 3.75 of 5 seconds the raw
        // value 1.5 becomes 0.5.
        float wave = Easing.Linear(timer % periodColor, 0, 2, periodColor);
        if (wave > 1) {
            wave = 2 - wave;
        } else {
            fireStart = false;
        }
        colorToMultiply = new Color(wave * colorMax.r, wave * colorMax.g, wave * colorMax.b, 0.2f);
        HeatWaveImage.instance.SetColor(colorToMultiply);
        if (timer > periodTotal) {
            HeatWaveImage.instance.SetOnOff(false);
            Destroy(gameObject);
        } else {
            PlayerScript p;
            for (int i = 0, j = Game.instance.players.Length; i < j; i++) {
                p = Game.instance.players[i];
                if (p != null && !p.swimming) {
                    // Spread over the whole 50 seconds, this drain totals 50 thirst per player.
                    p.resourceManager.add(ResourceType.thirst, -50f * Game.dt / periodTotal);
                }
            }

        }
    }

}
