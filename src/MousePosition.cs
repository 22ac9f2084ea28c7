/*
 * Holds the cursor's world and screen coordinates in static fields, and hit-tests the screen
 * position against UI rectangles.
 */
using UnityEngine;

public class MousePosition : MonoBehaviour {
    public static float x, y, xScreen, yScreen;
    public static Vector3 get, getScreen;

    public static bool uiPress;

    /// <summary>
    /// True only when the cursor is visible and within a box around t.position grown by
    /// buttonScale. At the default 1.4, a rect 100 wide at scale 1 accepts 70 either side.
    /// </summary>
    public static bool isOnUIElement(RectTransform t, float buttonScale = 1.4f) {
        return Cursor.visible
            && xScreen >= t.position.x - t.rect.width * t.lossyScale.x / 2f * buttonScale && xScreen <= t.position.x + t.rect.width * t.lossyScale.x / 2f * buttonScale
            && yScreen >= t.position.y - t.rect.height * t.lossyScale.y / 2f * buttonScale && yScreen <= t.position.y + t.rect.height * t.lossyScale.y / 2f * buttonScale;
    }
}
