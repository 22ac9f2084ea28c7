using UnityEngine;

/// <summary>
/// The wave around the home island. GameState turns it on when the boat first sails 45 units out;
/// it then fades in, enables enableObject and keeps the boat within radius of its centre. Once
/// isOn is turned off again (by the apparition or soul it brought), it spreads out and fades away,
/// and its end sets GameState.circularWaveGone, which destroys it and enableObject.
/// </summary>
public class CircularWave : MonoBehaviour {

    public static bool isOn;
    public static CircularWave instance;

    /// <summary>
    /// Inactive in the scene, enabled when the wave turns on.
    /// </summary>
    public GameObject enableObject;
    /// <summary>
    /// Distance from this object's position that the boat cannot pass while the wave is on.
    /// </summary>
    public float radius = 50f;

    enum State {
        Off,
        On,
        Going
    }
    State state;

    TintScript tint;
    float alpha;
    Vector3 startScale;

    const float FadeInSpeed = 1f;
    // Going away takes 1 / FadeOutSpeed = 2.5 seconds, while the ring grows by half its size per
    // second.
    const float FadeOutSpeed = 0.4f;
    const float SpreadSpeed = 0.5f;

    void Awake() {
        instance = this;
    }

    void Start() {
        tint = GetComponent<TintScript>();
        startScale = transform.localScale;
    }

    void Update() {
        switch (state) {
        case State.Off:
            if (isOn) {
                state = State.On;
                enableObject.SetActive(true);
            }
            break;
        case State.On:
            alpha = Mathf.Min(1f, alpha + Game.dt * FadeInSpeed);
            holdBoat();
            if (!isOn) {
                state = State.Going;
            }
            break;
        case State.Going:
            alpha -= Game.dt * FadeOutSpeed;
            transform.localScale += startScale * Game.dt * SpreadSpeed;
            if (alpha <= 0f) {
                alpha = 0f;
                // The setter destroys this object and enableObject, so this runs once.
                GameState.circularWaveGone = true;
            }
            break;
        }
        tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, alpha);
    }

    /// <summary>
    /// A boat past the radius is put back onto it, so sailing outward only slides along the wave.
    /// </summary>
    void holdBoat() {
        BoatScript boat = BoatScript.instance;
        Vector2 centre = new Vector2(transform.position.x, transform.position.y);
        Vector2 diff = boat.body.position - centre;
        if (Geometry.lengthOfVector2(diff) > radius) {
            boat.body.position = centre + Geometry.normalizeVector2(diff, radius);
            // The boat queues its own move every frame from where it stands; the held position is
            // queued too, so a move the boat queued earlier this frame cannot carry it past.
            boat.body.MovePosition(boat.body.position);
        }
    }
}
