/*
 * Keeps the UI reference width in PlayerPrefs and applies it to the CanvasScaler. uiScale is 800
 * divided by that width, so a width of 1000 gives 0.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvas : MonoBehaviour {

    public static UICanvas instance;
    public static int canvasWidth;
    CanvasScaler canvasScaler;
    public static RectTransform rectTransform;

    public static float uiScale {
        get {
            return 800 / (float)canvasWidth;
        }
    }

    void Awake() {
        instance = this;
        rectTransform = GetComponent<RectTransform>();
        canvasScaler = GetComponent<CanvasScaler>();
        canvasWidth = PlayerPrefs.GetInt("canvasWidth", 800);

        scaleUI(canvasWidth);
    }

    /// <summary>
    /// Only the reference width changes; height is kept. Requires Awake to have run first, since
    /// Awake sets canvasScaler.
    /// </summary>
    public void scaleUI(int width) {
        canvasScaler.referenceResolution = new Vector2(width, canvasScaler.referenceResolution.y);
        PlayerPrefs.SetInt("canvasWidth", width);
        canvasWidth = width;
    }
}
