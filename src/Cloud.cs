using UnityEngine;

/// <summary>
/// A cloud sprite. Clouds take the day/night cycle's cloudColor, which Game sets apart from the
/// weather colour (white by day, greyer through sunset and night), and keep their own
/// transparency.
/// </summary>
public class Cloud : MonoBehaviour {

    public static Color cloudColor = Color.white;

    SpriteRenderer spriteRenderer;

    void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update() {
        spriteRenderer.color = new Color(cloudColor.r, cloudColor.g, cloudColor.b, spriteRenderer.color.a);
    }
}
