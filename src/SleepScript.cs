/*
 * Lets a player fall asleep by holding the Interact on this object. While it is held, the player's
 * sleepTimeCounter grows, and after period seconds the player sleeps once per hold. The
 * interaction stays disabled until energy is on. Until the first sleep, the bed stored in instance
 * emits a green ripple about every second.
 */
using UnityEngine;

public class SleepScript : MonoBehaviour {

    public static SleepScript instance;
    public bool lastUseControl;
    public static float period = 2f; //seconds to sleep automatically.

    private float rippleTime;

    public Interact interact;

 void Awake() {
        SleepScript.instance = this;
    }

    void Start()
    {

        interact = GetComponent<Interact>();
        interact.doableWhileSleeping = true;
        interact.doableWhileSwimming = false;
        interact.enabled = ResourceManager.isEnergyOn;
    }

    

    void Update()
    {
        if (!interact.enabled) {
            interact.enabled = ResourceManager.isEnergyOn;

        } else if (interact.player != null && !interact.player.sleeping)
        {
            // The tutorial hint shows while energy is below InteractTutorialLevel.
            interact.tutorialOn = interact.player.resourceManager.energy < ResourceManager.InteractTutorialLevel;

            if (interact.ing)
            {
                // lastUseControl marks that this hold already put the player to sleep. It clears
                // when interact.ed is set, so a later hold can count again.
                if (lastUseControl)
                {


                    if (interact.ed)
                    {
                        lastUseControl = false;
                        interact.mouseWasHere = false;
                    }
                }
                else if (!lastUseControl)
                {
                    instance = this;
                    // The player is held still for every frame of the hold.
                    interact.player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                    // Below AlarmLevel the counter grows four times faster: with period 2, falling
                    // asleep takes 0.5 dtPure seconds instead of 2.
                    if (!interact.player.sleeping && interact.player.resourceManager.energy < ResourceManager.AlarmLevel)
                    {
                        interact.player.sleepTimeCounter += 4 * Game.dtPure;
                    }
                    else
                    {
                        interact.player.sleepTimeCounter += Game.dtPure;
                    }

                    if (interact.player.sleepTimeCounter >= period)
                    {
                        interact.player.sleepControlled = true;
                        interact.player.sleep(this);
                        interact.player.sleepTimeCounter = 0;
                        lastUseControl = true;

                        if (!GameState.sleptForTheFirstTime)
                        {
                            GameState.sleptForTheFirstTime = true;
                        }

                    }
                }
            }
            else
            {
                // On release, only the bed in instance resets the shared counter, so other beds do
                // not cancel its progress.
                if (instance == this)
                {
                    interact.player.sleepTimeCounter = 0;

                }
                sleepForFirstTimeHandler();
            }
        }
        else
        {
            // With no player, or a sleeping one, a bed parented directly to the boat reclaims
            // instance, so the first-sleep ripples appear there.
            if (instance != this && BoatScript.instance.transform == transform.parent)
            {
                instance = this;
            }
            sleepForFirstTimeHandler();
        }
    }


    private void sleepForFirstTimeHandler()
    {

        //sleeping camrea!

        if (instance == this && !GameState.sleptForTheFirstTime && !Game.fullBoatMode && Game.timeSpeed != 0)
        {

            // rippleTime advances only while timeSpeed is positive; paused or zero speed freezes
            // the ripple cadence.
            rippleTime += Game.timeSpeed > 0 ? Game.dtPure : 0;

            if (rippleTime > 1f)
            {
                rippleTime = 0;
                WaterRipple r = WaterRipple.create(transform.position, 1, 1, 20, 20);
                r.GetComponent<TintScript>().selfColor = Game.color00Green;
                r.transform.parent = transform;
            }
        }
    }
}
