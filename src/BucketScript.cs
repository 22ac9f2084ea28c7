/*
 * Controls a water bucket whose opacity shows the shared ResourceManager.water level. The last
 * bucket a player touched becomes the static instance, and only that bucket refills during a
 * storm. A player using it through Interact drinks each frame, and other players in reach drink by
 * pressing interact.
 */
using UnityEngine;

public class BucketScript : MonoBehaviour
{
    public TintScript bucketWater;
    public static BucketScript instance;

    public bool playerHolding;

    public Interact interact;

    void Awake()
    {
        instance = this;
        interact = GetComponent<Interact>();
    }

    void Start()
    {

    }

    void Update()
    {
        // For example, water 50 gives alpha 0.5.
        bucketWater.selfColor = new Color(bucketWater.selfColor.r, bucketWater.selfColor.g, bucketWater.selfColor.b, ResourceManager.water / 100);

        if (interact.player != null)
        {
            interact.tutorialOn = interact.player.resourceManager.thirst < ResourceManager.InteractTutorialLevel;
            if (interact.ing)
            {
                interact.player.drinkWaterFromBucket();
            }
        }

        if (instance == this && Storm.instance != null && ResourceManager.water < 100)
            ResourceManager.water += Game.dt;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            instance = this;
            PlayerScript player = other.GetComponent<PlayerScript>();
            // This serves players other than the one holding Interact, when they press interact
            // and Interact allows them.
            if (interact.player != player && player.pressingInteract(null, false) && interact.playerAble(player))
            {
                player.drinkWaterFromBucket();
            }
        }
    }

}
