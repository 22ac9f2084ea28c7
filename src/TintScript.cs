using UnityEngine;

/// <summary>
/// Sets its SpriteRenderer's colour every frame: selfColor, the object's own colour, multiplied by
/// the light of the moment (weatherColor, unless notAffectedByWeather; also seaColor while
/// inWater), by changingColor (short flashes and colour cycles) and by spriteEffectColor (the tint
/// of a cave the player stands in). The result is then drawn towards grey by the black-and-white
/// ratio. Alpha is selfColor's alone, so fading an object means writing selfColor.a.
/// All the multipliers default to white, so an object in full daylight shows plain selfColor.
/// </summary>
public class TintScript : MonoBehaviour {

    /// <summary>
    /// Light of the day/night cycle and storms; Game pushes its weatherColor here every frame.
    /// </summary>
    public static Color weatherColor = Color.white;
    /// <summary>
    /// Extra tint of what is under the sea surface; Game pushes its seaColor here every frame.
    /// </summary>
    public static Color seaColor = Color.white;
    /// <summary>
    /// Full grey, whatever blackAndWhiteRatio says.
    /// </summary>
    public static bool blackAndWhite = false;
    /// <summary>
    /// How far colours are drawn towards their grey level: 0 keeps them, 1 is fully grey.
    /// </summary>
    public static float blackAndWhiteRatio = 0f;

    public Color selfColor = Color.white;
    public Color changingColor = Color.white;
    public Color spriteEffectColor = Color.white;
    public bool inWater;
    public bool notAffectedByWeather;

    SpriteRenderer spriteRenderer;

    void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update() {
        float r = selfColor.r * changingColor.r * spriteEffectColor.r;
        float g = selfColor.g * changingColor.g * spriteEffectColor.g;
        float b = selfColor.b * changingColor.b * spriteEffectColor.b;

        if (!notAffectedByWeather) {
            r *= weatherColor.r;
            g *= weatherColor.g;
            b *= weatherColor.b;
        }
        if (inWater) {
            r *= seaColor.r;
            g *= seaColor.g;
            b *= seaColor.b;
        }

        float grey = blackAndWhite ? 1f : blackAndWhiteRatio;
        if (grey > 0f) {
            // Perceived brightness (Rec. 601 weights), so a grey sprite keeps its lightness.
            float luminance = 0.299f * r + 0.587f * g + 0.114f * b;
            r += (luminance - r) * grey;
            g += (luminance - g) * grey;
            b += (luminance - b) * grey;
        }

        spriteRenderer.color = new Color(r, g, b, selfColor.a);
    }
}
