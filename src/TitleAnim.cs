/*
 * Animates a title drawn from line segments grouped per letter. Each frame, every point wobbles
 * around its starting local position, and each segment is stretched and rotated to reach the next
 * point. Segments appear one by one over five seconds. After that, any key or player movement
 * (when enabled) starts a three-second fade that thins the segments and the black bars, then
 * destroys the object. The first frame only records positions and counts segments, the second
 * keeps them at zero scale, and drawing starts on the third.
 */
using UnityEngine;
using System.Collections.Generic;


public class TitleAnim : MonoBehaviour {

    public bool eraseWhenAnyKeyPressed;
    public float scaleY;
    public float colorFilter;
    public float alpha;
    public float extraScaleX;

    public TintScript[] linesS0;
    public TintScript[] linesO;
    public TintScript[] linesU;
    public TintScript[] linesL;
    public TintScript[] linesS1;
    public TintScript[] linesE;
    public TintScript[] linesA;
    public TintScript[] linesR;
    public TintScript[] linesC;
    public TintScript[] linesH;
    public TintScript[] linesI;
    public TintScript[] linesN;
    public TintScript[] linesG;

    List<Vector3> firstLocalPos;
    int posCounter;
    int scaleCounter;
    int segmentCount;
    bool firstTime;
    bool firstColor;

    float titleFadeOut;
    float titleFadeIn;

    const float FadeInTime = 5;
    const float ScaleWavePeriod = 2;

    public Transform[] blacks;
    Vector3[] blacksLocalScales;

    bool erase;

    /// <summary>
    /// True while a title is alive. It turns false when the title is destroyed, or when Start skips
    /// it.
    /// </summary>
    public static bool isOn;

    float timeFromBirth;

    void Enable() {
        timeFromBirth = 0;
    }

    void Start() {
        // Skips the title in debug mode outside the menu scene, or when it erases on input and the
        // player has already left home.
        if (Game.debugModeTitleOff && !Game.instance.atMenuScene || eraseWhenAnyKeyPressed && GameState.instance!=null && GameState.leftHome) {
            isOn = false;
            Destroy(gameObject);
        }
        else {
            isOn = true;
            firstTime = true;
            firstColor = true;
            firstLocalPos = new List<Vector3>();
            titleFadeOut = 1;
            titleFadeIn = 0;
            // Original bar scales are kept so the fade sets each height from its starting value
            // instead of compounding every frame.
            blacksLocalScales = new Vector3[blacks.Length];
            for (int i = 0; i < blacks.Length; i++) {
                if (blacks[i] != null) {
                    blacksLocalScales[i] = blacks[i].localScale;
                }
            }
        }
    }

    void Update() {
        timeFromBirth += Game.dt;
        if (titleFadeIn < FadeInTime) {
            titleFadeIn += Game.dt;
        }
        else {
            titleFadeIn = FadeInTime;
        }
        // Input is ignored until five seconds after birth, so the reveal can't be skipped. Once
        // erase is set, it stays set.
        if (timeFromBirth > FadeInTime) {
            if (!erase) {
                erase = Input.anyKey && eraseWhenAnyKeyPressed;
            }
            if (!erase) {
                for (int i = 0; i < Game.instance.players.Length; i++) {
                    if (eraseWhenAnyKeyPressed && Game.instance.players[i] != null) {
                        if (Game.instance.players[i].horizontalAxisRaw != 0 || Game.instance.players[i].verticalAxisRaw != 0) {
                            erase = true;
                            break;
                        }
                    }
                }
            }
            if (erase) {
                // titleFadeOut falls from 1 to 0 over three seconds.
                titleFadeOut -= Game.dt / 3;
            }
        }
        if (titleFadeOut <= 0) {
            isOn = false;
            Destroy(gameObject);
        }
        else {
            // The eased value scales the bars' heights. NaN becomes zero, which collapses them.
            float f = Easing.SineEaseOut(titleFadeOut, 0, 1, 1);
            if (float.IsNaN(f)) {
                f = 0;
            }
            for (int i = 0; i < blacks.Length; i++) {
                if (blacks[i] != null && blacksLocalScales.Length > i) {
                    blacks[i].localScale = new Vector3(blacksLocalScales[i].x, blacksLocalScales[i].y * f, blacksLocalScales[i].z);
                }
            }
            // Both counters restart each frame so every segment keeps the same index into
            // firstLocalPos and the same phase offset. The letter order below must stay fixed.
            posCounter = 0;
            scaleCounter = 0;

            locateLines(linesS0);
            scaleLines(linesS0);
            locateLines(linesO);
            // Only the O is closed: its last point joins back to point 0.
            scaleLines(linesO, true);
            locateLines(linesU);
            scaleLines(linesU);
            locateLines(linesL);
            scaleLines(linesL);
            locateLines(linesS1);
            scaleLines(linesS1);
            locateLines(linesE);
            scaleLines(linesE);
            locateLines(linesA);
            scaleLines(linesA);
            locateLines(linesR);
            scaleLines(linesR);
            locateLines(linesC);
            scaleLines(linesC);
            locateLines(linesH);
            scaleLines(linesH);
            locateLines(linesI);
            scaleLines(linesI);
            locateLines(linesN);
            scaleLines(linesN);
            locateLines(linesG);
            scaleLines(linesG);
        }
        // The first pass counted every segment, so segmentCount is the total used for the reveal and
        // the hue spread.
        if (firstTime) {
            segmentCount = scaleCounter;
            firstTime = false;
        }
        else if (firstColor) {
            firstColor = false;
        }
    }

    void locateLines(TintScript[] lines) { 
        for (int i = 0; i < lines.Length; i++) {
            if (firstTime) {
                firstLocalPos.Add(lines[i].transform.localPosition);
            }
            else {
                // Each point's phase lags the previous one by 0.3 seconds. f circles once every
                // three seconds. ff is a 20-second triangle wave from 0.5 to 1, which gives a
                // radius between 0.05 and 0.1.
                float timerPos = Game.time + (posCounter * 0.3f);
                float f = (timerPos % 3) / 3;
                float ff = timerPos % 20 > 10 ? 10 - timerPos % 10 : timerPos % 10;
                ff = ff / 20 + 0.5f;

                lines[i].transform.localPosition = firstLocalPos[posCounter] + Geometry.createVector3(f * 360, ff * 0.1f);
                posCounter++;
            }
        }
    }

    void scaleLines(TintScript[] lines, bool loop = false) {
        // Open letters skip their last point, which has no following point. A looped letter also
        // draws it, toward point 0 through j. So a letter with n points adds n-1 segments, or n
        // when looped.
        for (int i = 0; i < lines.Length - (loop ? 0 : 1); i++) {
            int j = i + 1;
            if (i == lines.Length - 1) {
                j = 0;
            }
            if (!firstTime) {
                // Segments appear one after another. With segmentCount 50 and titleFadeIn 1.05,
                // segments 0–9 are full, segment 10 is half and the rest are hidden.
                float r = Mathf.Min(1, Mathf.Max((segmentCount * titleFadeIn) / FadeInTime - scaleCounter, 0));
                float timerScale = Game.time + (scaleCounter * 0.3f);
                // f is a triangle wave from 0 to 2 with a four-second period, so the thickness
                // factor 0.6 + 0.6f ranges from 0.6 to 1.8.
                float f = timerScale % (ScaleWavePeriod * 2) > ScaleWavePeriod ? ScaleWavePeriod - timerScale % ScaleWavePeriod : timerScale % ScaleWavePeriod;
                f = 0.6f + 0.6f * f;
                // Dividing by the parent's world scale keeps thickness and length in world units.
                // The length spans from this point to the next, lengthened by extraScaleX, and
                // grows with the reveal factor r.
                float scaleX = f * r * titleFadeOut * scaleY / lines[i].transform.parent.lossyScale.x;
                float lengthScale = r * Geometry.lengthOfVector3(lines[i].transform.position - lines[j].transform.position) * (1 + extraScaleX) / lines[i].transform.parent.lossyScale.x;
                // Thickness grows with the camera's orthographic size relative to 10.
                scaleX *= Camera.main.orthographicSize / 10;
                float angle = Geometry.angleOfVector3(lines[i].transform.position - lines[j].transform.position);
                if (firstColor) {
                    lines[i].transform.localScale = Vector3.zero;
                }
                else {
                    lines[i].transform.localScale = new Vector3(lengthScale, scaleX, 1);
                }
                lines[i].transform.eulerAngles = Vector3.forward * angle;
                // The first argument runs from 0 toward 1.5 across all segments. RGB is then
                // dimmed by colorFilter, and alpha is replaced.
                lines[i].selfColor = WelnoriaColorChanger.getColor(1.5f * scaleCounter / segmentCount, 0.3f);
                lines[i].selfColor = new Color(lines[i].selfColor.r * colorFilter, lines[i].selfColor.g * colorFilter, lines[i].selfColor.b * colorFilter, alpha);
            }
            else {
                lines[i].transform.localScale = Vector3.zero;
            }
            scaleCounter++;
        }

    }
}
