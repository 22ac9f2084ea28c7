/*
 * Reads one player's input each frame from joystick, d-pad, keyboard or mouse, moves a Rigidbody2D
 * with it, and runs the player's survival loop through the attached ResourceManager: breath,
 * hunger, thirst, energy, sleep and death. Update gathers axes and the interact button, then
 * handles capture, breathing, resource drain, death, the magic menu and oar syncing, and moves the
 * player on land. FixedUpdate refreshes the boat, island and cave counts, toggles swimming through
 * onBoatOrLandHandler, and moves the player while swimming, because in water movement is a force.
 * Other scripts ask this class whether interact was pressed or held through the query methods, and
 * they register oars each frame with addOar. Game.instance.players holds all players and is read
 * to decide shared outcomes such as fast sleep time and the dead screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Selects which input sources this player reads; Everything accepts joystick, d-pad, keyboard
    /// and mouse together, and Mouse reads no axes or buttons in Update.
    /// </summary>
    public enum Controller
    {
        Everything, Mouse, Keyboard, Controller
    }
    /// <summary>
    /// Set in Awake, so with several players it holds whichever PlayerScript woke last.
    /// </summary>
    public static PlayerScript instance;
    //----------------------------------------------------------------
    public Interact interactObject;
    public Controller controller;
    /// <summary>
    /// Passed to InputStr to pick this player's joystick, d-pad and split-keyboard axis and button
    /// names.
    /// </summary>
    public int controllerId;
    [Space(10)]
    public float horizontalAxisRaw;
    public float verticalAxisRaw;
    public float horizontalAxis;
    public float verticalAxis;
    /// <summary>
    /// True while the interact button is held this frame; a Mouse controller never sets it, so it
    /// stays false.
    /// </summary>
    private bool _pressingInteract;
    /// <summary>
    /// True only on the first frame of a press, found by comparing with _pressingInteract of the
    /// previous frame.
    /// </summary>
    private bool _justPressedInteract;
    private bool _pressingInteractOld;

    public WelnoriaUIManager uiManager;

    //Access to resourceManager is via the resourceManager property
    private ResourceManager _resourceManager;
    /// <summary>
    /// Fetches and initialises the ResourceManager on first read, so code that runs before Start
    /// can still use it. A component set here is initialised too, unless it is already the one
    /// held.
    /// </summary>
    public ResourceManager resourceManager
    {
        get
        {
            if (_resourceManager == null)
            {
                _resourceManager = GetComponent<ResourceManager>();
                _resourceManager.Init();
            }
            return _resourceManager;

        }
        set
        {
            // Start assigns the same component the getter may already have fetched, and this check
            // keeps Init from running on it a second time.
            if (_resourceManager != value)
            {
                _resourceManager = value;
                _resourceManager.Init();
            }
        }
    }
    //-------------- Settings -------------------------------
    public float SPEED;
    /// <summary>
    /// Marks that there is no walk target; walkingToPosition is compared against it to decide
    /// whether to keep auto-walking.
    /// </summary>
    private static Vector3 nullVector = new Vector3(-10000, -10000, -10000);
    public const float ResourceBurnRate = 0.25f;
    /// <summary>
    /// After a mouse press held longer than this many seconds, the remembered walk target is
    /// dropped once the button is released.
    /// </summary>
    private static float MaxMousePressTimeForAction = 0.3f;
    //-------------- Stats -------------------------------
    public bool eating;
    public bool ateSomething;
    public bool swimming;
    public bool sleeping;
    public bool sleepControlled;
    public LadderScript climbingLadder;
    /// <summary>
    /// onIsland and inCave are the settled counts; the PerFrame fields collect counts during one
    /// physics step and the DifferentCounter fields time how long the two disagree.
    /// </summary>
    public int onIsland;
    private int islandPerFrame;
    private float islandCountDifferentCounter;
    public int onBoat;
    private int boatPerFrame;
    private float boatCountDifferentCounter;
    public int inCave;
    public int inCavePerFrame;
    private float inCaveDifferentCounter;
    public bool isDead;

    public Rigidbody2D body;
    private Animator animator;
    public float sleepTimeCounter;
    public Gender attractedTo;
    private Person person;
    private float mousePressLength;
    public GameObject magicMenu;
    public List<Magic> knownMagic;
    public bool mouseIsHere;
    private float mousePressTime;
    private float autoWalkCancelCounter;
    /// <summary>
    /// Seconds of auto-walk toward a clicked point before giving up on reaching it.
    /// </summary>
    private float AutoWalkCancelTime = 5.0f;

    /// <summary>
    /// A magic timer below its period means the effect is running; it counts up by frame time until
    /// it reaches the period and stops. Both start at the period, so no effect runs at spawn.
    /// </summary>
    public const float MoveFasterMagicPeriod = 60f;
    public const float NoBreathingMagicPeriod = 60f;
    public float moveFasterMagic = MoveFasterMagicPeriod;
    public float noBreathingMagic = NoBreathingMagicPeriod;

    //-----------Oars ---------------------------------------

    private List<OarScript> oars;
    /// <summary>
    /// Rebuilt every Update from the oars registered through addOar since the previous Update.
    /// </summary>
    public int oarCount;
    public float oarAngle;

    public Cave caveTriggerStay;

    //-----------Boat Swimming ---------------------------------------
    private const int MaxFramesBeforeSwim = 3;
    /// <summary>
    /// Counts consecutive qualifying checks in onBoatOrLandHandler before swim() toggles;
    /// checkBeforeSwim allows one count per Update.
    /// </summary>
    private int framesBeforeSwim;
    private bool checkBeforeSwim;

    //-----------Death---------------------------------------
    private float dragWhenAlive;
    private SleepScript sleepScript;

    public WelnoriaAudioSource drinkSound;
    public WelnoriaAudioSource collectWaterSound;
    public WelnoriaAudioSource eatFoodSound;
    //------------DISABLE if the player is interacting with UI or something
    public bool forceDisableControl;

    /// <summary>
    /// Set in Update and read in MoveControl; the FixedUpdate call while swimming uses the value
    /// from the latest Update.
    /// </summary>
    private bool callMoveControl;
    private bool interactingWithOars;
    private DeadReason deadReason;

    void Awake()
    {
        // Components are cached here so Start and other scripts' Start methods can use body,
        // person and animator.
        instance = this;
        animator = GetComponent<Animator>();
        person = GetComponent<Person>();
        body = GetComponent<Rigidbody2D>();
        deadReason = DeadReason.None;
    }
    // Use this for initialization
    void Start()
    {
        playAnimation("PersonStill");
        // Goes through the property setter, so Init runs only if the getter has not already
        // fetched this component.
        resourceManager = GetComponent<ResourceManager>();

        uiManager = GetComponent<WelnoriaUIManager>();
        // Registers this player in the shared slot that matches its GameObject name; a player with
        // any other name gets no slot and is ignored by the all-players loops.
        if (name == "Player0")
        {
            Game.instance.players[0] = this;
        }
        else if (name == "Player1")
        {
            Game.instance.players[1] = this;
        }
        else if (name == "Player2")
        {
            Game.instance.players[2] = this;
        }
        else if (name == "Player3")
        {
            Game.instance.players[3] = this;
        }

        oars = new List<OarScript>();
        SpriteEffect.make(Effect.MotionBlur, gameObject, false, false, null, Vector2.zero, 0.1f, false, true); //It's here because it reads player.body.drag

        // Makes the next MoveControl call recompute body drag.
        updateDrag = true;
    }

    public void undie()
    {
        playAnimation("PersonStill");
        body.drag = dragWhenAlive;
        isDead = false;
    }
    /// <summary>
    /// Below 30 in any of hunger, thirst or energy counts as alarming; MoveControl then slows
    /// movement to 75% and halves the animation speed.
    /// </summary>
    public bool alarmingNeeds()
    {
        return resourceManager.hunger < 30 || resourceManager.thirst < 30 || resourceManager.energy < 30;
    }
    // Update is called once per frame
    void Update()
    {
        horizontalAxisRaw = 0;
        verticalAxisRaw = 0;
        horizontalAxis = 0;
        verticalAxis = 0;
        //--------controllers
        if (controller != Controller.Mouse)
        {
            _pressingInteract = false;
            // First source with non-zero input wins: joystick plus d-pad, then the shared keyboard
            // axes for fewer than two keyboard players, then this player's own keyboard axes.
            // Joystick and d-pad are summed, so a value can reach 2; MoveControl caps the length
            // at 1.
            if ((controller == Controller.Everything || controller == Controller.Controller) 
                && (Input.GetAxisRaw(InputStr.HorizontalJoystick(controllerId)) != 0 || Input.GetAxisRaw(InputStr.VerticalJoystick(controllerId)) != 0 
                || Input.GetAxisRaw(InputStr.HorizontalDpad(controllerId)) != 0 || Input.GetAxisRaw(InputStr.VerticalDpad(controllerId)) != 0))
            {
                horizontalAxisRaw = Input.GetAxisRaw(InputStr.HorizontalJoystick(controllerId)) + Input.GetAxisRaw(InputStr.HorizontalDpad(controllerId));
                verticalAxisRaw = Input.GetAxisRaw(InputStr.VerticalJoystick(controllerId)) + Input.GetAxisRaw(InputStr.VerticalDpad(controllerId));
            }
            else if ((controller == Controller.Everything || controller == Controller.Keyboard)
                && Menu.numberOfKeyboardPlayers < 2 && (Input.GetAxisRaw(InputStr.Horizontal) != 0 || Input.GetAxisRaw(InputStr.Vertical) != 0))
            {
                horizontalAxisRaw = Input.GetAxisRaw(InputStr.Horizontal);
                verticalAxisRaw = Input.GetAxisRaw(InputStr.Vertical);
            }
            else if ((controller == Controller.Everything || controller == Controller.Keyboard)
                && Menu.numberOfKeyboardPlayers >= 2 && (Input.GetAxisRaw(InputStr.HorizontalKeyboard(controllerId)) != 0 || Input.GetAxisRaw(InputStr.VerticalKeyboard(controllerId)) != 0))
            {
                horizontalAxisRaw = Input.GetAxisRaw(InputStr.HorizontalKeyboard(controllerId));
                verticalAxisRaw = Input.GetAxisRaw(InputStr.VerticalKeyboard(controllerId));
            }
            //
            if ((controller == Controller.Everything || controller == Controller.Controller)
                && (Input.GetAxis(InputStr.HorizontalJoystick(controllerId)) != 0 || Input.GetAxis(InputStr.VerticalJoystick(controllerId)) != 0
                || Input.GetAxis(InputStr.HorizontalDpad(controllerId)) != 0 || Input.GetAxis(InputStr.VerticalDpad(controllerId)) != 0))
            {
                horizontalAxis = Input.GetAxis(InputStr.HorizontalJoystick(controllerId)) + Input.GetAxis(InputStr.HorizontalDpad(controllerId));
                verticalAxis = Input.GetAxis(InputStr.VerticalJoystick(controllerId)) + Input.GetAxis(InputStr.VerticalDpad(controllerId));
            }
            else if ((controller == Controller.Everything || controller == Controller.Keyboard)
                && Menu.numberOfKeyboardPlayers < 2 && (Input.GetAxis(InputStr.Horizontal) != 0 || Input.GetAxis(InputStr.Vertical) != 0))
            {
                horizontalAxis = Input.GetAxis(InputStr.Horizontal);
                verticalAxis = Input.GetAxis(InputStr.Vertical);
            }
            else if ((controller == Controller.Everything || controller == Controller.Keyboard)
                && Menu.numberOfKeyboardPlayers >= 2 && (Input.GetAxis(InputStr.HorizontalKeyboard(controllerId)) != 0 || Input.GetAxis(InputStr.VerticalKeyboard(controllerId)) != 0))
            {
                horizontalAxis = Input.GetAxis(InputStr.HorizontalKeyboard(controllerId));
                verticalAxis = Input.GetAxis(InputStr.VerticalKeyboard(controllerId));
            }

            //----
            if ((controller == Controller.Everything || controller == Controller.Controller) && Input.GetButton(InputStr.InteractJoystick(controllerId)))
            {
                _pressingInteract = true;
            }
            else if ((controller == Controller.Everything || controller == Controller.Keyboard) && Menu.numberOfKeyboardPlayers < 2 && Input.GetButton(InputStr.Interact))
            {
                _pressingInteract = true;
            }
            else if ((controller == Controller.Everything || controller == Controller.Keyboard) && Menu.numberOfKeyboardPlayers >= 2 && Input.GetButton(InputStr.InteractKeyboard(controllerId)))
            {
                _pressingInteract = true;
            }
        }
        // Example: held on frames 1 to 3 gives true on frame 1 only, because on frame 2 the stored
        // value is already true.
        _justPressedInteract = !_pressingInteractOld && _pressingInteract;
        _pressingInteractOld = _pressingInteract;
        //-----
        callMoveControl = false;
        if (!isDead)
        {
            person.animatorSpeed = 1;
            // Movement is allowed only off ladders, awake and not force-disabled. A capturing
            // interact stops the body, clears the walk target and sets
            // interactCaptureEndCancelWalk so a still-held mouse does not start walking until it
            // is released.
            if (climbingLadder == null && !sleeping && !forceDisableControl)
            {
                if (interactObject == null || !interactObject.capturePlayer)
                {
                    callMoveControl = true;
                }
                else
                {
                    playAnimation("PersonStill");
					interactCaptureEndCancelWalk = true;
                    body.velocity = Vector2.zero;
                    walkingToPosition = nullVector;
                }
            }
            else if (climbingLadder != null)
            {
                playAnimation("PersonWalking");
            }
            //Breathing
            if (interactObject == null || !interactObject.capturePlayer)
            {
                if (swimming)
                {
                    if (noBreathingMagic < NoBreathingMagicPeriod)
                    {
                        noBreathingMagic += Game.dt;
                    }
                    else
                    {
                        resourceManager.breath -= Game.dt * 100.0f / 40.0f;
                    }
                }
                else
                {
                    resourceManager.breath = 100;
                }
            }
            //resourceManager
            if (sleeping)
            {
                // Controlled sleep drains thirst 0.25 and hunger 0.17 per unit of Game.dtResource,
                // against 0.75 and 0.33 for collapse sleep; nothing drains while any NPC is
                // talking.
                if (sleepControlled)
                {
                    if (NPC.noOfCurrentlyTalkingNPCs() == 0)
                    {
                        resourceManager.addWithoutCue(ResourceType.thirst, -Game.dtResource * 0.25f);
                        resourceManager.addWithoutCue(ResourceType.hunger, -Game.dtResource * 0.17f);
                    }
                    // The press that started sleep on a bed leaves lastUseControl set, so it does
                    // not count toward waking; a fresh press clears it and then holding interact
                    // for SleepScript.period wakes the player.
                    if (justPressedInteract() && sleepScript != null && sleepScript.lastUseControl)
                    {
                        sleepScript.lastUseControl = false;
                    }
                    if (pressingInteract() && (sleepScript == null || !sleepScript.lastUseControl))
                    {
                        sleepTimeCounter += Game.dtPure;
                        if (sleepTimeCounter >= SleepScript.period)
                        {
                            sleepTimeCounter = 0;
                            // sleep toggles, so here it wakes the player, and passing the bed
                            // marks its lastUseControl again so the waking press does not restart
                            // sleep.
                            sleep(sleepScript);
                            sleepScript = null;
                        }
                    }
                    else
                    {
                        sleepTimeCounter = 0;
                    }
                }
                else
                {
                    if (NPC.noOfCurrentlyTalkingNPCs() == 0)
                    {
                        resourceManager.addWithoutCue(ResourceType.thirst, -Game.dtResource * 0.75f);
                        resourceManager.addWithoutCue(ResourceType.hunger, -Game.dtResource * 0.33f);
                    }
                }
                resourceManager.add(ResourceType.energy, Game.dt);

                // sleep() toggles off here. Wake rules, in order: entering water always wakes; bed
                // sleep wakes at 100 energy; collapse sleep wakes at 40; otherwise hunger or
                // thirst below 30 wakes once energy reaches 30.
                if (swimming)
                {
                    sleep();
                }
                else if (sleepControlled && resourceManager.energy >= 100)
                {
                    sleep();
                }
                else if (!sleepControlled && resourceManager.energy >= 40)
                {
                    sleep();
                }
                else if (resourceManager.hunger < 30 || resourceManager.thirst < 30)
                {
                    if (resourceManager.energy >= 30)
                    {
                        sleep();
                    }
                }
            }
            else
            {
                if (NPC.noOfCurrentlyTalkingNPCs() == 0)
                {
                    // Awake drain per unit of Game.dtResource is 0.075 energy, 0.125 thirst and
                    // 0.1 hunger; thirst empties from 100 after 800 units.
                    resourceManager.addWithoutCue(ResourceType.energy, -Game.dtResource * 0.3f * ResourceBurnRate);
                    resourceManager.addWithoutCue(ResourceType.thirst, -Game.dtResource * 0.5f * ResourceBurnRate);
                    resourceManager.addWithoutCue(ResourceType.hunger, -Game.dtResource * 0.4f * ResourceBurnRate);
                }
                // Running out of energy forces collapse sleep, which wakes at 40 energy.
                if (resourceManager.energy <= 0)
                {
                    sleepControlled = false;
                    sleep();
                }
            }
            //Death
            if (resourceManager.thirst <= 0)
            {

                WelnoriaAnalytics.CustomEvent("playerDeath", new Dictionary<string, object>()
                {
                    {"causeOfDeath", "thirst" }, {"saveSlot" , GameState.saveSlot}, {"time" , Game.time }, {"fullBoatMode" , Game.fullBoatMode }, {"noOfPlayers" , Game.noOfPlayers}
                });

                if (Game.fullBoatMode)
                {
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop", Game.time);
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop:thirst", Game.time);
                }
                else
                {
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeath", Game.time);
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeath:thirst", Game.time);
                }

                die(DeadReason.Thirst);
            }
            else if (resourceManager.hunger <= 0)
            {
                
                WelnoriaAnalytics.CustomEvent("playerDeath", new Dictionary<string, object>()
                {
                    {"causeOfDeath", "hunger" }, {"saveSlot" , GameState.saveSlot}, {"time" , Game.time }, {"fullBoatMode" , Game.fullBoatMode }, {"noOfPlayers" , Game.noOfPlayers}
                });

                if (Game.fullBoatMode)
                {
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop", Game.time);
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop:hunger", Game.time);
                }
                else
                {
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeath", Game.time);
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeath:hunger", Game.time);
                }

                die(DeadReason.Hunger);
            }
            else if (resourceManager.breath <= 0)
            {

                WelnoriaAnalytics.CustomEvent("playerDeath", new Dictionary<string, object>()
                {
                    {"causeOfDeath", "breath" }, {"saveSlot" , GameState.saveSlot}, {"time" , Game.time }, {"fullBoatMode" , Game.fullBoatMode }, {"noOfPlayers" , Game.noOfPlayers}
                });

                if (Game.fullBoatMode)
                {
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop", Game.time);
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeathCoop:breath", Game.time);
                }
                else
                {
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeath", Game.time);
                    WelnoriaAnalytics.GameAnalyticsEvent("playerDeath:breath", Game.time);
                }

                die(DeadReason.Breath);
            }
            //walking to position
            if (controller == Controller.Mouse || controller == Controller.Everything)
            {
                // mousePressLength restarts on press and grows while the button is held;
                // shortMousePress compares it on release.
                if (Game.mouseDown)
                {
                    mousePressLength = 0;
                }
                else if (Game.mouse)
                {
                    mousePressLength += Game.dtPure;
                }
            }
            //
            if (pressedMagicButton())
            {
                handleMagicButton();
            }
            //oarCount
            oarCount = 0;
            // The first live oar's z angle is copied to every later oar so they row together.
            // interactingWithOars is recomputed only when oars are registered and otherwise keeps
            // its last value.
            if (oars.Count > 0)
            {
                oarAngle = 0;
                interactingWithOars = false;
                for (int i = 0; i < oars.Count; i++)
                {
                    if (oars[i] != null)
                    {
                        if (oars[i].interact.ing)
                        {
                            interactingWithOars = true;
                        }
                        oarCount++;
                        if (oarCount > 1)
                        {
                            oars[i].oar.transform.localEulerAngles = Vector3.forward * oarAngle;
                        }
                        else
                        {
                            oarAngle = oars[i].oar.transform.localEulerAngles.z;
                        }
                    }
                }
            }
            // Oars must call addOar again before the next Update to stay counted.
            oars.Clear();
        }
        else
        {
            // The dead player's press is read with dontCareIfDead; it is ignored while the loading
            // screen shows, and only when every registered player is dead does it open the dead
            // screen with this player's cause.
            if (justPressedInteract(null, true) && !CameraScript.instance.loadingBlackScreen.gameObject.activeSelf)
            {
                bool allPlayersAreDead = true;
                for (int i = 0; i < Game.instance.players.Length; i++)
                {
                    if (Game.instance.players[i] != null && !Game.instance.players[i].isDead)
                    {
                        allPlayersAreDead = false;
                        break;
                    }
                }

                if (allPlayersAreDead)
                {
                    WelnoriaAnalytics.CustomEvent("allPlayersAreDeadReset", new Dictionary<string, object>()
                    {
                         {"saveSlot" , GameState.saveSlot}, {"time" , Game.time }, {"fullBoatMode" , Game.fullBoatMode }, {"noOfPlayers" , Game.noOfPlayers}
                    });
                    if (Game.fullBoatMode)
                    {
                        WelnoriaAnalytics.GameAnalyticsEvent("allPlayersAreDeadResetCoop", Game.time);
                    }
                    else
                    {
                        WelnoriaAnalytics.GameAnalyticsEvent("allPlayersAreDeadReset", Game.time);
                    }

                    Game.deadScreen(deadReason);
                }
            }
        }
        //OnBoatOrLandHandler - for swimming
        if (framesBeforeSwim > 0)
        {
            onBoatOrLandHandler();
        }
        // Re-arms the handler so it counts at most one check until the next Update.
        checkBeforeSwim = true;
        //
        eating = false;
        ateSomething = false;
        // On land velocity is set directly each frame; swimming movement runs in FixedUpdate
        // because it uses AddForce.
        if (!swimming)
        {
            MoveControl(Game.dt);
        }
    }

    void FixedUpdate()
    {
        //OnBoat counter
        if (BoatScript.instance == null || !BoatScript.instance.playersOnBoat.Contains(this))
        {
            onBoat = 0;
            onBoatOrLandHandler();
        }
        else if (BoatScript.instance != null && BoatScript.instance.playersOnBoat.Contains(this))
        {
            onBoat = Mathf.Max(1, onBoat);
            onBoatOrLandHandler();
        }
        //
        if (islandPerFrame != onIsland)
        {
            islandCountDifferentCounter += Game.dtPhysicsPure;
            if (islandCountDifferentCounter > 0.25f || islandPerFrame > onIsland)
            {
                onIsland = islandPerFrame;
                islandCountDifferentCounter = 0;
                onBoatOrLandHandler();
            }
        }
        else
        {
            islandCountDifferentCounter = 0;
        }
        // Zeroed so the next step's count starts fresh.
        islandPerFrame = 0;
        // The cave count uses the same 0.25 s rule and then re-tints the player for
        // caveTriggerStay.
        if (inCavePerFrame != inCave)
        {
            inCaveDifferentCounter += Game.dtPhysicsPure;
            if (inCaveDifferentCounter > 0.25f || inCavePerFrame > inCave)
            {
                inCave = inCavePerFrame;
                inCaveDifferentCounter = 0;
                inCaveHandler(caveTriggerStay);
            }
        }
        else
        {
            inCaveDifferentCounter = 0;
        }
        inCavePerFrame = 0;
        //
        body.isKinematic = climbingLadder != null;
        if (swimming)
        {
            MoveControl(Game.dtPhysics);
        }
    }
    /// <summary>
    /// When keys or stick move the player and interact is not held, the mouse hover flags on the
    /// current interact are cleared so a mouse-started interaction does not carry on.
    /// </summary>
    private void cancelInteract()
    {
        if (interactObject != null && !pressingInteract())
        {
            interactObject.mouseWasHere = false;
            interactObject.mouseWasHereEd = false;
        }
    }

    /// <summary>
    /// Raising drag to 1000 stops the body in place; the old drag is kept for undie. If another
    /// registered player is still alive the co-op death menu opens instead of waiting for the dead
    /// screen.
    /// </summary>
    public void die(DeadReason deadReason)
    {
        this.deadReason = deadReason;
        playAnimation("PersonLying");
        dragWhenAlive = body.drag;
        body.drag = 1000;
        isDead = true;
        bool allPlayersAreDead = true;
        for (int i = 0; i < Game.instance.players.Length; i++)
        {
            if (Game.instance.players[i] != null && !Game.instance.players[i].isDead)
            {
                allPlayersAreDead = false;
                break;
            }
        }

        if (!allPlayersAreDead)
        {
            CoopPlayerDiedMenu.instance.gameObject.SetActive(true);
        }
    }

    public bool InteractingWithOars()
    {
        return interactingWithOars;
    }

    private Vector3 walkingToPosition = nullVector;

    /// <summary>
    /// True on the release frame of a press held for at most 0.2 s, never while paused.
    /// </summary>
    public bool shortMousePress()
    {
        if (Game.paused)
        {
            return false;
        }
        if ((controller == Controller.Mouse || controller == Controller.Everything) && Game.mouseUp && mousePressLength <= 0.2f)
        {
            return true;
        }
        return false;
    }

	private bool interactCaptureEndCancelWalk;

    /// <summary>
    /// Sets movement, drag, facing and animation for one step of length GAME_DT; Update passes
    /// Game.dt on land and FixedUpdate passes Game.dtPhysics in water.
    /// </summary>
    void MoveControl(float GAME_DT)
    {
        if (!isDead && climbingLadder == null && !sleeping && !forceDisableControl)
        {

        }
        else
        {
            return;
        }
        if (!callMoveControl)
        {
            return;
        }
		float animatorResetSpeed = 1;
        float speed = SPEED;
        if (moveFasterMagic < MoveFasterMagicPeriod)
        {
            // Speed boost fades linearly: with the timer at 0 speed doubles, at 30 it is 1.5
            // times, and at 60 the boost ends.
            speed = speed * (1 + ((MoveFasterMagicPeriod - moveFasterMagic) / MoveFasterMagicPeriod));
            moveFasterMagic += GAME_DT;
        }

        if (interactObject != null)
        {
            if (interactObject.ing)
            {
                walkingToPosition = nullVector;
            }
        }
        // mousePressTime times the current press in GAME_DT; release also lifts the post-capture
        // walk block.
        if (Game.mouseDown)
        {
            mousePressTime = 0;
        }
        else if (Game.mouse)
        {
            mousePressTime += GAME_DT;
        }
		//CancelInteractEndCancelWalk
		else if(Game.mouseUp)
		{
			interactCaptureEndCancelWalk = false;
		}
        Vector2 vt = Vector2.zero;
        float maxvt = 1.0f;
        // Keys or stick win over the mouse and drop any walk target. maxvt is the input length
        // capped at 1: a diagonal (1, 1) of length 1.41 gives 1, a half-tilted stick gives 0.5 and
        // also halves the animation speed.
        if ((controller == Controller.Everything || controller == Controller.Keyboard || controller == Controller.Controller) && (horizontalAxisRaw != 0 || verticalAxisRaw != 0))
        {

            walkingToPosition = nullVector;
            vt = new Vector2(horizontalAxisRaw, verticalAxisRaw);

            maxvt = Mathf.Min(1, Geometry.lengthOfVector2(vt));
            animatorResetSpeed = maxvt;
            cancelInteract();
        }
        else if ((controller == Controller.Everything || controller == Controller.Mouse) && Game.mouse && !MousePosition.uiPress && !interactCaptureEndCancelWalk)
        {
            // While the mouse is held off the UI the target follows the cursor and the 5 s give-up
            // timer restarts. Within 0.2 units the player stops; otherwise the unit direction is
            // written into the axes.
            walkingToPosition = new Vector3(MousePosition.x, MousePosition.y, transform.position.z);
            autoWalkCancelCounter = AutoWalkCancelTime;
            vt = new Vector2(MousePosition.x - transform.position.x, MousePosition.y - transform.position.y);
            if (Geometry.lengthOfVector2(vt) <= 0.2f)
            {
                vt = Vector2.zero;
                horizontalAxis = 0;
                verticalAxis = 0;
                horizontalAxisRaw = 0;
                verticalAxisRaw = 0;
            }
            else
            {
                vt = Geometry.normalizeVector2(vt, 1.0f);
                horizontalAxis = vt.x;
                verticalAxis = vt.y;
                horizontalAxisRaw = vt.x;
                verticalAxisRaw = vt.y;
            }
        }
        else if (walkingToPosition != nullVector)
        {
            // After release the player keeps walking to the last target, unless the press lasted
            // over 0.3 s, until within 0.2 units or until 5 s of GAME_DT run out.
            if (mousePressTime > MaxMousePressTimeForAction)
            {
                walkingToPosition = nullVector;
            }
            else
            {
                vt = new Vector2(walkingToPosition.x - transform.position.x, walkingToPosition.y - transform.position.y);
                if (Geometry.lengthOfVector2(vt) <= 0.2f)
                {
                    vt = Vector2.zero;
                    walkingToPosition = nullVector;
                }
                autoWalkCancelCounter = autoWalkCancelCounter - GAME_DT;
                if (autoWalkCancelCounter <= 0)
                {
                    walkingToPosition = nullVector;
                }
            }

        }
        float swimSpeedCoef = 1;
        if (swimming)
        {
            // Force per step needs a far larger scale than a set velocity, hence the 50 in water.
            swimSpeedCoef = 50;
            // Ripples spawn at random only at normal or faster time and while moving with input
            // length over 0.5.
            if (Game.timeSpeed >= 1.0f && Random.Range(0.0f, 1.0f) * GAME_DT < 0.001f && Geometry.lengthOfVector2(vt) > 0.5f)
            {
                WaterRipple.create(transform.position, Random.Range(1, 3), 0.5f, 10, 10);
            }
        }
        bool alarm = alarmingNeeds();
        // Final length is maxvt times swim factor times speed times Game.timeSpeed. Example: SPEED
        // 2, full input, land, timeSpeed 1 gives 2, or 1.5 when needs are alarming.
        vt = Geometry.normalizeVector2(vt, maxvt * swimSpeedCoef * (alarm ? speed * 0.75f : speed) * Game.timeSpeed);

        if (Game.paused || magicMenu.activeSelf)
        {
            vt = Vector2.zero;
        }

        if (swimming)
        {
            if (Game.paused || magicMenu.activeSelf)
            {
                body.velocity = Vector2.zero;
            }
            else
            {
                body.AddForce(vt * GAME_DT);
            }
        }
        else
        {
            body.velocity = vt;
        }
        // Drag is recomputed only when updateDrag is set, in Start and on each swim toggle, from
        // the swim factor, speed and time rates.
        if (updateDrag)
        {
            body.drag = swimSpeedCoef * speed * Game.dtPhysicsPure * Game.timeSpeedNew * 0.5f;
            updateDrag = false;
        }

        //Animation and angle
        Vector2 vw = body.velocity;
        float vlen = Geometry.lengthOfVector2(vw);
        float vwangle = Geometry.angleOfVector2(vw);
        if (vlen > 0.5f)
        {
            if (swimming)
            {
                playAnimation("PersonSwimming");
            }
            else
            {
                playAnimation("PersonWalking");
            }
            float dif = Geometry.differenceOfAnglesNegative(vwangle, transform.eulerAngles.z);
            body.angularVelocity = dif * 5;
        }
        else
        {
            body.angularVelocity = 0;
            if (swimming)
            {
                playAnimation("PersonSwimming");
            }
            else
            {
                playAnimation("PersonStill");
            }
        }
        // Animation runs at twice speed normally and at normal speed when needs are alarming, both
        // scaled by the stick tilt.
        if (alarm)
        {
            person.animatorSpeed = 1 * animatorResetSpeed;
        }
        else
        {
            person.animatorSpeed = 2 * animatorResetSpeed;
        }
    }
    /// <summary>
    /// Called for continuous eating: hunger rises 20 per second of Game.dt, and the sound plays
    /// only while hunger is under 100.
    /// </summary>
    public void eat()
    {
        resourceManager.add(ResourceType.hunger, Game.dt * 20);
        if (resourceManager.hunger < 100)
        {
            playEatFoodSound();
        }
        eating = true;
    }
    public void eatFish(FishScript fish)
    {
        if (!ateSomething)
        {
            ateSomething = true;
            // Food value scales with the fish's world scale: a fish of scale 1 gives 3.
            float foodValue = fish.transform.lossyScale.x * 3;
            eatAnything(foodValue);
            // Jumping fish are destroyed; others leave FishScript.allFishes and are deactivated.
            if (fish.jumpOverBoat)
            {
                Destroy(fish.gameObject);
            }
            else
            {
                FishScript.allFishes.Remove(fish);
                fish.gameObject.SetActive(false);
            }
        }
    }
    public void eatFruit(Fruit fruit)
    {
        if (!ateSomething)
        {
            ateSomething = true;
            float foodValue = fruit.transform.lossyScale.x * 1.5f;
            eatAnything(foodValue);
            Destroy(fruit.gameObject);
        }
    }
    public void eatAnything(float foodValue)
    {
        // Eats only if half the food still fits. Example: food 3 needs hunger below 98.5;
        // otherwise the four-second full warning is shown.
        if (resourceManager.hunger < 100 - foodValue * 0.5f)
        {
            WelnoriaAudioSource.PlayInstance(AudioResources.instance.eatFood, AudioType.Effect, transform, 1.0f, 1.0f);
            resourceManager.add(ResourceType.hunger, foodValue);
            eating = true;
        }
        else
        {
            ResourceManager.alertYouAreFullTimer = 4.0f;
        }
    }

    public bool updateDrag;
    /// <summary>
    /// Toggles swimming: entering water fades the body to 0.8 alpha and moves it to z 0.2, leaving
    /// restores alpha 1 and z -1. Splashes are muted during save loading, and drag is flagged for
    /// recompute.
    /// </summary>
    public void swim()
    {
        if (!swimming)
        {
            changeTintAlpha(0.8f);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0.2f);
            if (!GameState.loadInProgress)
            {
                WelnoriaAudioSource.PlayInstance(AudioResources.instance.splash, AudioType.Effect, null, 0.4f, 1.0f);
            }
            changeTintInWater(true);
        }
        else
        {
            changeTintAlpha(1.0f);
            transform.position = new Vector3(transform.position.x, transform.position.y, -1);
            if (!GameState.loadInProgress)
            {
                WelnoriaAudioSource.PlayInstance(AudioResources.instance.splash, AudioType.Effect, null, 0.2f, 1.0f);
            }
            changeTintInWater(false);
        }
        updateDrag = true;
        swimming = !swimming;
    }

    /// <summary>
    /// Sets the water tint flag on the six standing body parts; the lying parts are left alone.
    /// </summary>
    private void changeTintInWater(bool inWater)
    {
        Person person = GetComponent<Person>();
        TintScript ts;
        //Lit Color
        //LEFT ARM
        ts = person.armLeft.GetComponent<TintScript>();
        ts.inWater = inWater;
        //RIGHT ARM
        ts = person.armRight.GetComponent<TintScript>();
        ts.inWater = inWater;
        //LEFT LEG
        ts = person.legLeft.GetComponent<TintScript>();
        ts.inWater = inWater;
        //RIGHT LEG
        ts = person.legRight.GetComponent<TintScript>();
        ts.inWater = inWater;
        //BODY
        ts = person.body.GetComponent<TintScript>();
        ts.inWater = inWater;
        //EYES
        ts = person.eyes.GetComponent<TintScript>();
        ts.inWater = inWater;
    }

    /// <summary>
    /// Changes only the alpha of each part's own colour, lying parts included, keeping its RGB.
    /// </summary>
    private void changeTintAlpha(float alpha)
    {
        Person person = GetComponent<Person>();
        TintScript ts;
        //Lit Color
        //LEFT ARM
        ts = person.armLeft.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);
        //RIGHT ARM
        ts = person.armRight.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);
        //LEFT LEG
        ts = person.legLeft.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);
        //RIGHT LEG
        ts = person.legRight.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);
        //BODY
        ts = person.body.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);
        //EYES
        ts = person.eyes.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);
        //LYING
        ts = person.bodyLying.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);
        ts = person.eyesLying.GetComponent<TintScript>();
        ts.selfColor = new Color(ts.selfColor.r, ts.selfColor.g, ts.selfColor.b, alpha);

    }


    public void drinkWaterFromBucket()
    {
        // Needs water in the shared supply and room for a full sip. Example: at Game.dt 0.02
        // thirst must be at most 99; it gains 1 while the supply loses 0.2.
        if (ResourceManager.water > 0)
        {
            if (resourceManager.thirst <= 100 - 50 * Game.dt)
            {
                resourceManager.addWithoutCue(ResourceType.water, -10 * Game.dt);
                resourceManager.alpha(ResourceType.water, 1.0f);
                resourceManager.add(ResourceType.thirst, 50 * Game.dt);
                playDrinkSound();
            }
        }
    }

    /// <summary>
    /// Drinking from an unlimited source, with the same sip rule and rate as the bucket.
    /// </summary>
    public void drinkWaterFromSupply()
    {
        if (resourceManager.thirst <= 100 - 50 * Game.dt)
        {
            resourceManager.add(ResourceType.thirst, 50 * Game.dt);
            playDrinkSound();
        }
    }


    private void playDrinkSound()
    {
        // Starts a new sound only when the last one is gone or inactive, so repeated calls each
        // frame do not stack sounds; the two helpers below work the same way.
        if (drinkSound == null || !drinkSound.gameObject.activeSelf)
        {
            drinkSound = WelnoriaAudioSource.PlayInstance(AudioResources.instance.waterGulp, AudioType.Effect, transform, 1.0f, Random.Range(0.8f, 1.2f));
        }

    }

    public void playCollectWaterSound()
    {
        if (collectWaterSound == null || !collectWaterSound.gameObject.activeSelf)
        {
            collectWaterSound = WelnoriaAudioSource.PlayInstance(AudioResources.instance.collectWater, AudioType.Effect, transform, 1.0f, Random.Range(0.9f, 1.1f));
        }
    }

    public void playEatFoodSound()
    {
        if (eatFoodSound == null || !eatFoodSound.gameObject.activeSelf)
        {
            eatFoodSound = WelnoriaAudioSource.PlayInstance(AudioResources.instance.eatFood, AudioType.Effect, transform, 1.0f, Random.Range(0.9f, 1.1f));
        }
    }

    /// <summary>
    /// Toggles sleep. Waking sets time speed back to 1 for everyone; falling asleep sets 10 only if
    /// every registered player is asleep, so a lone sleeper in co-op keeps normal time.
    /// </summary>
    public void sleep(SleepScript _sleepScript = null)
    {
        if (_sleepScript != null)
        {
            sleepScript = _sleepScript;
            sleepScript.lastUseControl = true;
        }
        if (sleeping)
        {
            sleeping = false;
            Game.timeSpeed = 1;
            playAnimation("PersonStill");
        }
        else
        {
            sleeping = true;
            Game.timeSpeed = 10;
            for (int i = 0; i < Game.instance.players.Length; i++)
            {
                if (Game.instance.players[i] != null && !Game.instance.players[i].sleeping)
                {
                    Game.timeSpeed = 1;
                }
            }
            playAnimation("PersonLying");
            body.velocity = Vector2.zero;
        }
    }

    public Vector3 moveVectorRaw()
    {
        return new Vector3(horizontalAxisRaw, verticalAxisRaw, 0);
    }

    public Vector3 moveVector()
    {
        return new Vector3(horizontalAxis, verticalAxis, 0);
    }

    /// <summary>
    /// Without an interact: any fresh press, or a mouse press for mouse controllers. With one: it
    /// must be owned by this player and the player must be there or captured; the mouse counts
    /// while held over it or after its mouseWasHereEd flag.
    /// </summary>
    public bool justPressedInteract(Interact interact = null, bool dontCareIfDead = false)
    {
        if (Game.paused || magicMenu.activeSelf || (!dontCareIfDead && isDead))
        {
            return false;
        }
        if (interact == null)
        {
            if (controller == Controller.Everything)
            {
                return _justPressedInteract || Game.mouseDown;
            }
            else if (controller == Controller.Keyboard || controller == Controller.Controller)
            {
                return _justPressedInteract;
            }
            else if (controller == Controller.Mouse)
            {
                return Game.mouseDown;
            }
        }
        else
        {
            if (controller == Controller.Everything)
            {
                return interact.player == this && (interact.playerIsHere || interact.capturePlayer) && (_justPressedInteract || ((interact.mouseIsHere && Game.mouse) || interact.mouseWasHereEd));
            }
            else if (controller == Controller.Keyboard || controller == Controller.Controller)
            {
                return interact.player == this && (interact.playerIsHere || interact.capturePlayer) && _justPressedInteract;
            }
            else if (controller == Controller.Mouse)
            {
                return interact.player == this && (interact.playerIsHere || interact.capturePlayer) && ((interact.mouseIsHere && Game.mouse) || interact.mouseWasHereEd);
            }
        }
        return false;
    }

    /// <summary>
    /// Ignores the mouse; with an interact it also requires playerIsHere, so a capturing interact
    /// alone is not enough here.
    /// </summary>
    public bool justPressedInteractWithoutMouse(Interact interact = null, bool dontCareIfDead = false)
    {
        if (Game.paused || magicMenu.activeSelf || (!dontCareIfDead && isDead))
        {
            return false;
        }
        if (interact == null)
        {
            return _justPressedInteract;
        }
        else
        {
            return interact.player == this && interact.playerIsHere && _justPressedInteract;
        }
    }

    /// <summary>
    /// Held version of justPressedInteract; the mouse path uses mouseWasHere instead of
    /// mouseWasHereEd.
    /// </summary>
    public bool pressingInteract(Interact interact = null, bool dontCareIfDead = false)
    {
        if (Game.paused || magicMenu.activeSelf || (!dontCareIfDead && isDead))
        {
            return false;
        }
        if (interact == null)
        {
            if (controller == Controller.Everything)
            {
                return _pressingInteract || Game.mouse;
            }
            else if (controller == Controller.Keyboard || controller == Controller.Controller)
            {
                return _pressingInteract;
            }
            else if (controller == Controller.Mouse)
            {
                return Game.mouse;
            }
        }
        else
        {
            if (controller == Controller.Everything)
            {
                return interact.player == this && (interact.playerIsHere || interact.capturePlayer) && (_pressingInteract || ((interact.mouseIsHere && Game.mouse) || interact.mouseWasHere));
            }
            else if (controller == Controller.Keyboard || controller == Controller.Controller)
            {
                return interact.player == this && (interact.playerIsHere || interact.capturePlayer) && _pressingInteract;
            }
            else if (controller == Controller.Mouse)
            {
                return interact.player == this && (interact.playerIsHere || interact.capturePlayer) && ((interact.mouseIsHere && Game.mouse) || interact.mouseWasHere);
            }
        }
        return false;
    }

    public bool pressingInteractWithoutMouse(Interact interact = null, bool dontCareIfDead = false)
    {
        if (Game.paused || magicMenu.activeSelf || (!dontCareIfDead && isDead))
        {
            return false;
        }
        if (interact == null)
        {
            return _pressingInteract;
        }
        else
        {
            return interact.player == this && (interact.playerIsHere || interact.capturePlayer) && _pressingInteract;
        }
    }

    private string currentAnimName;
    /// <summary>
    /// Restarts the animator only on a change of animation. Swimming removes the shadow; leaving it
    /// recreates the shadow and then removes the leg shadows.
    /// </summary>
    private void playAnimation(string animName)
    {
        if (currentAnimName != animName)
        {
            if (animName == "PersonSwimming")
            {
                SpriteEffect.destroy(Effect.Shadow, gameObject);
            }
            else if (currentAnimName == "PersonSwimming")
            {
                SpriteEffect.make(Effect.Shadow, gameObject, true);
                SpriteEffect.destroy(Effect.Shadow, person.legLeft);
                SpriteEffect.destroy(Effect.Shadow, person.legRight);
            }
            currentAnimName = animName;
            animator.Play(animName);
        }
    }

    /// <summary>
    /// Hover over this player's own collider, tracked through Unity's mouse events.
    /// </summary>
    void OnMouseEnter()
    {
        mouseIsHere = true;
    }
    void OnMouseStay()
    {
        mouseIsHere = true;
    }
    void OnMouseExit()
    {
        mouseIsHere = false;
    }

    /// <summary>
    /// Adds to the island count of the current physics step; FixedUpdate settles and zeroes it.
    /// </summary>
    public void onIslandPerFrameIncrement()
    {
        islandPerFrame++;
    }
    public void onBoatPerFrameIncrement()
    {
        boatPerFrame++;
    }

    /// <summary>
    /// Negative counts are clamped to zero first. The state mismatches when swimming on a boat or
    /// island, or not swimming with neither; four matching checks in a row, one per Update, toggle
    /// swim(), and any match resets the count.
    /// </summary>
    public void onBoatOrLandHandler()
    {
        if (onBoat < 0)
        {
            onBoat = 0;
        }
        if (onIsland < 0)
        {
            onIsland = 0;
        }
        if (onBoat > 0 && swimming || (onIsland > 0 && swimming) || (onBoat == 0 && onIsland == 0 && !swimming))
        {
            if (checkBeforeSwim)
            {
                if (framesBeforeSwim < MaxFramesBeforeSwim)
                {
                    framesBeforeSwim++;
                }
                else
                {
                    framesBeforeSwim = 0;
                    swim();
                }
                checkBeforeSwim = false;
            }
        }
        else
        {
            framesBeforeSwim = 0;
        }
    }

    /// <summary>
    /// Everything accepts the shared keyboard and joystick magic buttons; split keyboards and
    /// controllers use per-player names; Mouse never opens magic.
    /// </summary>
    public bool pressedMagicButton()
    {
        if (controller == Controller.Everything)
        {
            return Input.GetButtonDown(InputStr.magic) || Input.GetButtonDown(InputStr.magicJoystick);
        }
        else if (controller == Controller.Keyboard)
        {
            //if only 1 local player
            if (Menu.numberOfKeyboardPlayers < 2)
            {
                return Input.GetButtonDown(InputStr.magic);
            }
            else //otherwise some special keys
            {
                return Input.GetButtonDown(InputStr.Magic(controllerId));
            }
        }
        else if (controller == Controller.Controller)
        {
            return Input.GetButtonDown(InputStr.MagicJoystick(controllerId));
        }
        return false;
    }
    /// <summary>
    /// Ignored while paused, in a dream or with no known magic. When dead or captured the menu can
    /// only close; otherwise the button toggles it.
    /// </summary>
    public void handleMagicButton()
    {
        if (!Game.paused && !DreamsControl.isDreamActive && knownMagic.Count > 0)
        {
            if (isDead || (interactObject != null && interactObject.capturePlayer))
            {
                magicMenu.SetActive(false);
            }
            else
            {
                magicMenu.SetActive(!magicMenu.activeSelf);
            }
        }
    }

    /// <summary>
    /// Linear search comparing with ==.
    /// </summary>
    public bool doIKnowMagic(Magic m)
    {
        for (int i = 0; i < knownMagic.Count; i++)
        {
            if (knownMagic[i] == m)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Must be called every frame by each active oar, since Update clears the list.
    /// </summary>
    public void addOar(OarScript oar)
    {
        oars.Add(oar);
    }

    /// <summary>
    /// Inside a cave the eight body tints take the cave colour and weather rule, and the player
    /// joins cave.players once. At zero they reset to white and weather-affected, and the player
    /// leaves that cave's list.
    /// </summary>
    public void inCaveHandler(Cave cave)
    {
        if (inCave >= 1)
        {
            Color c = cave.color;
            person.armLeft.GetComponent<TintScript>().spriteEffectColor = c;
            person.armRight.GetComponent<TintScript>().spriteEffectColor = c;
            person.body.GetComponent<TintScript>().spriteEffectColor = c;
            person.legLeft.GetComponent<TintScript>().spriteEffectColor = c;
            person.legRight.GetComponent<TintScript>().spriteEffectColor = c;
            person.eyes.GetComponent<TintScript>().spriteEffectColor = c;
            person.bodyLying.GetComponent<TintScript>().spriteEffectColor = c;
            person.eyesLying.GetComponent<TintScript>().spriteEffectColor = c;
            person.armLeft.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;
            person.armRight.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;
            person.body.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;
            person.legLeft.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;
            person.legRight.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;
            person.eyes.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;
            person.bodyLying.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;
            person.eyesLying.GetComponent<TintScript>().notAffectedByWeather = cave.tintsNotAffectedByWeather;

            bool alreadyInCave = false;
            for (int i = 0; i < cave.players.Count; i++)
            {
                if (cave.players[i] == this)
                {
                    alreadyInCave = true;
                    break;
                }
            }
            if (!alreadyInCave)
            {
                cave.players.Add(this);
            }
        }
        else if (inCave == 0)
        {
            person.armLeft.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.armRight.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.body.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.legLeft.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.legRight.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.eyes.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.bodyLying.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.eyesLying.GetComponent<TintScript>().spriteEffectColor = Color.white;
            person.armLeft.GetComponent<TintScript>().notAffectedByWeather = false;
            person.armRight.GetComponent<TintScript>().notAffectedByWeather = false;
            person.body.GetComponent<TintScript>().notAffectedByWeather = false;
            person.legLeft.GetComponent<TintScript>().notAffectedByWeather = false;
            person.legRight.GetComponent<TintScript>().notAffectedByWeather = false;
            person.eyes.GetComponent<TintScript>().notAffectedByWeather = false;
            person.bodyLying.GetComponent<TintScript>().notAffectedByWeather = false;
            person.eyesLying.GetComponent<TintScript>().notAffectedByWeather = false;

            cave.players.Remove(this);
        }
    }
}
