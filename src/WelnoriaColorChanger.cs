using UnityEngine;

/// <summary>
/// While enabled, runs the TintScript on the same object through the colours of the rainbow, one
/// full round every period seconds of game time, through its changingColor. Disabling it leaves the
/// last colour in place; Thunder sets changingColor back to white itself.
/// </summary>
public class WelnoriaColorChanger : MonoBehaviour {

    /// <summary>
    /// Seconds for one round of the hue circle.
    /// </summary>
    public float period = 1f;

    /// <summary>
    /// The lowest channel value of the colours cycled through, as TitleAnim asks of getColor.
    /// </summary>
    const float MinChannel = 0.3f;

    TintScript tint;
    float timer;

    void Awake() {
        tint = GetComponent<TintScript>();
    }

    void Update() {
        // Wrapping keeps the timer small, so the hue does not lose precision over a long game.
        timer = (timer + Game.dt) % period;
        tint.changingColor = getColor(timer / period, MinChannel);
    }

    /// <summary>
    /// A fully bright colour on the hue circle, where position runs red (0), yellow, green, cyan,
    /// blue, magenta and back to red at 1; whole turns are ignored, so 1.5 is cyan (position is
    /// never negative). Every channel lies between min and 1: 0 gives the pure colours, higher
    /// values paler ones.
    /// </summary>
    public static Color getColor(float position, float min) {
        float h = position % 1f * 6f;
        int sector = Mathf.FloorToInt(h);
        float f = h - sector;
        float up = min + (1f - min) * f;
        float down = 1f - (1f - min) * f;
        switch (sector) {
        case 0:
            return new Color(1f, up, min);
        case 1:
            return new Color(down, 1f, min);
        case 2:
            return new Color(min, 1f, up);
        case 3:
            return new Color(min, down, 1f);
        case 4:
            return new Color(up, min, 1f);
        default:
            return new Color(1f, min, down);
        }
    }
}
