using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen note of the last achievement. Achievement.Achieve restarts it by zeroing timer
/// and clearing set; the panel then writes the achievement's name and description once, fades in,
/// stays and fades out.
/// </summary>
public class AchievementPanel : MonoBehaviour {

    /// <summary>
    /// Seconds since the last achievement was shown. Static, so a scene change does not show it
    /// again.
    /// </summary>
    public static float timer;
    /// <summary>
    /// Whether the texts have been written for the last achievement.
    /// </summary>
    public static bool set;

    public Image image;
    public Text textName;
    public Text textDesc;

    const float FadePeriod = 0.5f;
    const float ShowPeriod = 5f;

    void Update() {
        Achievement last = Achievement.GetLast();
        float alpha = 0f;
        if (last != null) {
            if (!set) {
                set = true;
                if (Game.lang == Lang.TR) {
                    textName.text = last.nameTR;
                    textDesc.text = last.descTR;
                } else {
                    textName.text = last.nameEN;
                    textDesc.text = last.descEN;
                }
            }
            // Real time, so the note also runs out while the game is paused.
            timer += Time.deltaTime;
            if (timer < FadePeriod) {
                alpha = timer / FadePeriod;
            } else if (timer < ShowPeriod - FadePeriod) {
                alpha = 1f;
            } else {
                alpha = Mathf.Max(0f, (ShowPeriod - timer) / FadePeriod);
            }
        }
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        textName.color = new Color(textName.color.r, textName.color.g, textName.color.b, alpha);
        textDesc.color = new Color(textDesc.color.r, textDesc.color.g, textDesc.color.b, alpha);
    }
}
