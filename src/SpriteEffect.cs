using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects drawn with copies of a sprite. make puts a SpriteEffect on every sprite of the target
/// (the target and its children); each one keeps its copies, children of the sprite, in step with
/// it every frame (same sprite, rotation and scale, colour taken from the sprite's current colour):
/// - Shadow: one copy in shadowColor, moved by Game.shadowVector, which the day/night cycle turns
///   with the sun.
/// - Blur: blurSpriteCount faint copies spread over a disc of radius blurConst.
/// - RGBSplit: a red, a green and a blue copy, pulled apart by rgbSplitConst.
/// - MotionBlur: fading copies where the sprite was during the last moments.
/// destroy removes an effect from the target and its children again. The statics are shared by all
/// effects and read every frame, so changing them (as the logo scene does) acts at once.
/// </summary>
public class SpriteEffect : MonoBehaviour {

    /// <summary>
    /// Colour and opacity of shadows; the day/night cycle sets it.
    /// </summary>
    public static Color shadowColor = new Color(0f, 0f, 0f, 0.5f);
    /// <summary>
    /// Radius of the blur disc in world units.
    /// </summary>
    public static float blurConst = 0.01f;
    /// <summary>
    /// Distance between the colour copies of an RGB split, in world units (with a centre: as a
    /// fraction of the distance from it).
    /// </summary>
    public static float rgbSplitConst = 0.002f;
    /// <summary>
    /// Number of copies a blur is made of; read when the blur is made.
    /// </summary>
    public static int blurSpriteCount = 8;

    const int MotionBlurCopies = 4;
    // Depth step that puts copies just behind or just in front of their sprite.
    const float DepthStep = 0.01f;

    public Effect effect;
    public SpriteRenderer source;
    public List<SpriteRenderer> copies;
    public bool behind;
    public bool radial;
    public Transform center;
    public Vector3 offset;
    public float amount;
    public Rigidbody2D body;

    bool removed;
    // MotionBlur: where the sprite was and how long ago, newest first.
    readonly List<Vector3> pastPositions = new List<Vector3>();
    readonly List<float> pastAges = new List<float>();

    /// <summary>
    /// Adds the effect to every sprite of target, replacing the same effect where it is already on.
    /// behind: copies are drawn just behind their sprite rather than in front of it.
    /// radial, center: an RGB split runs along the line from center to the sprite and grows with
    /// the distance, as in a lens flare; otherwise it runs along x.
    /// offset: moves all the copies.
    /// amount: strength; it scales the spread of a blur or split, and for a motion blur it is the
    /// length of the trail in seconds.
    /// onlyTarget: leaves target's children out.
    /// fromBody: a motion blur trails along the velocity of target's Rigidbody2D instead of the
    /// positions the sprite went through.
    /// </summary>
    public static void make(Effect effect, GameObject target, bool behind = false, bool radial = false, Transform center = null,
            Vector3 offset = default(Vector3), float amount = 1f, bool onlyTarget = false, bool fromBody = false) {
        Rigidbody2D body = fromBody ? target.GetComponent<Rigidbody2D>() : null;
        List<SpriteRenderer> sprites = new List<SpriteRenderer>();
        collectSprites(target.transform, onlyTarget, sprites);
        foreach (SpriteRenderer sprite in sprites) {
            remove(effect, sprite.gameObject);
            SpriteEffect e = sprite.gameObject.AddComponent<SpriteEffect>();
            e.effect = effect;
            e.source = sprite;
            e.behind = behind;
            e.radial = radial;
            e.center = center;
            e.offset = offset;
            e.amount = amount;
            e.body = body;
            e.createCopies();
            e.refresh();
        }
    }

    /// <summary>
    /// Removes the effect from target and from all its children.
    /// </summary>
    public static void destroy(Effect effect, GameObject target) {
        remove(effect, target);
        foreach (Transform child in target.transform) {
            destroy(effect, child.gameObject);
        }
    }

    static void remove(Effect effect, GameObject go) {
        foreach (SpriteEffect e in go.GetComponents<SpriteEffect>()) {
            if (e.effect == effect && !e.removed) {
                e.removed = true;
                foreach (SpriteRenderer copy in e.copies) {
                    // Detached at once, so the copy no longer counts as part of the sprite's tree.
                    copy.transform.parent = null;
                    Destroy(copy.gameObject);
                }
                e.copies.Clear();
                Destroy(e);
            }
        }
    }

    static void collectSprites(Transform t, bool onlyTarget, List<SpriteRenderer> sprites) {
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        if (sprite != null) {
            sprites.Add(sprite);
        }
        if (onlyTarget)
            return;
        foreach (Transform child in t) {
            if (!isCopy(child)) {
                collectSprites(child, false, sprites);
            }
        }
    }

    static bool isCopy(Transform t) {
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        if (sprite == null)
            return false;
        foreach (SpriteEffect e in t.parent.GetComponents<SpriteEffect>()) {
            if (!e.removed && e.copies.Contains(sprite))
                return true;
        }
        return false;
    }

    void createCopies() {
        int count;
        if (effect == Effect.Shadow)
            count = 1;
        else if (effect == Effect.Blur)
            count = blurSpriteCount;
        else if (effect == Effect.RGBSplit)
            count = 3;
        else
            count = MotionBlurCopies;

        copies = new List<SpriteRenderer>();
        for (int i = 0; i < count; i++) {
            GameObject go = new GameObject(effect + " of " + source.gameObject.name);
            go.transform.SetParent(source.transform, false);
            copies.Add(go.AddComponent<SpriteRenderer>());
        }
    }

    void Update() {
        // Destroy waits for the end of the frame, so a removed effect may still get this frame's
        // Update.
        if (removed)
            return;
        if (effect == Effect.MotionBlur)
            remember();
        refresh();
    }

    /// <summary>
    /// MotionBlur: adds this frame's position and forgets what is older than the trail.
    /// </summary>
    void remember() {
        for (int i = 0; i < pastAges.Count; i++) {
            pastAges[i] += Time.deltaTime;
        }
        pastPositions.Insert(0, source.transform.position);
        pastAges.Insert(0, 0f);
        // The oldest entry kept is the first one at least a full trail old.
        for (int i = 0; i < pastAges.Count - 1; i++) {
            if (pastAges[i] >= amount) {
                pastPositions.RemoveRange(i + 1, pastPositions.Count - i - 1);
                pastAges.RemoveRange(i + 1, pastAges.Count - i - 1);
                break;
            }
        }
    }

    /// <summary>
    /// Puts every copy in place and colours it from the sprite as it is now.
    /// </summary>
    void refresh() {
        Vector3 position = source.transform.position;
        Color c = source.color;
        Vector3 depth = Vector3.forward * (behind ? DepthStep : -DepthStep);
        Vector3 basePosition = position + offset + depth;

        for (int i = 0; i < copies.Count; i++) {
            copies[i].sprite = source.sprite;
        }

        if (effect == Effect.Shadow) {
            copies[0].transform.position = basePosition + Game.shadowVector;
            copies[0].color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a * c.a);
        }
        else if (effect == Effect.Blur) {
            // A sunflower spiral (golden-angle steps, radius growing with the square root) covers
            // the disc evenly for any count.
            int n = copies.Count;
            float radius = blurConst * amount;
            for (int i = 0; i < n; i++) {
                float r = radius * Mathf.Sqrt((i + 0.5f) / n);
                copies[i].transform.position = basePosition + Geometry.createVector3(i * 137.5f, r);
                copies[i].color = new Color(c.r, c.g, c.b, c.a / n);
            }
        }
        else if (effect == Effect.RGBSplit) {
            Vector3 split = Vector3.right * rgbSplitConst * amount;
            if (radial && center != null) {
                Vector3 away = position - center.position;
                split = new Vector3(away.x, away.y, 0f) * rgbSplitConst * amount;
            }
            copies[0].transform.position = basePosition - split;
            copies[0].color = new Color(c.r, 0f, 0f, c.a);
            copies[1].transform.position = basePosition;
            copies[1].color = new Color(0f, c.g, 0f, c.a);
            copies[2].transform.position = basePosition + split;
            copies[2].color = new Color(0f, 0f, c.b, c.a);
        }
        else {
            // MotionBlur: copy k shows the sprite k/n of the trail ago, fainter the older it is.
            int n = copies.Count;
            for (int k = 1; k <= n; k++) {
                float age = amount * k / n;
                Vector3 past = body != null ? position - (Vector3)body.velocity * age : pastPosition(age);
                copies[k - 1].transform.position = past + offset + depth;
                copies[k - 1].color = new Color(c.r, c.g, c.b, c.a * 0.5f * (1f - k / (n + 1f)));
            }
        }
    }

    /// <summary>
    /// Where the sprite was age seconds ago, as far back as remembered.
    /// </summary>
    Vector3 pastPosition(float age) {
        for (int i = 0; i < pastAges.Count; i++) {
            if (pastAges[i] >= age)
                return pastPositions[i];
        }
        return pastPositions.Count > 0 ? pastPositions[pastPositions.Count - 1] : source.transform.position;
    }
}
