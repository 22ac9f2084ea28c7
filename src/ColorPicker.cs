using UnityEngine;

/// <summary>
/// Gives its sprite a palette colour picked in the inspector. Like Person, it sets both the
/// TintScript's selfColor and the renderer colour, so the look holds before and after tinting.
/// </summary>
public class ColorPicker : MonoBehaviour {

    public Clr color;

    void OnValidate() {
        GetComponent<TintScript>().selfColor = Colorr.read(color);
        GetComponent<SpriteRenderer>().color = Colorr.read(color);
    }

    /// <summary>
    /// Applies color at run time, when the editor does not call OnValidate.
    /// </summary>
    public void ForceOnValidate() {
        OnValidate();
    }
}
