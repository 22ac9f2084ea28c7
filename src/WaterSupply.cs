using UnityEngine;

/// <summary>
/// A spring of fresh water on an island. Holding interact here drinks from it and, when the boat
/// carries a bucket, fills the bucket too; the water bar shows meanwhile (Game).
/// </summary>
public class WaterSupply : MonoBehaviour {

    public static WaterSupply instance;
    public Interact interact;

    // Water units a bucket gains per second of game time, so an empty bucket fills in 10 seconds.
    const float FillRate = 10f;

    void Awake() {
        instance = this;
        interact = GetComponent<Interact>();
    }

    void Update() {
        if (interact.player != null) {
            // The prompt shows while there is something to do: drink, or fill the bucket.
            interact.tutorialOn = interact.player.resourceManager.thirst < ResourceManager.InteractTutorialLevel || bucketCanFill();
            if (interact.ing) {
                use(interact.player);
            }
        }
    }

    void use(PlayerScript player) {
        player.drinkWaterFromSupply();
        if (bucketCanFill()) {
            player.resourceManager.add(ResourceType.water, FillRate * Game.dt);
            player.playCollectWaterSound();
        }
    }

    static bool bucketCanFill() {
        return BoatScript.noOfBuckets > 0 && ResourceManager.water < 100;
    }

    /// <summary>
    /// Standing here makes this the current supply, and a player who is not the bound one can
    /// still use it by holding interact.
    /// </summary>
    void OnTriggerStay2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            instance = this;
            PlayerScript player = other.GetComponent<PlayerScript>();
            if (interact.player != player && player.pressingInteract(null, false) && interact.playerAble(player)) {
                use(player);
            }
        }
    }
}
