using UnityEngine;

/// <summary>
/// Pooled soul point (tag SoulPoint, trigger collider, Rigidbody2D). A player who touches it picks
/// it up, and it then follows that player until a soul's circle claims it. Every pickup checks for
/// the soul island.
/// </summary>
public class SoulPoint : MonoBehaviour {

    /// <summary>
    /// Set by Game for points dropped on the sea; ObjectPool clears it on every get. Like gold in
    /// water, a sea-born point is picked up only by a swimming player.
    /// </summary>
    public bool bornInSea;
    public bool pickedUp;
    /// <summary>
    /// The soul whose circle claimed this point; from then on that soul pulls it, not the player.
    /// </summary>
    public SoulNPC soulNPC;

    PlayerScript player;
    Rigidbody2D body;
    Vector3 followOffset;

    // A picked-up point closes this share of its distance to the player each second.
    const float FollowRate = 3f;
    // Farther than this from its player (after a teleport) the point jumps back to the player.
    const float MaxFollowDistance = 30f;
    // Followers spread within this radius around their player.
    const float FollowRadius = 1.5f;
    // An unclaimed sea-born point this far from the boat is left behind and goes back to the pool.
    const float MaxDistanceFromBoat = 100f;

    void Awake() {
        body = GetComponent<Rigidbody2D>();
    }

    void OnEnable() {
        // The pool reuses objects, so a point taken from it starts unclaimed.
        pickedUp = false;
        soulNPC = null;
        player = null;
    }

    public void PickUp(PlayerScript player) {
        this.player = player;
        pickedUp = true;
        followOffset = Geometry.createVector3(Random.value * 360f, Random.value * FollowRadius);
        SoulPointsParent.checkForSoulIsland();
    }

    void FixedUpdate() {
        if (!pickedUp) {
            if (bornInSea && Geometry.lengthOfVector3(transform.position - BoatScript.position) > MaxDistanceFromBoat) {
                gameObject.SetActive(false);
            }
            return;
        }
        if (soulNPC != null || player == null) {
            return;
        }
        Vector3 target = player.transform.position + followOffset;
        Vector2 diff = new Vector2(target.x - transform.position.x, target.y - transform.position.y);
        if (Geometry.lengthOfVector2(diff) > MaxFollowDistance) {
            transform.position = new Vector3(target.x, target.y, transform.position.z);
            body.velocity = Vector2.zero;
        } else {
            // Velocity proportional to the distance eases the point in behind the player without
            // overshooting; it stands still while the game is paused.
            body.velocity = diff * FollowRate * Game.timeSpeed;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (!pickedUp && other.CompareTag("Player")) {
            PlayerScript p = other.GetComponent<PlayerScript>();
            if (!bornInSea || p.swimming) {
                PickUp(p);
            }
        }
    }
}
