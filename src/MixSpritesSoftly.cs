/*
 * Softly shimmers overlapping sprites by drifting each tint's alpha toward a random goal in 0 to
 * 1. The goals change after random intervals of 0.125 to 0.25 seconds of game time. Every frame
 * each alpha, times alphaMultiplier, is written to its TintScript's selfColor.
 */
using UnityEngine;

public class MixSpritesSoftly : MonoBehaviour {

    public float speed = 0.25f;
    public float alphaMultiplier = 1f;

    public TintScript[] tints;
    float[] tintAlphas;
    float[] tintAlphaGoals;

    float baseAlpha;

    float timer;
    float period;
    const float Period = 0.25f;

    int tint0, tint1;

    void Start() {
        // The starting alpha is 4 divided by the count: 8 tints give 0.5, and 2 tints give 2,
        // above 1.
        baseAlpha = (tints.Length > 0) ? 4f / tints.Length : 0f;

        tintAlphas = new float[tints.Length];
        tintAlphaGoals = new float[tints.Length];
        for (int i = 0; i < tints.Length; i++) {
            tints[i].selfColor = new Color(tints[i].selfColor.r, tints[i].selfColor.g, tints[i].selfColor.b, baseAlpha);
            tintAlphas[i] = baseAlpha;
            tintAlphaGoals[i] = Random.value;
        }
    }

    void Update() {
        // Alphas drift only with at least two tints and forward time, but are still written below
        // in every case.
        if (tints.Length > 1 && Game.timeSpeed > 0f) {
            // period starts at 0, so the first frame skips this and goes straight to choosing an
            // interval and new goals.
            if (timer < period) {
                timer += Game.dt;

                for (int i = 0; i < tints.Length; i++) {
                    // Steps only when more than one step from the goal, so the alpha settles
                    // instead of flickering around it.
                    if (tintAlphas[i] < tintAlphaGoals[i] - speed * Game.dt) {
                        tintAlphas[i] += speed * Game.dt;
                    }
                    if (tintAlphas[i] > tintAlphaGoals[i] + speed * Game.dt) {
                        tintAlphas[i] -= speed * Game.dt;
                    }
                }
            }

            if (timer >= period) {
                timer = 0f;
                period = Random.Range(Period / 2f, Period);

                for (int i = 0; i < tints.Length; i++) {
                    tintAlphaGoals[i] = Random.value;
                }
            }
        }

        //make mulicolor appearance
        for (int i = 0; i < tints.Length; i++) {
            tints[i].selfColor = new Color(tints[i].selfColor.r, tints[i].selfColor.g, tints[i].selfColor.b, tintAlphas[i] * alphaMultiplier);
        }
    }
}
