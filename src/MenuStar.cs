/*
 * A UI star that, on Start, picks two distinct colours from clrs, a spin speed and a random local
 * position. Every frame it cross-fades between the two colours, multiplies by filter and, when
 * colorRatio is not 1, pulls toward white. It then cancels the parent's scale, spins, and snaps
 * back to its start position.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuStar : MonoBehaviour {

    public Clr[] clrs;
    Color[] colors;

    public Color filter = new Color(1f, 1f, 1f);
    public float colorRatio = 1f;

    Image image;

    public float period = 1f;

    float rotateSpeed;

    Vector3 firstPos;

    void Start() {
        int rand1 = Random.Range(0, clrs.Length);
        int rand2 = Random.Range(0, clrs.Length);
        // clrs needs at least two entries; with one, no different index exists for this loop to
        // find.
        while (rand1 == rand2) {
            rand2 = Random.Range(0, clrs.Length);
        }
        colors = new Color[2] { Colorr.read(clrs[rand1]), Colorr.read(clrs[rand2]) };

        image = GetComponent<Image>();

        rotateSpeed = Random.Range(-60f, 60f);
        // Redraws until the speed's magnitude is at least 20, so it falls in 20 to 60 either way.
        while (Mathf.Abs(rotateSpeed) < 20f) {
            rotateSpeed = Random.Range(-60f, 60f);
        }

        transform.localPosition = new Vector3(Random.Range(-120f, 120f), Random.Range(-20f, 20f), 0f);
        firstPos = transform.localPosition;
    }

    void Update() {
        // weight falls from 1 to 0 across each period, fading from colours[colorIndex] to the
        // next colour, wrapping to colours[0] after the last.
        float weight = 1f - Game.time % period / period;
        // Example with period 1 and two colours at time 1.25: 1.25 % 2 = 1.25, so colorIndex = 1,
        // the last one. weight is 0.75, giving 75% colors[1] and 25% colors[0].
        int colorIndex = Mathf.FloorToInt(Game.time % (period * colors.Length) / period);
        if (colorIndex == colors.Length - 1) {
            image.color = new Color(colors[colorIndex].r * weight + colors[0].r * (1f - weight), colors[colorIndex].g * weight + colors[0].g * (1f - weight), colors[colorIndex].b * weight + colors[0].b * (1f - weight), image.color.a);
        } else {
            image.color = new Color(colors[colorIndex].r * weight + colors[colorIndex + 1].r * (1f - weight), colors[colorIndex].g * weight + colors[colorIndex + 1].g * (1f - weight), colors[colorIndex].b * weight + colors[colorIndex + 1].b * (1f - weight), image.color.a);
        }
        image.color = new Color(filter.r * image.color.r, filter.g * image.color.g, filter.b * image.color.b, image.color.a);
        if (colorRatio != 1f) {
            // Scales each channel's distance from white. colorRatio 0.5 turns 0.4 into 1 − 0.6·0.5
            // = 0.7; colorRatio 0 gives pure white.
            image.color = new Color(1f - (1f - image.color.r) * colorRatio, 1f - (1f - image.color.g) * colorRatio, 1f - (1f - image.color.b) * colorRatio, image.color.a);
        }

        // Divides by the parent's scale so the combined x and y scale stays 3.
        transform.localScale = new Vector3(3f / transform.parent.localScale.x, 3f / transform.parent.localScale.y, 1f);

        transform.eulerAngles += Vector3.forward * rotateSpeed * Game.dt;
        // Resetting each frame holds the star at its Start position.
        transform.localPosition = firstPos;
    }
}
