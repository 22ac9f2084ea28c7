using UnityEngine;

public class AddToBoatItems : MonoBehaviour
{
    public BoatItem boatItem;
    public int howManyBoatItems = 1;
    public bool disappearAfterInteract;

    private float rippleTimeCounter;

    public Clr rippleColor;

    private Interact interact;
    // Use this for initialization
    void Start()
    {
        interact = GetComponent<Interact>();
    }

    // Update is called once per frame
    void Update()
    {
        // This runs on every frame interact.ed is true, so the items are added again on each such frame
        // unless the object disappears.
        if (interact.ed)
        {
            BoatScript.addToItems(boatItem, howManyBoatItems);
            if (disappearAfterInteract)
            {
                WelnoriaAudioSource.PlayInstance(AudioResources.instance.pickUpBoatObject, AudioType.Effect, null);
                gameObject.SetActive(false);
            }
        }
        else if (Game.timeSpeed > 0f)
        {
            // Ripples pause while time is stopped. One spawns per 2.5 s of dtPure, and any time
            // past 2.5 s is dropped on reset.
            rippleTimeCounter += Game.dtPure;
            if (rippleTimeCounter >= 2.5f)
            {
                rippleTimeCounter = 0f;
                var ripple = WaterRipple.create(transform.position, 0, 1f, 10f, 30f);
                ripple.GetComponent<TintScript>().selfColor = Colorr.read(rippleColor);
            }
        }
    }
}
