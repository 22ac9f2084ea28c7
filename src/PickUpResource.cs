/*
 * A collectible that adds amount of resource to the touching player's resource manager and then
 * destroys itself, playing a gold sound for money. Items marked inWater are picked up only by
 * swimming players. With createRipples on, it spawns a ripple in rippleColor every 2.5 seconds of
 * unpaused time, except for money while ResourceManager.gold is 25 or more.
 */
using UnityEngine;

public class PickUpResource : MonoBehaviour {
    public ResourceType resource;
    public int amount;

    TintScript tint;

    public bool inWater;

    public bool createRipples;
    float rippleTimeCounter;
    public Clr rippleColor;

    private void Start() {
        tint = GetComponent<TintScript>();
    }

    private void Update() {
        // The counter advances only while timeSpeed is above 0, so pausing holds the ripple timer.
        rippleTimeCounter += Game.timeSpeed > 0 ? Game.dtPure : 0;
        if(createRipples && rippleTimeCounter >= 2.5f) {
            rippleTimeCounter = 0;
            if(resource != ResourceType.money || ResourceManager.gold < 25) {
                WaterRipple ripple = WaterRipple.create(transform.position, 0, 1, 10, 30);
                ripple.GetComponent<TintScript>().selfColor = Colorr.read(rippleColor);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            PlayerScript player = other.GetComponent<PlayerScript>();
            if (!inWater || player.swimming) {
                player.resourceManager.add(resource, amount);

                if (resource == ResourceType.money)
                    WelnoriaAudioSource.PlayInstance(AudioResources.instance.pickUpGold, AudioType.Effect, null);

                Destroy(gameObject);
            }
            player = null;
        }
    }
}
