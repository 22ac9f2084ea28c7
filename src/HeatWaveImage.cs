/*
 * Singleton wrapper over the UI Image on this object. It registers itself and hides the image at
 * Start, then exposes setters for color and visibility.
 */
using UnityEngine;

public class HeatWaveImage : MonoBehaviour {

    public static HeatWaveImage instance;
    UnityEngine.UI.Image image;

    void Start() {
        instance = this;
        image = GetComponent<UnityEngine.UI.Image>();
        SetOnOff(false);
    }

    public void SetColor(Color c) {
        image.color = c;
    }

    public void SetOnOff(bool isOn) {
        image.enabled = isOn;
    }
}
