/*
 * Runs the shared game clock and world state for a boat survival game. Update turns Unity's frame
 * time into scaled game time (dt, dtResource, time), and dtPhysics is set in FixedUpdate.
 * dayNightCycle uses that time to set light colour, shadows, fish and rain rates, eases wind and
 * time speed toward their targets, and drops gold and soul points as the boat moves. Awake
 * registers the single instance, loads shared prefabs once per run and sizes the players array.
 * Start records the island positions that scale the fish rate. Update then reads input, advances
 * time, calls dayNightCycle and ends with handleUI, which fades player bars and builds alert text.
 * Most fields are static, so other scripts read Game.dt, Game.time and Game.paused directly, while
 * Reset, PauseUnpause and the time-speed steps change them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened Game. PauseUnpause, timeSpeedIncrease, deadScreen
    /// and setupLoadingScreen dereference it directly, so they need a Game to exist in the loaded
    /// scene.
    /// </summary>
    public static Game instance;
    public static Color color00Green = new Color (0.81f, 1f, 0.43f);
    public static Color color01Orange = new Color (0.91f, 0.66f, 0.19f);
    public static Color color02Red = new Color (1f, 0.28f, 0.26f);
    public static Color color03Purple = new Color (0.58f, 0.38f, 0.91f);
    public static Color color04Blue = new Color (0.53f, 0.91f, 1f);
    public static Color color00GreenDark = new Color (0.40f, 0.50f, 0.34f);
    public static Color color01OrangeDark = new Color (0.45f, 0.33f, 0.23f);
    public static Color color02RedDark = new Color (0.50f, 0.14f, 0.26f);
    public static Color color03PurpleDark = new Color (0.28f, 0.19f, 0.58f);
    public static Color color04BlueDark = new Color (0.26f, 0.45f, 0.63f);
    public static Color color05Yellow = new Color (0.86f, 0.83f, 0.31f);
    public static Color color05YellowDark = new Color (0.42f, 0.42f, 0.28f);
    public static Color color06Yavruagzi = new Color (0.90f, 0.64f, 0.34f);
    public static Color color06YavruagziDark = new Color (0.45f, 0.32f, 0.30f);
    public static Color color07Grey = new Color (0.70f, 0.69f, 0.67f);
    public static Color color07GreyDark = new Color (0.34f, 0.34f, 0.46f);
    public static Color color08Turquoise = new Color (0.67f, 0.96f, 0.72f);
    public static Color color08TurquoiseDark = new Color (0.33f, 0.48f, 0.48f);
    public static Color color09BrightOrange = new Color (0.96f, 0.47f, 0.22f);
    public static Color color09BrightOrangeDark = new Color (0.48f, 0.24f, 0.24f);
    public static Color color10Terrible = new Color (0.74f, 0.52f, 0.55f);
    public static Color color10TerribleDark = new Color (0.36f, 0.26f, 0.40f);
    public static Color color11Lime = new Color (0.72f, 0.78f, 0.60f);
    public static Color color11LimeDark = new Color (0.36f, 0.39f, 0.43f);
    public static Color color12Pink = new Color (0.79f, 0.33f, 0.58f);
    public static Color color12PinkDark = new Color (0.39f, 0.16f, 0.42f);
    public static Color color13Terrible2 = new Color (0.76f, 0.60f, 0.63f);
    public static Color color13Terrible2Dark = new Color (0.38f, 0.30f, 0.44f);
    public static Color color14NightBlue = new Color (0.55f, 0.64f, 0.96f);
    public static Color color14NightBlueDark = new Color (0.27f, 0.32f, 0.60f);
    /// <summary>
    /// Holds only the first five light/dark pairs, at indexes 0 to 4, with colors[i] matching
    /// colorsDark[i]. The other named colours are not in either array.
    /// </summary>
    public static Color[] colors = new Color[5] {color00Green, color01Orange, color02Red, color03Purple, color04Blue};
    public static Color[] colorsDark = new Color[5] {color00GreenDark, color01OrangeDark, color02RedDark, color03PurpleDark, color04BlueDark};
    /// <summary>
    /// Both colours are rewritten every frame by dayNightCycle, and Update copies them into
    /// TintScript. During a storm, weatherColor is further multiplied by the storm colour.
    /// </summary>
    public Color weatherColor;
    public Color seaColor;
    /// <summary>
    /// Game-time length of one full day. dayNightCycle and getTimeOfDay both take time modulo this
    /// value, so at speed 1 a day lasts 480 real seconds and at speed 4 it lasts 120.
    /// </summary>
    public static float dayLength = 480f;
    /// <summary>
    /// dt is real deltaTime multiplied by the current time speed and is set in Update, so it falls
    /// to 0 while paused. dtPure is the unscaled deltaTime. It drives UI fades and the auto
    /// speed-up timer, which must keep running when game time is stopped.
    /// </summary>
    public static float dt = 0f;
    public static float dtPure = 0f;
    /// <summary>
    /// dtPhysics is recomputed in FixedUpdate as timeSpeed × dtPhysicsPure. The pure value is one
    /// 60 Hz step.
    /// </summary>
    public static float dtPhysics = 0.016667f;
    public static float dtPhysicsPure = 0.016667f;
    /// <summary>
    /// Game time step scaled by resourceFlushConst. Because that constant depends on the boat
    /// position, dtResource grows or shrinks with where the boat is.
    /// </summary>
    public static float dtResource = 0f;
    /// <summary>
    /// Accumulated game time, advanced by dt, so it stands still while paused and runs faster at
    /// higher speeds. The day cycle, the alert pulse and the full-screen warning pulse all read it.
    /// </summary>
    public static float time = 0f;
    /// <summary>
    /// The target speed saved when pausing, so that unpausing restores the chosen speed rather than
    /// a value caught mid-transition.
    /// </summary>
    private static float timeSpeedBeforePause;
    /// <summary>
    /// _timeSpeed is the speed in use. timeSpeedOld and timeSpeedNew are the two ends of a
    /// transition, and timeSpeedChangeTime counts down the 0.2 s of real time that the transition
    /// takes.
    /// </summary>
    private static float _timeSpeed = 1f;
    private static float timeSpeedOld = _timeSpeed;
    public static float timeSpeedNew = _timeSpeed;
    private static float timeSpeedChangeTime = 0f;
    private static float TimeSpeedChangePeriod = 0.2f;
    /// <summary>
    /// autoTimeSpeededUp is true after the game raised the speed on its own. autoTimeSpeedUpTimer
    /// counts real seconds of idle rowing or auto-steering toward the next automatic step.
    /// </summary>
    private static bool autoTimeSpeededUp;
    private static float autoTimeSpeedUpTimer;
    public static Vector3 shadowVector;
    public static float DefaultShadowDistance = 0.3f;
    public bool raining;
    public float rainRate;
    private float rainRateMultiplier;
    private float rainPeriod;
    private float rainTimer;
    private float rainRateThisPeriod;
    public float fishTimer;
    public float fishRate;
    private float fishRateMultiplier;
    public static Lang lang = Lang.EN;
    public static bool fullBoatMode = false;
    public static bool debugNoLoad = false;
    public static bool debugNoPlayerLocating = false;
    public static bool debugModeSkipDemoBit = false;
    public static bool debugModeTitleOff = false;
    public static bool debugModeGetResources = false;
    public static bool debugModeIslandReloadOptimization = false;
    public static bool debugMusicOff = false;
    public static bool debugCameraZoomOff = false;
    public static bool debugGiveMeGold = false;
    public static bool debugGiveMeEnergy = false;
    public static bool debugGiveMeMagic = false;
    public static bool debugDontDisableModeSpecificObjects = false;
    public static bool debugGiveMeAllBoatItems = false;
    public static bool debugNeverHideTimeButtons = false;
    public static bool debugNoPauseOnFocusLost = false;
    public static bool debugDisableUnityAnalytics = false;
    public static bool debugDisableDebugLogAnalytics = false;
    public static bool debugDisableTutorials = false;
    public static bool debugAlwaysNorthWind = false;
    public static bool debugNoGoldAndSoulPoints = false;
    /// <summary>
    /// A wind target set through windVector is eased in over 15 s of game time. Once 150 s of game
    /// time pass without a change, dayNightCycle picks a new random wind.
    /// </summary>
    const float WindChangePeriod = 15f;
    Vector3 _windVector;
    Vector3 windVectorOld;
    Vector3 windVectorNew;
    float windChangeTimer;
    float windTimeSinceLastChanged;
    const float WindNaturalChangePeriod = 150f;
    /// <summary>
    /// Real seconds since the last pause toggle. PauseUnpause does nothing until this reaches
    /// MenuPeriod, so one press seen in two frames cannot toggle twice. It starts at 0.1 so the
    /// first press works.
    /// </summary>
    private static float menuTimeCounter = 0.1f;
    const float MenuPeriod = 0.1f;
    public GameObject textPrefab;
    public Text alertText;
    public CanvasGroup alertCanvasGroup;
    public bool atMenuScene;
    /// <summary>
    /// Button state for this frame. mouseDown and mouseUp are true only on the frame the state
    /// flips, which Update finds by comparing against mouseOld.
    /// </summary>
    public static bool mouse;
    static bool mouseOld;
    public static bool mouseDown;
    public static bool mouseUp;
    /// <summary>
    /// Count of non-null player slots. Start resets it to 0 and the next Update recounts it. A
    /// value above 1 adds player numbers to alerts and sends every death to the plain reload path
    /// in deadScreen.
    /// </summary>
    public static int noOfPlayers;
    public PlayerScript[] players;
    /// <summary>
    /// On the menu scene, Update loads this scene index as soon as it is anything other than -1.
    /// Awake clears it to -1.
    /// </summary>
    public static int levelToLoad = -1;
    public static PlayerScript.Controller activeController = PlayerScript.Controller.Keyboard;
    public static bool applicationFocused = true;
    /// <summary>
    /// Static, so the block of Resources.Load calls in Awake runs once per application run instead
    /// of on every scene load.
    /// </summary>
    private static bool areResourcesLoaded = false;
    public Vector3 playerHomePos;
    public Vector3 playersMultiplePos;
    public Text timeSpeedTextShadow;
    public Text saveLoadTextShadow;
    public Text timeSinceLastSaveText;
    Text timeSpeedText;
    static float timeSpeedTextTime;
    Text saveLoadText;
    public static float saveLoadTextTime;
    public static bool timeSpeedButtonsHide;
    public static bool developerMode;
    public static bool paused;
    static GameObject gold1Prefab;
    static GameObject gold5Prefab;
    /// <summary>
    /// Boat positions of the last soul point and gold drops. A new drop spawns once the boat is at
    /// least the matching distance (40 or 25 units) from the stored point.
    /// </summary>
    Vector3 lastSoulPointPos = Vector3.zero;
    float SoulPointDistance = 40f;
    Vector3 lastGoldPos = Vector3.zero;
    float GoldDistance = 25f;
    public GameObject menu;
    public static List<Reminder> reminders;
    /// <summary>
    /// Multiplier from dt to dtResource, recomputed in Update from the boat position and capped in
    /// its slope by MaxResourceFlushConst.
    /// </summary>
    public static float resourceFlushConst;
    /// <summary>
    /// Remaining game time of a magic effect. Update counts it down by dt while it is positive, and
    /// while magicLureFish is positive dayNightCycle forces the fish rate to 70.
    /// </summary>
    public static float magicChaseAwayTrouble;
    const float MaxResourceFlushConst = 0.75f;
    public static float magicLureFish;
    public GameObject loadingBlackScreen;
    public Text loadingText;
    public Text loadingTipText;
    public static float ambientBeachVolume;
    public static WelnoriaAudioSource ambientBeach;
    public Thunder thunder;
    public Crow crow;
    public static string OSX;
    /// <summary>
    /// Set in Start, outside the menu scene, to the home and final islands' x positions, or their
    /// distances from the origin in fullBoatMode. dayNightCycle uses the span between them to scale
    /// the fish rate.
    /// </summary>
    float firstIslandX;
    float finalIslandX;
    public bool fourDragonsAreHere;
    public NPC[] NPCBoatSellers;
    public  Text shortText;

    public static float timeSpeed
    {
        // Returns the eased current value, which can differ from timeSpeedNew for up to 0.2 s
        // after a change.
        get { return _timeSpeed; }
        set
        {
            // Comparing against the target instead of the current value means repeated sets of the
            // same target do not restart the transition or the on-screen label.
            if (value != timeSpeedNew)
            {
                // The transition starts from the value in use now, even mid-transition, so a
                // second change does not jump. For example, going from 1 to 3, dayNightCycle's
                // Easing.Linear call with start 1 and change 2 over 0.2 s gives 2 after 0.1 s.
                timeSpeedOld = _timeSpeed;
                timeSpeedNew = value;
                WelnoriaUI.drawTimeSpeed = true;
                // Shows the "Time Speed" label for 2 seconds of countdown. handleUI only counts it
                // down while the speed is 0 or 1, so at higher speeds the label stays visible.
                timeSpeedTextTime = 2f;
                timeSpeedChangeTime = TimeSpeedChangePeriod;
                if (instance != null && instance.players != null)
                {
                    for (int j = 0, jMax = instance.players.Length; j < jMax; j++)
                    {
                        if (instance.players[j] != null)
                        {
                            // Flags every existing player to refresh its drag, since movement drag
                            // depends on time speed. Null slots in the four-slot array are
                            // skipped.
                            instance.players[j].updateDrag = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// alertKeyOld is the alert key from the last rebuild, and handleUI rebuilds the alert text
    /// only when the key changes. resIndex is the position in Screen.resolutions that F9 and F10
    /// step through, starting at 0.
    /// </summary>
    int alertKeyOld;
    int resIndex;
    public Vector3 windVector
    {
        get { return _windVector;}
        set 
        {
            // Setting the wind never jumps. It records the current wind as the start, stores the
            // target, arms the 15 s transition and restarts the 150 s natural-change clock.
            // dayNightCycle does the easing.
            windVectorOld = _windVector;
            windVectorNew = value;
            windChangeTimer = WindChangePeriod;
            windTimeSinceLastChanged = 0f;
        }
    }

    /// <summary>
    /// Unlike the windVector setter, this applies the new wind at once and leaves no transition
    /// running. The natural-change clock is still restarted.
    /// </summary>
    public void SetWindImmediately(Vector3 newWind)
    {
        windVectorOld = _windVector;
        windVectorNew = newWind;
        _windVector = newWind;
        windChangeTimer = 0f;
        windTimeSinceLastChanged = 0f;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus pauses the game, except on the menu scene, when already paused, or when the
        // debug flag is set. Regaining focus does not unpause. applicationFocused is updated in
        // every case.
        if (!hasFocus && !atMenuScene && !paused && !Game.debugNoPauseOnFocusLost)
        {
            PauseUnpause();
        }
        applicationFocused = hasFocus;
    }

    void Awake()
    {
        // Registered first so that Reset and the timeSpeed setter below, which read instance, see
        // this object.
        instance = this;
        if (fullBoatMode)
        {//random start
            // In fullBoatMode the wind starts at a random angle with length 0.5. Otherwise it
            // starts as (-1, 0, 0).
            _windVector = Geometry.createVector3 (Random.Range (0f, 360f), 0.5f);
        }
        else
        {
            _windVector = new Vector3 (-1f, 0f, 0f);
        }
        reminders = new List<Reminder>();

        // Clearing levelToLoad stops the menu scene's Update from immediately reloading a scene
        // left over from before. Reset returns time, speed and pause to their starting values.
        levelToLoad = -1;
        Game.Reset();

        if (timeSpeedTextShadow != null)
        {
            // Each child overwrites the field, so the Text of the last child is the one handleUI
            // fades and fills. The same holds for saveLoadText.
            foreach (Transform child in timeSpeedTextShadow.transform)
            {
                timeSpeedText = child.GetComponent<Text>();
            }
        }

        if (saveLoadTextShadow != null)
        {
            foreach (Transform child in saveLoadTextShadow.transform)
            {
                saveLoadText = child.GetComponent<Text>();
            }
        }

        // Outside the menu scene the array is always replaced with four empty slots, which player
        // objects are expected to fill. On the menu scene an array already assigned in the editor
        // is kept.
        if (!atMenuScene || players.Length == 0)
        {
            players = new PlayerScript[4];
        }
        shadowVector = Vector3.zero;

        // Prefab references are stored in static fields across many classes. The static flag makes
        // this happen once per run, and later scenes reuse the same references.
        if (!areResourcesLoaded)
        {
            areResourcesLoaded = true;
            gold1Prefab = Resources.Load ("gold1") as GameObject;
            gold5Prefab = Resources.Load ("gold5") as GameObject;
            Fruit.prefab = Resources.Load ("Fruit") as GameObject;
            ExclamationPoint.prefab = Resources.Load("ExclamationPoint") as GameObject;
            FishScript._fish = Resources.Load ("sea animals/fish") as GameObject;
            WaterRipple.waterRipple = Resources.Load ("WaterRipple") as GameObject;
            WaveScript.wave = Resources.Load ("Wave") as GameObject;
            BoatSplashPool.objectPrefab = Resources.Load ("SplashBoat") as GameObject;
            WaterRipplePool.objectPrefab = Resources.Load ("WaterRipple") as GameObject;

            SeaEvent.dolphin = Resources.Load ("sea animals/dolphin") as GameObject;
            SeaEvent.killerWhale = Resources.Load ("sea animals/killerWhale") as GameObject;
            SeaEvent.mantaRay = Resources.Load ("sea animals/mantaRay") as GameObject;
            SeaEvent.dragonRed = Resources.Load ("land animals/dragonRed") as GameObject;
            SeaEvent.dragonLandOnBoat = Resources.Load ("land animals/dragonLandOnBoat") as GameObject;
            SeaEvent.storm = Resources.Load ("events/storm") as GameObject;
            SeaEvent.heatWave = Resources.Load ("events/heatWave") as GameObject;
            SeaEvent.fruitBox = Resources.Load ("events/fruitBox") as GameObject;
            SeaEvent.waterBox = Resources.Load ("events/waterBox") as GameObject;
            SeaEvent.deadBoat = Resources.Load ("events/deadBoat") as GameObject;
            SeaEvent.bigBird = Resources.Load ("land animals/bigBird") as GameObject;
            SeaEvent.crow = Resources.Load ("land animals/crow") as GameObject;
            SeaEvent.fishJumpy = Resources.Load ("sea animals/fishJumpy") as GameObject;
            SeaEvent.whirlpool = Resources.Load ("events/whirlpool") as GameObject;

            SoulPointsParent.soulIsland = Resources.Load ("soulIsland") as GameObject;
            NPC.NPCTextPrefab = Resources.Load ("NPCText") as GameObject;
            NPC.SellerTextPrefab = Resources.Load ("SellerText") as GameObject;

            IslandScript.playerStepPrefab = Resources.Load ("snowStep") as GameObject;
            MapIsland.mapTextPrefab = Resources.Load ("MapText") as GameObject;
            GameState.ghostSaverPrefab = Resources.Load("GhostSaver") as GameObject;
        }

        if (GetComponent<WelnoriaAudioSource>() != null)
        {
            // The ambient beach sound is optional. When present, its starting volume is recorded
            // as the reference level.
            ambientBeach = GetComponent<WelnoriaAudioSource> ();
            ambientBeachVolume = ambientBeach.volume;
        }

        // The list of talking NPCs is recreated on every scene load, so NPCs from a previous scene
        // are dropped. PauseUnpause iterates this list.
        NPC.currentlyTalkingNPCs = new List<NPC>();

        // OSX is cleared before InputStr.AddOS runs.
        OSX = "";
        InputStr.AddOS();

        // Achievements are generated only when none exist yet, so they survive scene reloads. The
        // developer Delete key regenerates them.
        if (Achievement.all == null)
        {
            Achievement.GenerateAchievements();
        }
        System.GC.Collect();
    }

    void Start()
    {
        // Start runs after all Awake calls in the scene, so the island containers and other
        // objects it queries already exist.
        WaveScript.createWaves();
        // Without this, windVectorNew would stay at zero. dayNightCycle copies windVectorNew into
        // the wind whenever no transition is running, so the wind chosen in Awake would be lost on
        // the first frame.
        windVectorNew = _windVector;
        BoatScript.angle = 180f;
        magicChaseAwayTrouble = 0f;
        magicLureFish = 0f;
        paused = false;
        TintScript.blackAndWhite = false;
        // Zero makes the next Update recount the filled player slots.
        noOfPlayers = 0;

        if (!atMenuScene)
        {
            if (!fullBoatMode)
            {
                // These two values bound the fish-rate easing. In fullBoatMode, distances from the
                // origin are used so that islands spread around a centre are measured the same way
                // as boat distance.
                firstIslandX = IslandContainer.Get (Island.Home).transform.position.x;
                finalIslandX = IslandContainer.Get (Island.Final).transform.position.x;
            }
            else
            {
                firstIslandX = Geometry.lengthOfVector3 (IslandContainer.Get (Island.CoopHome).transform.position);
                finalIslandX = Geometry.lengthOfVector3 (IslandContainer.Get (Island.Final).transform.position);
            }
        }
        else
        {
            // On the menu scene, no special load behaviour is carried into the next game.
            GameState.loadType = LoadType.None;
        }
        WelnoriaUI.Draw();
    }

    public static string GetTipText()
    {
        // The counter is stored in PlayerPrefs and incremented on every call, so successive
        // loading screens rotate through the five tips across sessions. For example, a stored
        // count of 7 returns tip 7 % 5 = 2 and saves 8.
        int tipCountLocal = PlayerPrefs.GetInt("tipCount", 0);
        PlayerPrefs.SetInt("tipCount", tipCountLocal + 1);

        if (tipCountLocal % 5 == 0)
        {
            if (lang == Lang.EN)
            {
                return "Don't be afraid to jump out of the boat and swim. You might discover new things.";
            }
            else if (lang == Lang.TR)
            {
                return "Salınızdan çıkıp yüzmekten çekinmeyin. Yeni şeyler keşfedebilirsiniz.";
            }
        }
        else if (tipCountLocal % 5 == 1)
        {
            if (lang == Lang.EN)
            {
                return "If you cannot survive a long trip, try buying a new boat.";
            }
            else if (lang == Lang.TR)
            {
                return "Uzun bir yolculuğu atlatamıyorsanız, yeni bir sal almayı deneyin.";
            }
        }
        else if (tipCountLocal % 5 == 2)
        {
            if (lang == Lang.EN)
            {
                return "You can collect money while traveling on sea.";
            }
            else if (lang == Lang.TR)
            {
                return "Denizde yolculuk ederken para toplayabilirsiniz.";
            }
        }
        else if (tipCountLocal % 5 == 3)
        {
            if (lang == Lang.EN)
            {
                return "Marketplaces sell some items that are necessary for your survival, and other items that make your travels more comfortable.";
            }
            else if (lang == Lang.TR)
            {
                return "Pazarlarda satılan eşyaların bazıları hayatta kalmanız için gerekli. Diğerleri ise yolculuğunuzu daha rahat yapan şeyler.";
            }
        }
        else if (tipCountLocal % 5 == 4)
        {
            if (lang == Lang.EN)
            {
                return "If you feel that you are stuck, you can load all your older saves in the main menu.";
            }
            else if (lang == Lang.TR)
            {
                return "Takıldığınızı düşünüyorsanız, eski bütün kayıtlarınızı ana menüden yükleyebilirsiniz.";
            }
        }
        // Reached for any language other than EN or TR, which yields an empty tip.
        return "";
    }
	
    void FixedUpdate()
    {
        // Physics-side code reads this scaled step, so pausing (speed 0) makes it 0 on the next
        // fixed step.
        dtPhysics = timeSpeed * dtPhysicsPure;
    }

    void Update()
    {
        checkActiveController();
        // When no boat exists, as on the menu scene, this object's own position stands in for the
        // boat in all distance-based rules.
        BoatScript.position = BoatScript.instance == null ? transform.position : BoatScript.instance.transform.position;
        if (GameState.randomMap != null)
        {
            // On a random map the constant grows with distance from the origin: 1.25 at the
            // centre, and 1.25 + 0.75 × 1250 / 2500 = 1.625 at 1250 units. On the fixed map it
            // depends on x: 1 at x = 0, and 1 + 0.75 × 1000 / 2500 = 1.3 at x = -1000.
            resourceFlushConst = 1.25f + MaxResourceFlushConst * Geometry.lengthOfVector3 (BoatScript.position) / 2500f;
        }
        else
        {
            resourceFlushConst = 1f - MaxResourceFlushConst * BoatScript.position.x / 2500f;
        }
        // Outside developer mode, F9 and F10 step backward and forward through the supported
        // resolutions, wrapping at both ends, and F12 toggles fullscreen. In developer mode the
        // same keys trigger sea events in developerShenanigans instead.
        if (!developerMode)
        {
            if(Input.GetKeyDown(KeyCode.F9))
            {
                resIndex--;
                if(resIndex < 0)
                {
                    resIndex += Screen.resolutions.Length;
                }
                Screen.SetResolution(Screen.resolutions[resIndex].width,Screen.resolutions[resIndex].height,Screen.fullScreen);
            }
            if(Input.GetKeyDown(KeyCode.F10))
            {
                resIndex++;
                if(resIndex >= Screen.resolutions.Length)
                {
                    resIndex = 0;
                }
                Screen.SetResolution(Screen.resolutions[resIndex].width,Screen.resolutions[resIndex].height,Screen.fullScreen);
            }
            if(Input.GetKeyDown(KeyCode.F12))
            {
                Screen.SetResolution(Screen.width,Screen.height,!Screen.fullScreen);
            }
        }
        // The count runs only while it is zero, in practice on the first frame after Start. With
        // more than one player, player 1 is moved off the gamepad to the keyboard, which leaves
        // the gamepads for the others.
        if (!atMenuScene && noOfPlayers == 0)
        {
            for (int i = 0; i < players.Length; i++)
            {
                if (players [i] != null)
                {
                    noOfPlayers += 1;
                }
            }
            if (noOfPlayers > 1 && players [0].controller == PlayerScript.Controller.Controller)
            {
                players [0].controller = PlayerScript.Controller.Keyboard;
            }
        }
        dtPure = Time.deltaTime;
        // Order matters: dt must be computed from the current speed before time and dtResource use
        // it, and before dayNightCycle eases the speed for the following frame.
        dt = dtPure * timeSpeed;
        dtResource = dt * resourceFlushConst;
        time += dt;
        dayNightCycle ();
        // Accumulates real time up to the debounce period that PauseUnpause checks.
        if (menuTimeCounter < MenuPeriod)
        {
            menuTimeCounter += Time.deltaTime;
        }
        if (!atMenuScene)
        {
            // One press has three possible effects. If paused inside a submenu, it goes back one
            // menu. During either credits sequence, it skips the credits. Otherwise it toggles
            // pause. The back button on a joystick counts only while paused.
            if (Input.GetButtonDown(InputStr.Cancel) ||
                Input.GetButtonDown(InputStr.StartJoystick) ||
                (paused && Input.GetButtonDown(InputStr.BackJoystick)))
            {
                if (paused && MenuHolder.instance != null && !MenuHolder.instance.isActiveMenuMain())
                {
                    MenuHolder.instance.activeMenu().Back();
                }
                else if (FinalIslandManager.state == FinalIslandManager.State.Credits || FinalIslandManager.state == FinalIslandManager.State.SecondCredits)
                {
                    FinalIslandManager.skipCredits = true;
                }
                else
                {
                    PauseUnpause();
                }
            }
        }

        MousePosition.getScreen = Input.mousePosition;
        MousePosition.xScreen = MousePosition.getScreen.x;
        MousePosition.yScreen = MousePosition.getScreen.y;
        // Converts the mouse to world space and adds one unit of z so the point sits in front of
        // the camera plane.
        MousePosition.get = Camera.main.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward;
        MousePosition.x = MousePosition.get.x;
        MousePosition.y = MousePosition.get.y;
        mouse = Input.GetButton(InputStr.Mouse);
        // Edge detection: mouseDown is true only on the first frame the button is held, and
        // mouseUp only on the frame it is released.
        mouseDown = mouse && !mouseOld;
        mouseUp = !mouse && mouseOld;
        if (!mouse)
        {
            // Releasing the mouse clears the UI-press flag.
            MousePosition.uiPress = false;
        }
        mouseOld = mouse;
        TintScript.weatherColor = weatherColor;
        TintScript.seaColor = seaColor;
        Bird.frameControl = true;
        // Positive or negative values on either the keyboard or the joystick time-speed axis count
        // as a press of the matching button.
        TimeSpeedButton.increasePressed = Input.GetAxisRaw(InputStr.TimeSpeedKeyboard) > 0f || Input.GetAxisRaw(InputStr.TimeSpeedJoystick) > 0f;
        TimeSpeedButton.decreasePressed = Input.GetAxisRaw(InputStr.TimeSpeedKeyboard) < 0f || Input.GetAxisRaw(InputStr.TimeSpeedJoystick) < 0f;

        // Counts down a frame budget during which audio sources refresh their volume.
        if (WelnoriaAudioSource.updateVolume > 0)
        {
            WelnoriaAudioSource.updateVolume--;
        }

        if (atMenuScene)
        {
            // On the menu scene this object slowly turns 2 degrees per unit of game time and
            // drifts with the wind at 0.99 of its speed.
            transform.eulerAngles += new Vector3(0f, 0f, 2f * dt);
            transform.position += windVector * dt * 0.99f;
            if (levelToLoad != -1)
            {
                SceneManager.LoadScene (levelToLoad);
            }
        }
        else if (developerMode)
        {
            developerShenanigans ();
        }

        // Both effect timers run on game time, so they stop while paused and expire faster at
        // higher speeds.
        if (magicChaseAwayTrouble > 0)
        {
            magicChaseAwayTrouble -= dt;
        }
        if (magicLureFish > 0)
        {
            magicLureFish -= dt;
        }

        // Automatic speed-up is limited to single-boat play outside the menu, while unpaused and
        // with the time buttons visible. It reads players[0] directly, so slot 0 must hold a
        // player here.
        if (!paused && !fullBoatMode && !atMenuScene && !timeSpeedButtonsHide)
        {
            if (autoTimeSpeededUp)
            {
                // After an automatic speed-up, any movement input from player 1 cancels it and
                // drops the target speed to 1 if it is above 1.
                if (players [0].horizontalAxisRaw != 0f || players [0].verticalAxisRaw != 0f)
                {
                    autoTimeSpeededUp = false;
                    if (timeSpeedNew > 1f)
                    {
                        timeSpeedDecrease ();
                    }
                }
            }
            // Player 1 held by a boat auto-steering object counts as idle travel. Every 5 real
            // seconds in that state the speed goes up one step, so from 1 it reaches 4 after about
            // 15 seconds. The time-speed tutorial is shown in developer mode or on random maps.
            if ((players [0].interactObject != null) && (players [0].interactObject.GetComponent<BoatAutoControl>() != null) && players [0].interactObject.capturePlayer)
            {
                autoTimeSpeedUpTimer += dtPure;
                if (autoTimeSpeedUpTimer > 5f)
                {
                    autoTimeSpeedUpTimer = 0f;
                    autoTimeSpeededUp = true;
                    timeSpeedIncrease (true);
                    if ((developerMode || GameState.randomMap != null) && GameState.instance.tutorialTimeSpeed != null)
                    {
                        GameState.instance.tutorialTimeSpeed.SetActive(true);
                    }
                }
            }
            else if ((players [0].horizontalAxisRaw == 0f && players [0].verticalAxisRaw == 0f && players [0].InteractingWithOars () && (players [0].oarCount > 1 || ((players [0].interactObject != null) && (players [0].interactObject.GetComponent<Engine>() != null)))))
            {
                // The same 5-second stepping applies when player 1 gives no movement input while
                // rowing with more than one oar, or while using an engine.
                autoTimeSpeedUpTimer += dtPure;
                if (autoTimeSpeedUpTimer > 5f)
                {
                    autoTimeSpeedUpTimer = 0f;
                    autoTimeSpeededUp = true;
                    timeSpeedIncrease (true);
                    if ((developerMode || GameState.randomMap != null) && GameState.instance.tutorialTimeSpeed != null)
                    {
                        GameState.instance.tutorialTimeSpeed.SetActive(true);
                    }
                }
            }
            else
            {
                // Any other state resets the idle timer, so the 5 seconds must be continuous.
                autoTimeSpeedUpTimer = 0f;
            }
        }

        // Rain ripples and fish spawning stop while paused, on the menu scene and during a dream.
        if (!atMenuScene && !paused && !DreamsControl.isDreamActive)
        {
            // The loop runs once per started unit of time speed: once at 0.5 or 1, three times at
            // 3 and not at all at 0. Each pass places a ripple at a random point up to 10 units
            // around this object when a random value in [0, 1000) falls below rainRate / dt.
            for (int i = 0; i < timeSpeed; i++)
            {
                if (raining)
                {
                    if (UnityEngine.Random.Range (0f, 1000f) < rainRate / dt)
                    {
                        WaterRipple.create (transform.position + Geometry.createVector3 (Random.Range (0f, 360f), Random.Range (0f, 10f)) + Vector3.forward * 12f, Random.Range (1, 4), 0.3f, 20f, 10f);
                    }
                }
            }
            // Checked roughly once per second of game time. Null entries in the shared fish list
            // are not counted as alive.
            fishTimer += dt;
            if (fishTimer > 1f)
            {
                fishTimer = 0f;
                int noOfAliveFishes = 0;
                if(FishScript.allFishes != null) {
                    for(int i = 0, iMax = FishScript.allFishes.Count; i < iMax; i++)
                    {
                        if(FishScript.allFishes[i] != null)
                        {
                            noOfAliveFishes++;
                        }
                    }
                }
                // When fewer fish are alive than the current fishRate, a school of five fish is
                // spawned together at one random angle. A rate of 7 and 4 live fish therefore
                // brings the count to 9.
                if (noOfAliveFishes < fishRate)
                {
                    float angle = Random.Range (0f, 360f);
                    for(int i = 0; i < 5; i++)
                    {
                        FishScript.create (Random.Range(0,5), angle, 2f);
                    }
                }
            }
        }
        handleUI ();
    }

    /// <summary>
    /// Only players that exist, are active and are alive must know the magic. Empty, inactive or
    /// dead slots are ignored, so with no such player the result is true.
    /// </summary>
    public bool doesEveryoneKnowMagic(Magic magicToTeach)
    {
        for (int i = 0, iMax = players.Length; i < iMax; i++)
        {
            if (players[i] != null && players[i].gameObject.activeSelf && !players[i].isDead && !players[i].doIKnowMagic(magicToTeach))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Shared flag, rebuilt at the start of each handleUI, that hides the hunger, thirst and energy
    /// bars while an NPC is talking, the game is paused, or the map or binocular view is open.
    /// </summary>
    public static bool makeUiAlphaZero;

    void handleUI()
    {
        if (atMenuScene)
        {
            return;
        }
        // Reads CameraScript.instance's map and binocular objects, so a camera instance must exist
        // whenever this runs outside the menu scene.
        bool uiDisableBecauseOfMapOrBinocular = paused || CameraScript.instance.map.activeSelf || CameraScript.instance.binocularView.activeSelf;
        makeUiAlphaZero = NPC.noOfCurrentlyTalkingNPCs() > 0 || uiDisableBecauseOfMapOrBinocular;

        // The water bar shows when the player is at the active bucket, or when the boat carries
        // buckets and the player is at a water supply. A non-null crow also forces it on for one
        // frame, because the crow reference is cleared as soon as it is used.
        if (!makeUiAlphaZero && ((BucketScript.instance!= null && BucketScript.instance.gameObject.activeSelf && BucketScript.instance.interact.playerIsHere) || ((BoatScript.noOfBuckets > 0 && WaterSupply.instance != null && WaterSupply.instance.interact.playerIsHere) || crow != null)))
        {
            ResourceManager.waterAlpha = 1f;
            crow = null;
        }
        else
        {
            ResourceManager.waterAlpha = 0f;
        }

        if (!uiDisableBecauseOfMapOrBinocular && ResourceManager.isMoneyOn && !TitleAnim.isOn)
        {
            // The gold label is rebuilt only when drawMoney is set, and the shadow copies the same
            // text so the two stay in step.
            if (WelnoriaUI.drawMoney)
            {
                WelnoriaUI.drawMoney = false;
                switch (lang)
                {
                    case Lang.EN:
                        WelnoriaUI.moneyText.text.text = "Gold: " + ResourceManager.gold;
                        WelnoriaUI.moneyTextShadow.text.text = WelnoriaUI.moneyText.text.text; 
                        break;
                    case Lang.TR:
                        WelnoriaUI.moneyText.text.text = "Altın: " + ResourceManager.gold;
                        WelnoriaUI.moneyTextShadow.text.text = WelnoriaUI.moneyText.text.text; 
                        break;
                }
            }
            // Alpha is raised to full only from zero, so a value already set between 0 and 1
            // elsewhere is left as it is.
            if (ResourceManager.moneyAlpha == 0f)
            {
                ResourceManager.moneyAlpha = 1f;
            }
        }
        else
        {
            ResourceManager.moneyAlpha = 0f;
        }

        WelnoriaUI.waterText.selfColor = new Color (1f, 1f, 1f, ResourceManager.waterAlpha);
        WelnoriaUI.waterTextShadow.selfColor = new Color (0f, 0f, 0f, ResourceManager.waterAlpha);
        WelnoriaUI.waterFront.selfColor = new Color (1f, 1f, 1f, ResourceManager.waterAlpha);
        // The bar width is the water amount divided by 100: 40 water gives a bar 0.4 wide.
        WelnoriaUI.waterFront.transform.localScale = new Vector3 (ResourceManager.water / 100f, 1f, 1f);
        WelnoriaUI.waterBack.selfColor = new Color (1f, 1f, 1f, ResourceManager.waterAlpha);

        WelnoriaUI.moneyText.selfColor = new Color (1f, 1f, 1f, ResourceManager.moneyAlpha);
        WelnoriaUI.moneyTextShadow.selfColor = new Color (0f, 0f, 0f, ResourceManager.moneyAlpha);

        // The sleep bar follows the living player with the largest sleep counter. A zero counter
        // hides the bar.
        float sleepTimeCounter = 0f;
        for (int i = 0; i < players.Length; i++)
        {
            if (players [i] != null && !players [i].isDead && players [i].sleepTimeCounter > sleepTimeCounter)
            {
                sleepTimeCounter = players [i].sleepTimeCounter;
            }
        }
        if (sleepTimeCounter > 0f)
        {
            WelnoriaUI.sleepText.selfColor = new Color (1f, 1f, 1f, 1f);
            WelnoriaUI.sleepTextShadow.selfColor = new Color (0f, 0f, 0f, 1f);
            WelnoriaUI.sleepFront.selfColor = new Color (1f, 1f, 1f, 1f);
            // The bar fills as the counter approaches SleepScript.period. The label reads "Wake
            // up" only when the player at the sleep spot is already asleep.
            WelnoriaUI.sleepFront.transform.localScale = new Vector3 (sleepTimeCounter / SleepScript.period, 1f, 1f);
            WelnoriaUI.sleepBack.selfColor = new Color (1f, 1f, 1f, 1f);
            if (SleepScript.instance != null && SleepScript.instance.interact.player != null && SleepScript.instance.interact.player.sleeping)
            {
                switch (lang)
                {
                    case Lang.EN:
                        WelnoriaUI.sleepText.text.text = "Wake up";
                        WelnoriaUI.sleepTextShadow.text.text = "Wake up"; 
                        break;
                    case Lang.TR:
                        WelnoriaUI.sleepText.text.text = "Uyan";
                        WelnoriaUI.sleepTextShadow.text.text = "Uyan"; 
                        break;
                }
            }
            else
            {
                switch (lang)
                {
                    case Lang.EN:
                        WelnoriaUI.sleepText.text.text = "Sleep";
                        WelnoriaUI.sleepTextShadow.text.text = "Sleep"; 
                        break;
                    case Lang.TR:
                        WelnoriaUI.sleepText.text.text = "Uyu";
                        WelnoriaUI.sleepTextShadow.text.text = "Uyu"; 
                        break;
                }
            }
        }
        else
        {
            WelnoriaUI.sleepText.selfColor = new Color (1f, 1f, 1f, 0f);
            WelnoriaUI.sleepTextShadow.selfColor = new Color (0f, 0f, 0f, 0f);
            WelnoriaUI.sleepFront.selfColor = new Color (1f, 1f, 1f, 0f);
            WelnoriaUI.sleepBack.selfColor = new Color (1f, 1f, 1f, 0f);
        }

        for (int i = 0; i < players.Length; i++)
        {
            PlayerScript player = players [i];
            if (player != null)
            {
                if (player.isDead)
                {
                    player.uiManager.hungerText.selfColor = new Color (1f, 1f, 1f, 0f);
                    player.uiManager.hungerTextShadow.selfColor = new Color (0f, 0f, 0f, 0f);
                    player.uiManager.hungerFront.selfColor = new Color (1f, 1f, 1f, 0f);
                    // Dead players keep their bar widths updated but are drawn fully transparent.
                    player.uiManager.hungerFront.transform.localScale = new Vector3 (showPercent (player.resourceManager.hunger), 1f, 1f);
                    player.uiManager.hungerBack.selfColor = new Color (1f, 1f, 1f, 0f);

                    player.uiManager.thirstText.selfColor = new Color (1f, 1f, 1f, 0f);
                    player.uiManager.thirstTextShadow.selfColor = new Color (0f, 0f, 0f, 0f);
                    player.uiManager.thirstFront.selfColor = new Color (1f, 1f, 1f, 0f);
                    player.uiManager.thirstFront.transform.localScale = new Vector3 (showPercent (player.resourceManager.thirst), 1f, 1f);
                    player.uiManager.thirstBack.selfColor = new Color (1f, 1f, 1f, 0f);

                    player.uiManager.energyText.selfColor = new Color (1f, 1f, 1f, 0f);
                    player.uiManager.energyTextShadow.selfColor = new Color (0f, 0f, 0f, 0f);
                    player.uiManager.energyFront.selfColor = new Color (1f, 1f, 1f, 0f);
                    player.uiManager.energyFront.transform.localScale = new Vector3 (showPercent (player.resourceManager.energy), 1f, 1f);
                    player.uiManager.energyBack.selfColor = new Color (1f, 1f, 1f, 0f);

                    player.uiManager.breathText.selfColor = new Color (1f, 1f, 1f, 0f);
                    player.uiManager.breathTextShadow.selfColor = new Color (0f, 0f, 0f, 0f);
                    player.uiManager.breathFront.selfColor = new Color (1f, 1f, 1f, 0f);
                    player.uiManager.breathFront.transform.localScale = new Vector3 (player.resourceManager.breath / 100f, 1f, 1f);
                    player.uiManager.breathBack.selfColor = new Color (1f, 1f, 1f, 0f);
                }
                else
                {
                    // Living players' bars use their own fade alphas unless makeUiAlphaZero hides
                    // them. Widths go through showPercent, so the bars fill completely at 90.
                    player.uiManager.hungerText.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.hungerAlpha);
                    player.uiManager.hungerTextShadow.selfColor = new Color (0f, 0f, 0f, makeUiAlphaZero ? 0f : player.resourceManager.hungerAlpha);
                    player.uiManager.hungerFront.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.hungerAlpha);
                    player.uiManager.hungerFront.transform.localScale = new Vector3 (showPercent (player.resourceManager.hunger), 1f, 1f);
                    player.uiManager.hungerBack.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.hungerAlpha);

                    player.uiManager.thirstText.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.thirstAlpha);
                    player.uiManager.thirstTextShadow.selfColor = new Color (0f, 0f, 0f, makeUiAlphaZero ? 0f : player.resourceManager.thirstAlpha);
                    player.uiManager.thirstFront.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.thirstAlpha);
                    player.uiManager.thirstFront.transform.localScale = new Vector3 (showPercent (player.resourceManager.thirst), 1f, 1f);
                    player.uiManager.thirstBack.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.thirstAlpha);

                    player.uiManager.energyText.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.energyAlpha);
                    player.uiManager.energyTextShadow.selfColor = new Color (0f, 0f, 0f, makeUiAlphaZero ? 0f : player.resourceManager.energyAlpha);
                    player.uiManager.energyFront.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.energyAlpha);
                    player.uiManager.energyFront.transform.localScale = new Vector3 (showPercent (player.resourceManager.energy), 1f, 1f);
                    player.uiManager.energyBack.selfColor = new Color (1f, 1f, 1f, makeUiAlphaZero ? 0f : player.resourceManager.energyAlpha);

                    // The breath bar shows whenever breath is below or above exactly 100, and it
                    // ignores makeUiAlphaZero. Unlike the other bars, its width divides by 100
                    // without a cap.
                    if (!player.isDead && player.resourceManager.breath != 100f)
                    {
                        player.resourceManager.breathAlpha = 1f;
                    }
                    else
                    {
                        player.resourceManager.breathAlpha = 0f;
                    }
                    player.uiManager.breathText.selfColor = new Color (1f, 1f, 1f, player.resourceManager.breathAlpha);
                    player.uiManager.breathTextShadow.selfColor = new Color (0f, 0f, 0f, player.resourceManager.breathAlpha);
                    player.uiManager.breathFront.selfColor = new Color (1f, 1f, 1f, player.resourceManager.breathAlpha);
                    player.uiManager.breathFront.transform.localScale = new Vector3 (player.resourceManager.breath / 100f, 1f, 1f);
                    player.uiManager.breathBack.selfColor = new Color (1f, 1f, 1f, player.resourceManager.breathAlpha);
                }
            }
        }

        if (timeSpeedTextTime > 0f && !TitleAnim.isOn)
        {
            // The label fades only at speed 0 or 1, so at higher speeds it stays on screen as a
            // reminder.
            if (timeSpeed == 0f || timeSpeed == 1f)
            {
                timeSpeedTextTime -= dtPure;
            }
            // Alpha is min(1, remaining time). Starting from 2, the label holds full opacity for
            // the first second of countdown and then fades out over the last second.
            timeSpeedText.color = new Color (timeSpeedText.color.r, timeSpeedText.color.g, timeSpeedText.color.b, timeSpeedTextTime > 1f ? 1f : timeSpeedTextTime);
            timeSpeedTextShadow.color = new Color (timeSpeedTextShadow.color.r, timeSpeedTextShadow.color.g, timeSpeedTextShadow.color.b, timeSpeedText.color.a);
            // The shadow shrinks from scale 1 at full alpha to 0.75 at zero, because (a + 3) / 4
            // maps 1 to 1 and 0 to 0.75.
            timeSpeedTextShadow.transform.localScale = Vector3.one * (timeSpeedText.color.a + 3f) / 4f;
            // The text is rebuilt only after the timeSpeed setter raised drawTimeSpeed, and it
            // shows the target speed rather than the eased one.
            if (WelnoriaUI.drawTimeSpeed)
            {
                WelnoriaUI.drawTimeSpeed = false;
                if (lang == Lang.EN)
                {
                    timeSpeedText.text = "Time Speed: " + timeSpeedNew;
                }
                else if (lang == Lang.TR)
                {
                    timeSpeedText.text = "Zaman Hızı: " + timeSpeedNew;
                }
            }
            timeSpeedTextShadow.text = timeSpeedText.text;
            Vector2 shadowOffset = WelnoriaUI.shadowDeltaPos(WelnoriaUI.shadowPeriod);
            timeSpeedText.transform.localPosition = new Vector3(shadowOffset.x, shadowOffset.y, 0f);
        }
        // saveLoadTextTime is set elsewhere when a save happens. It counts down on real time and
        // uses the same alpha and scale fade as the time-speed label.
        if (saveLoadTextTime > 0f && !TitleAnim.isOn)
        {
            saveLoadTextTime -= dtPure;
            saveLoadText.color = new Color (saveLoadText.color.r, saveLoadText.color.g, saveLoadText.color.b, saveLoadTextTime > 1f ? 1f : saveLoadTextTime);
            saveLoadTextShadow.color = new Color (saveLoadTextShadow.color.r, saveLoadTextShadow.color.g, saveLoadTextShadow.color.b, saveLoadText.color.a);
            saveLoadTextShadow.transform.localScale = Vector3.one * (saveLoadText.color.a + 3f) / 4f;
            if (lang == Lang.EN)
            {
                saveLoadText.text = "Game Saved";
            }
            else if (lang == Lang.TR)
            {
                saveLoadText.text = "Oyun Kaydedildi";
            }
            saveLoadTextShadow.text = saveLoadText.text;
            Vector2 shadowOffset = WelnoriaUI.shadowDeltaPos(WelnoriaUI.shadowPeriod);
            saveLoadText.transform.localPosition = new Vector3(shadowOffset.x, shadowOffset.y, 0f);
        }
        // Pulses the alert text between 1 - c and 1, where c is alarmLevelAlphaChange. With c =
        // 0.25, x = 2·time mod 0.5, and alpha rises from 0.75 to 1 while x < 0.25, then falls
        // back. One full cycle takes 0.25 s of game time.
        float alertTextAlpha = 2f * time % (ResourceManager.alarmLevelAlphaChange * 2f);
        alertTextAlpha = alertTextAlpha < ResourceManager.alarmLevelAlphaChange ? 1f - ResourceManager.alarmLevelAlphaChange + alertTextAlpha : 1f + ResourceManager.alarmLevelAlphaChange - alertTextAlpha;
        alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, alertTextAlpha);

        // The key is a product of distinct primes per condition: 11 for full, 13 for no soul
        // points, and 2, 3, 5, 7 for breath, thirst, hunger and energy at 30 or below. The "full"
        // alert plus one player low on thirst and energy gives 11 × 3 × 7 = 231.
        int alertKey = 1;
        if (ResourceManager.alertYouAreFullTimer > 0f)
        {
            alertKey *= 11;
            // Both alert timers run on real time, so the messages disappear even while paused.
            ResourceManager.alertYouAreFullTimer -= dtPure;
        }
        if (ResourceManager.alertNoSoulPointsTimer > 0f)
        {
            alertKey *= 13;
            ResourceManager.alertNoSoulPointsTimer -= dtPure;
        }
        for (int i = 0; i < players.Length; i++)
        {
            if (players [i] != null && !players [i].isDead)
            {
                PlayerScript player = players [i];
                if (!player.isDead && player.resourceManager.breath <= 30)
                {
                    alertKey *= 2;
                    // Total alert time per kind is accumulated in game time, and OnApplicationQuit
                    // reports it.
                    GameState.statisticsBreathAlertTotalTime += dt;
                }
                if (!player.isDead && player.resourceManager.thirst <= 30)
                {
                    alertKey *= 3;
                    GameState.statisticsThirstAlertTotalTime += dt;
                }
                if (!player.isDead && player.resourceManager.hunger <= 30)
                {
                    alertKey *= 5;
                    GameState.statisticsHungerAlertTotalTime += dt;
                }
                if (!player.isDead && player.resourceManager.energy <= 30)
                {
                    alertKey *= 7;
                    GameState.statisticsEnergyAlertTotalTime += dt;
                }
            }
        }
        // The text is rebuilt only when the set of conditions changes or the language was switched
        // this frame, which avoids building strings every frame.
        if (alertKey != alertKeyOld || WelnoriaUI.drawLang)
        {
            alertKeyOld = alertKey;
            alertText.text = "";
            if (ResourceManager.alertYouAreFullTimer > 0f)
            {
                switch (lang)
                {
                    case Lang.EN:
                        alertText.text += "YOU ARE FULL!\n";
                        break;
                    case Lang.TR:
                        alertText.text += "KARNIN TOK!\n";
                        break;
                }
            }
            if (ResourceManager.alertNoSoulPointsTimer > 0f)
            {
                switch (lang)
                {
                    case Lang.EN:
                        alertText.text += "NO SOUL POINTS!\n";
                        break;
                    case Lang.TR:
                        alertText.text += "RUH PUANI YOK!\n";
                        break;
                }
            }
            for (int i = 0; i < players.Length; i++)
            {
                if (players [i] != null && !players [i].isDead)
                {
                    PlayerScript player = players [i];
                    if (!player.isDead && player.resourceManager.breath <= 30)
                    {
                        // Player numbers are prefixed only when more than one player exists,
                        // starting from 1.
                        if (noOfPlayers > 1)
                        {
                            switch (lang)
                            {
                                case Lang.EN:
                                    alertText.text += "PLAYER " + (i + 1) + " ";
                                    break;
                                case Lang.TR:
                                    alertText.text += (i + 1) + ". OYUNCU ";
                                    break;
                            }
                        }
                        switch (lang)
                        {
                            case Lang.EN:
                                alertText.text += "BREATH ALERT\n";
                                break;
                            case Lang.TR:
                                alertText.text += "NEFES ALARMI\n";
                                break;
                        }
                    }
                    if (!player.isDead && player.resourceManager.thirst <= 30)
                    {
                        if (noOfPlayers > 1)
                        {
                            switch (lang)
                            {
                                case Lang.EN:
                                    alertText.text += "PLAYER " + (i + 1) + " ";
                                    break;
                                case Lang.TR:
                                    alertText.text += (i + 1) + ". OYUNCU ";
                                    break;
                            }
                        }
                        switch (lang)
                        {
                            case Lang.EN:
                                alertText.text += "THIRST ALERT\n";
                                break;
                            case Lang.TR:
                                alertText.text += "SUSUZLUK ALARMI\n";
                                break;
                        }
                    }
                    if (!player.isDead && player.resourceManager.hunger <= 30)
                    {
                        if (noOfPlayers > 1)
                        {
                            switch (lang)
                            {
                                case Lang.EN:
                                    alertText.text += "PLAYER " + (i + 1) + " ";
                                    break;
                                case Lang.TR:
                                    alertText.text += (i + 1) + ". OYUNCU ";
                                    break;
                            }
                        }
                        switch (lang)
                        {
                            case Lang.EN:
                                alertText.text += "HUNGER ALERT\n";
                                break;
                            case Lang.TR:
                                alertText.text += "AÇLIK ALARMI\n";
                                break;
                        }
                    }
                    if (!player.isDead && player.resourceManager.energy <= 30)
                    {
                        if (noOfPlayers > 1)
                        {
                            switch (lang)
                            {
                                case Lang.EN:
                                    alertText.text += "PLAYER " + (i + 1) + " ";
                                    break;
                                case Lang.TR:
                                    alertText.text += (i + 1) + ". OYUNCU ";
                                    break;
                            }
                        }
                        switch (lang)
                        {
                            case Lang.EN:
                                alertText.text += "ENERGY ALERT\n";
                                break;
                            case Lang.TR:
                                alertText.text += "ENERJİ ALARMI\n";
                                break;
                        }
                    }
                }
            }
        }

        // The full-screen warning pulses when any living player has hunger, thirst, energy or
        // breath below 15. Alpha goes 0 to 0.5 and back every 0.5 s of game time.
        bool makeWholePage = false;
        for (int i = 0; i < players.Length; i++)
        {
            if (players [i] != null && !players [i].isDead)
            {
                if (players [i].resourceManager.hunger < 15f || players [i].resourceManager.thirst < 15f || players [i].resourceManager.energy < 15f || players[i].resourceManager.breath < 15f)
                {
                    makeWholePage = true;
                    break;
                }
            }
        }
        if (makeWholePage)
        {
            float alpha = 2f * time % 1f;
            alpha = alpha < 0.5f ? alpha : 1f - alpha;
            alertCanvasGroup.alpha = alpha;
        }
        else
        {
            alertCanvasGroup.alpha = 0f;
        }
        // drawLang is cleared after the alerts had their chance to rebuild, so a language change
        // triggers one rebuild.
        WelnoriaUI.drawLang = false;
    }

    /// <summary>
    /// Bar fraction capped at 1. With the default max of 90, a value of 45 gives 0.5 and 100 gives
    /// 1.
    /// </summary>
    public static float showPercent(float number, float max = 90f)
    {
        return Mathf.Min(1f, number / max);
    }

    public static string getTimeOfDayString(TimeOfDay timeOfDay)
    {
        if (timeOfDay == TimeOfDay.Morning)
        {
            if (lang == Lang.EN)
            {
                return "Morning";
            }
            else if (lang == Lang.TR)
            {
                return "Sabah";
            }
        }
        else if (timeOfDay == TimeOfDay.Noon)
        {
            if (lang == Lang.EN)
            {
                return "Noon";
            }
            else if (lang == Lang.TR)
            {
                return "Öğle";
            }
        }
        else if (timeOfDay == TimeOfDay.Afternoon)
        {
            if (lang == Lang.EN)
            {
                return "Afternoon";
            }
            else if (lang == Lang.TR)
            {
                return "İkindi";
            }
        }
        else if (timeOfDay == TimeOfDay.Evening)
        {
            if (lang == Lang.EN)
            {
                return "Evening";
            }
            else if (lang == Lang.TR)
            {
                return "Akşam";
            }
        }
        else if (timeOfDay == TimeOfDay.Night)
        {
            if (lang == Lang.EN)
            {
                return "Night";
            }
            else if (lang == Lang.TR)
            {
                return "Gece";
            }
        }
        // Reached for any other language or time-of-day value, which yields an empty label.
        return "";
    }

    public static TimeOfDay getTimeOfDay(float time)
    {
        // Splits the day by fraction. With a day of 480, Morning covers 0–48, Noon 48–168,
        // Afternoon 168–264, Evening 264–360 and Night 360–456, and 456–480 counts as Morning
        // again. These bounds are separate from the lighting phases in dayNightCycle.
        float dayFraction = (time % dayLength) / dayLength;
        if (dayFraction < .1f) {
            return TimeOfDay.Morning;
        } else if (dayFraction < .35f) {
            return TimeOfDay.Noon;
        }
        else if (dayFraction < .55f) {
            return TimeOfDay.Afternoon;
        }
        else if (dayFraction < .75f) {
            return TimeOfDay.Evening;
        }
        else if (dayFraction < .95f) {
            return TimeOfDay.Night;
        }
        else {
            return TimeOfDay.Morning;
        }
    }

    void dayNightCycle()
    {
        // Position in the current day from 0 to 1. The lighting phases change at 0.4, 0.5, 0.6,
        // 0.8 and 0.9.
        float scaleDayNight = (time % dayLength) / dayLength;
        if (GameState.randomMap != null)
        {
            // The multiplier eases from 10 at the first island toward 10 × (1 - 0.8) = 2 at the
            // final island, since the easing starts at 1 with a change of -0.8 over the island
            // span. A random map measures distance from the origin, and the fixed map measures x.
            fishRateMultiplier = 10f * Easing.Linear (Geometry.lengthOfVector3 (transform.position) - firstIslandX, 1f, -0.8f, finalIslandX - firstIslandX);
        }
        else
        {
            fishRateMultiplier = 10f * Easing.Linear (transform.position.x - firstIslandX, 1f, -0.8f, finalIslandX - firstIslandX);
        }
        if (atMenuScene)
        {
            // The menu scene is frozen at 0.7, a fixed night look.
            scaleDayNight = 0.7f;
        }
        if (scaleDayNight < 0.4f)
        {
            weatherColor = new Color (1f, 1f, 1f);
            fishRate = 1f * fishRateMultiplier;
            rainRateMultiplier = 10f;
            // The shadow direction turns 300° across the day. Its z offset is 0.1.
            shadowVector = Geometry.createVector3 (scaleDayNight * 300f, DefaultShadowDistance) + Vector3.forward * 0.1f;
            SpriteEffect.shadowColor = new Color (0f, 0f, 0f, 0.5f);
            Cloud.cloudColor = Color.white;
        }//morning
        //1
        else if (scaleDayNight < 0.5f)
        {
            // Green and blue fall from 1 to 0.6 across 0.4–0.5. The shadow lengthens from 0.3 to
            // 0.4 while its angle keeps turning at 300 degrees per day.
            weatherColor = new Color (1f, 1f - (scaleDayNight - 0.4f) * 4f, 1f - (scaleDayNight - 0.4f) * 4f);
            fishRate = 7f * fishRateMultiplier;
            rainRateMultiplier = 15f;
            shadowVector = Geometry.createVector3 (scaleDayNight * 300f, DefaultShadowDistance + (scaleDayNight - 0.4f)) + Vector3.forward * 0.1f;
            SpriteEffect.shadowColor = new Color (0f, 0f, 0f, 0.5f);
            Cloud.cloudColor = Color.white;
        }//noon
        //1 -> 0
        else if (scaleDayNight < 0.6f)
        {
            // Sunset: red drops from 1 to 0.4 and green from 0.6 to 0.4. The shadow shrinks from
            // 0.4 to 0, its alpha fades from 0.5 to 0.25, and clouds darken from white to 0.7
            // grey, meeting the night values at 0.6.
            weatherColor = new Color (1f - (scaleDayNight - 0.5f) * 6f, 0.6f - (scaleDayNight - 0.5f) * 2f, 0.6f);
            fishRate = 6f * fishRateMultiplier;
            rainRateMultiplier = 20f;
            shadowVector = Geometry.createVector3 (scaleDayNight * 300f, DefaultShadowDistance + 0.1f - 10f * (DefaultShadowDistance + 0.1f) * (scaleDayNight - 0.5f)) + Vector3.forward * 0.1f;
            SpriteEffect.shadowColor = new Color (0f, 0f, 0f, 0.5f - 2.5f * (scaleDayNight - 0.5f));
            Cloud.cloudColor = new Color (1f - 3f * (scaleDayNight - 0.5f), 1f - 3f * (scaleDayNight - 0.5f), 1f - 3f * (scaleDayNight - 0.5f));
        }//sunset
        //0
        else if (scaleDayNight < 0.8f)
        {
            // Night has no horizontal shadow, only the 0.1 z offset. Clouds brighten back from 0.7
            // to 1 by 0.8, and rain is most likely in this phase.
            weatherColor = new Color (0.4f, 0.4f, 0.6f);
            fishRate = 4f * fishRateMultiplier;
            rainRateMultiplier = 30f;
            shadowVector = Vector3.forward * 0.1f;
            SpriteEffect.shadowColor = new Color (0f, 0f, 0f, 0.25f);
            Cloud.cloudColor = new Color (0.7f + 1.5f * (scaleDayNight - 0.6f), 0.7f + 1.5f * (scaleDayNight - 0.6f), 0.7f + 1.5f * (scaleDayNight - 0.6f));
        }//night
        //0 -> 0.4
        else if (scaleDayNight < 0.9f)
        {
            // Sunrise mirrors sunset: red climbs from 0.4 to 1 and green from 0.4 to 0.6, reaching
            // the values of the last phase at 0.9. The shadow alpha returns from 0.25 to 0.5.
            weatherColor = new Color (0.4f + (scaleDayNight - 0.8f) * 6f, 0.4f + (scaleDayNight - 0.8f) * 2f, 0.6f);
            fishRate = 2f * fishRateMultiplier;
            rainRateMultiplier = 10f;
            // The angle (scaleDayNight - 1) × 300 runs from -60 to 0 degrees by the end of the
            // day, so it meets the morning phase's angle of 0 at the wrap. The length grows from 0
            // at 0.8 to 0.15 at 0.9 and 0.3 at 1, matching the morning default.
            shadowVector = Geometry.createVector3 ((scaleDayNight - 1f) * 300f, 5 * DefaultShadowDistance * (scaleDayNight - 0.8f)) + Vector3.forward * 0.1f;
            SpriteEffect.shadowColor = new Color (0f, 0f, 0f, 0.25f + 2.5f * (scaleDayNight - 0.8f));
            Cloud.cloudColor = Color.white;
        }//sunrise
        //0.4 -> 1
        else
        {
            // Green and blue return from 0.6 to 1 by the end of the day. The rain multiplier is
            // lowest in this phase.
            weatherColor = new Color (1f, 0.6f + (scaleDayNight - 0.9f) * 4f, 0.6f + (scaleDayNight - 0.9f) * 4f);
            fishRate = 1f * fishRateMultiplier;
            rainRateMultiplier = 1f;
            shadowVector = Geometry.createVector3 ((scaleDayNight - 1f) * 300f, 5 * DefaultShadowDistance * (scaleDayNight - 0.8f)) + Vector3.forward * 0.1f;
            SpriteEffect.shadowColor = new Color (0f, 0f, 0f, 0.5f);
            Cloud.cloudColor = Color.white;
        } //morning
        //1
        if (magicLureFish > 0f || developerMode)
        {
            // Fish lure magic and developer mode both override the phase and distance rate.
            fishRate = 70f;
        }
        if (Storm.instance != null)
        {
            // A storm tints the phase colour by multiplying each channel by the storm's colour and
            // strength.
            weatherColor = new Color (weatherColor.r * Storm.colorToMultiply.r * Storm.colorMultiplier, weatherColor.g * Storm.colorToMultiply.g * Storm.colorMultiplier, weatherColor.b * Storm.colorToMultiply.b * Storm.colorMultiplier);
        }
        rainTimer += dt;
        // Rain alternates between dry spells of 150–350 game seconds and wet spells of 50–250 with
        // a random strength from 0.3 to 1. rainPeriod starts at 0, so the first call opens a wet
        // spell right away.
        if (rainTimer >= rainPeriod)
        {
            rainTimer -= rainPeriod;
            if (rainRateThisPeriod > 0f)
            {
                rainRateThisPeriod = 0f;
                rainPeriod = UnityEngine.Random.Range (150f, 350f);
            }
            else
            {
                rainRateThisPeriod = UnityEngine.Random.Range (0.3f, 1f);
                rainPeriod = UnityEngine.Random.Range (50f, 250f);
            }
        }
        // The effective rain rate is the phase multiplier times the spell strength, which is 0
        // during a dry spell. Update checks rainRate only while raining is true.
        rainRate = rainRateMultiplier * rainRateThisPeriod;
        if (!atMenuScene && !Game.debugNoGoldAndSoulPoints)
        {
            // Drops begin only after the first island is reached, or at once in fullBoatMode. They
            // are measured from the boat position.
            if (GameState.arrivedAtFirstIsland || Game.fullBoatMode)
            {
                if (Geometry.lengthOfVector3 (BoatScript.position - lastSoulPointPos) >= SoulPointDistance)
                {
                    lastSoulPointPos = BoatScript.position;
                    // The soul point appears 30 units out at the boat angle plus or minus 30
                    // degrees, and it is then placed at z = 2. Gold uses the same placement.
                    GameObject soulPoint = createSoulPointOnSea(BoatScript.position + Geometry.createVector3(BoatScript.angle + Random.Range(-30f, 30f) , 30f));
                    soulPoint.transform.position = new Vector3 (soulPoint.transform.position.x, soulPoint.transform.position.y, 2f);
                }
                if (Geometry.lengthOfVector3 (BoatScript.position - lastGoldPos) >= GoldDistance)
                {
                    lastGoldPos = BoatScript.position;
                    GameObject goldPrefab = gold1Prefab;
                    // One gold drop in ten is the 5-gold prefab.
                    if (Random.value <= 0.1f)
                    {
                        goldPrefab = gold5Prefab;
                    }
                    GameObject goldGO = Instantiate (goldPrefab, BoatScript.position + Geometry.createVector3(BoatScript.angle + Random.Range(-30f, 30f) , 30f), Quaternion.identity);
                    goldGO.transform.position = new Vector3 (goldGO.transform.position.x, goldGO.transform.position.y, 2f);
                    goldGO.name = "Gold";
                    PickUpResource goldPickup = goldGO.GetComponent<PickUpResource> ();
                    // Marking the pickup as in water.
                    goldPickup.inWater = true;
                }
            }
        }

        if (windChangeTimer > 0f)
        {
            windChangeTimer -= dt;
            // Each axis eases from the old to the new wind with a sine in-out curve, using elapsed
            // time 15 - windChangeTimer. z is forced to 0. When the timer runs out, the target is
            // used exactly.
            _windVector = new Vector3 (Easing.SineEaseInOut (WindChangePeriod - windChangeTimer, windVectorOld.x, windVectorNew.x - windVectorOld.x, WindChangePeriod), Easing.SineEaseInOut (WindChangePeriod - windChangeTimer, windVectorOld.y, windVectorNew.y - windVectorOld.y, WindChangePeriod), 0f);
        }
        else
        {
            _windVector = windVectorNew;
        }

        //change timeSpeed smoothly
        if (timeSpeedChangeTime > 0f)
        {
            // Uses real frame time, not dt, so the transition finishes even when the target or
            // current speed is 0; a transition measured in game time would never finish while
            // paused.
            timeSpeedChangeTime -= Time.deltaTime;
            _timeSpeed = Easing.Linear (TimeSpeedChangePeriod - timeSpeedChangeTime, timeSpeedOld, timeSpeedNew - timeSpeedOld, TimeSpeedChangePeriod);
        }
        else
        {
            _timeSpeed = timeSpeedNew;
        }

        if (debugAlwaysNorthWind)
        {
            // The debug north wind is requested only while the target still has an x component.
            // After that the target x is 0, so the request is not repeated every frame.
            if (windVectorNew.x != 0f)
            {
                windVector = new Vector3 (0f, 0.5f, 0f);
            }
        }
        else if (GameState.arrivedAtFirstIsland || fullBoatMode)
        {
            // Natural wind changes also start only after the first island or in fullBoatMode. The
            // new wind goes through the setter, so it is eased in and the 150 s clock restarts.
            windTimeSinceLastChanged += dt;
            if (windTimeSinceLastChanged > WindNaturalChangePeriod)
            {
                windVector = Geometry.createVector3(Random.Range(0f, 360f), 0.5f);
            }
        }
    }

    public static void timeSpeedIncrease(bool isAuto = false)
    {
        // A manual increase ends auto mode. The automatic call passes true so the flag stays set.
        if(!isAuto)
        {
            autoTimeSpeededUp = false;
        }
        autoTimeSpeedUpTimer = 0f;
        // Steps are 0.5 → 1 → 2 → 3 → 4, and a target of 0 becomes 1. Past 4, speed goes up by 2
        // to 6, 8 and 10, but only while every existing player sleeps. At 10 or above nothing
        // changes.
        if (timeSpeedNew == 0.5f)
        {
            timeSpeed = 1f;
        }
        else if (timeSpeedNew < 4f)
        {
            timeSpeed = timeSpeedNew + 1f;
        }
        else if (timeSpeedNew < 10f)
        {
            // Empty slots are skipped, so they do not block the check. A single awake player stops
            // the step.
            bool allPlayersAreSleeping = true;
            for (int i = 0; i < instance.players.Length; i++)
            {
                if (instance.players [i] != null)
                {
                    if (!instance.players [i].sleeping)
                    {
                        allPlayersAreSleeping = false;
                        break;
                    }
                }
            }
            if (allPlayersAreSleeping)
            {
                timeSpeed = timeSpeedNew + 2f;
            }
        }
    }
    public static void timeSpeedDecrease()
    {
        autoTimeSpeedUpTimer = 0f;
        autoTimeSpeededUp = false;
        // From 1 the speed halves to 0.5, and from any higher speed it drops straight to 1. At 0.5
        // or 0 the target stays unchanged.
        if (timeSpeedNew == 1f)
        {
            timeSpeed = 0.5f;
        }
        else if (timeSpeedNew > 1f)
        {
            timeSpeed = 1f;
        }
    }

    public static void Reset()
    {
        time = 0f;
        // Setting the field first means that any transition the setter starts runs from 1 to 1
        // instead of from the previous speed. If the target is already 1, the setter does nothing.
        _timeSpeed = 1f;
        timeSpeed = 1f;
        paused = false;
    }

    public static void PauseUnpause()
    {
        // Ignored inside the debounce window, on the menu scene, or while the co-op death menu is
        // open.
        if (menuTimeCounter < MenuPeriod || instance.atMenuScene || CoopPlayerDiedMenu.isActive)
        {
            return;
        }
        // Restarting the debounce here ensures a single press cannot toggle twice.
        menuTimeCounter = 0f;
        paused = !paused;
        if (paused)
        {
            // Saves the target, not the eased value, so pausing mid-transition still resumes at
            // the chosen speed. The change to 0 itself eases over 0.2 s of real time.
            timeSpeedBeforePause = timeSpeedNew;
            timeSpeed = 0f;
            // Talking NPCs hide their dialogue boxes while paused and show them again on unpause.
            // Null entries in the list are skipped.
            foreach (NPC npc in NPC.currentlyTalkingNPCs)
            {
                if (npc != null)
                {
                    npc.HideBoxes();
                }
            }
            System.GC.Collect();
            if (instance.timeSinceLastSaveText != null)
            {
                // Minutes since the last save, rounded: 200 seconds shows as 3 minutes.
                int timeSinceLastSaveMinutes = Mathf.RoundToInt(GameState.lastSaveTime / 60f);
                if (lang == Lang.EN)
                {
                    instance.timeSinceLastSaveText.text = "Last save: " + timeSinceLastSaveMinutes + " minutes ago";
                }
                else if (lang == Lang.TR)
                {
                    instance.timeSinceLastSaveText.text = "Son kayıt: " + timeSinceLastSaveMinutes + " dakika önce";
                }
            }
        }
        else
        {
            timeSpeed = timeSpeedBeforePause;
            foreach (NPC npc in NPC.currentlyTalkingNPCs)
            {
                if (npc != null)
                {
                    npc.ShowBoxes();
                }
            }
        }
        // The pause menu is shown exactly when paused is true after the toggle.
        instance.menu.SetActive(paused);
    }

    public GameObject createSoulPointOnSea(Vector3 pos)
    {
        // Soul points come from a shared pool and are marked as spawned at sea.
        GameObject soulPoint = ObjectPool.soulPointPool.get (pos);
        soulPoint.GetComponent<SoulPoint> ().bornInSea = true;
        return soulPoint;
    }

    void OnApplicationQuit()
    {
        // Saves global data before sending the session length in two analytics events.
        GameState.GlobalSave();
        WelnoriaAnalytics.CustomEvent ("sessionEnded", new Dictionary<string, object>
            {
                {"realTimeSinceStartup", Time.realtimeSinceStartup}
            });
        WelnoriaAnalytics.GameAnalyticsEvent("sessionEnded", Time.realtimeSinceStartup);
        // The four alert totals gathered in handleUI are sent under separate names for co-op
        // (fullBoatMode) and single play.
        if (fullBoatMode)
        {
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsHungerAlertTotalTimeCoop",
                GameState.statisticsHungerAlertTotalTime);
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsThirstAlertTotalTimeCoop",
                GameState.statisticsThirstAlertTotalTime);
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsEnergyAlertTotalTimeCoop",
                GameState.statisticsEnergyAlertTotalTime);
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsBreathAlertTotalTimeCoop",
                GameState.statisticsBreathAlertTotalTime);
        }
        else
        {
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsHungerAlertTotalTime",
                GameState.statisticsHungerAlertTotalTime);
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsThirstAlertTotalTime",
                GameState.statisticsThirstAlertTotalTime);
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsEnergyAlertTotalTime",
                GameState.statisticsEnergyAlertTotalTime);
            WelnoriaAnalytics.GameAnalyticsEvent("statisticsBreathAlertTotalTime",
                GameState.statisticsBreathAlertTotalTime);
        }
    }

    /// <summary>
    /// Selects which message the death screen shows. It is chosen separately from the load type
    /// that decides what happens after the reload.
    /// </summary>
    enum LoadText
    {
        YouAreDead,
        KillerWhale,
        BreathDeath,
        FireDeath,
        HungerDeath,
        ThirstDeath,
        FaintedForAShortWhile,
        FaintedForALongWhile
    }

    public static void deadScreen(DeadReason deadReason)
    {
        LoadText loadText = LoadText.YouAreDead;
        CameraScript.instance.loadingBlackScreen.gameObject.SetActive(true);
        CameraScript.instance.loadingBlackScreenTipText.text = GetTipText();
        CameraScript.instance.deadScreenTimer = 5f;
        Image blackScreen = CameraScript.instance.loadingBlackScreen;
        Text deadLoadingText = CameraScript.instance.loadingBlackScreenLoadingText;
        Text deadTipText = CameraScript.instance.loadingBlackScreenTipText;
        // The black screen and both texts are set to zero alpha.
        blackScreen.color = new Color(blackScreen.color.r, blackScreen.color.g, blackScreen.color.b, 0f);
        deadLoadingText.color = new Color(deadLoadingText.color.r, deadLoadingText.color.g, deadLoadingText.color.b, 0f);
        deadTipText.color = new Color(deadTipText.color.r, deadTipText.color.g, deadTipText.color.b, 0f);
        // Checks run in order. Multiplayer or a nap death always gives a plain reload. Otherwise
        // the four-dragon state wakes the player on the boat. Fire and killer whale deaths reload
        // with their own message. Hunger, thirst and breath deaths go to the fainting rules below.
        if (noOfPlayers > 1 || deadReason == DeadReason.Nap)
        {
            GameState.loadType = LoadType.None;
            loadText = LoadText.YouAreDead;
        }
        else if (instance.fourDragonsAreHere)
        {
            GameState.loadType = LoadType.WakeUpOnBoatAfterRedDragons;
            loadText = LoadText.FaintedForALongWhile;
        }
        else if ((deadReason == DeadReason.Fire) || (deadReason == DeadReason.KillerWhale))
        {
            GameState.loadType = LoadType.None;
            if (deadReason == DeadReason.Fire)
            {
                loadText = LoadText.FireDeath;
            }
            else if (deadReason == DeadReason.KillerWhale)
            {
                loadText = LoadText.KillerWhale;
            }
        }
        else if ((deadReason == DeadReason.Hunger) || (deadReason == DeadReason.Thirst) || (deadReason == DeadReason.Breath))
        {
            float rand = Random.value;
            // A saved ghost always turns the death into a short faint with a ghost on board.
            // Without one, a coin flip either wakes the player near an island after a long faint
            // or shows the real cause of death with a plain reload.
            if (GameState.numSavedGhosts > 0)
            {
                GameState.loadType = LoadType.WakeUpWithGhostOnBoat;
                loadText = LoadText.FaintedForAShortWhile;
            }
            else if (rand < 0.5f)
            {
                GameState.loadType = LoadType.WakeUpNearIsland;
                loadText = LoadText.FaintedForALongWhile;
            }
            else
            {
                GameState.loadType = LoadType.None;
                if (deadReason == DeadReason.Hunger)
                {
                    loadText = LoadText.HungerDeath;
                }
                else if (deadReason == DeadReason.Thirst)
                {
                    loadText = LoadText.ThirstDeath;
                }
                else if (deadReason == DeadReason.Breath)
                {
                    loadText = LoadText.BreathDeath;
                }
            }
        }
        else
        {
            Debug.LogError("NOT IMPLEMENTED");
        }
        // Every message except the two fainting ones says that the last save is loading. The TR
        // check comes first, so any other language gets English.
        if (loadText == LoadText.YouAreDead)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Öldünüz.\nSon kayıt yükleniyor.";
            }
            else
            {
                deadLoadingText.text = "You are dead.\nLoading last save file.";
            }
        }
        else if (loadText == LoadText.FireDeath)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Yanarak öldünüz. Kusura bakmayın.\nSon kayıt yükleniyor.";
            }
            else
            {
                deadLoadingText.text = "You were burnt to death.\nLoading last save file.";
            }
        }
        else if (loadText == LoadText.ThirstDeath)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Susuzluktan öldünüz.\nSon kayıt yükleniyor.";
            }
            else
            {
                deadLoadingText.text = "You died from dehydration.\nLoading last save file.";
            }
        }
        else if (loadText == LoadText.HungerDeath)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Açlıktan öldünüz.\nSon kayıt yükleniyor.";
            }
            else
            {
                deadLoadingText.text = "You died from starvation.\nLoading last save file.";
            }
        }
        else if (loadText == LoadText.BreathDeath)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Boğuldunuz.\nSon kayıt yükleniyor.";
            }
            else
            {
                deadLoadingText.text = "You drowned.\nLoading last save file.";
            }
        }
        else if (loadText == LoadText.KillerWhale)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Bir katil balina tarafından öldürüldünüz.\nSon kayıt yükleniyor.";
            }
            else
            {
                deadLoadingText.text = "You were killed by a killer whale.\nLoading last save file.";
            }
        }
        else if (loadText == LoadText.FaintedForAShortWhile)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Bayıldınız.\nÇok kısa bir süre için kendinizde değildiniz.\nŞimdi uyanıyorsunuz.";
            }
            else
            {
                deadLoadingText.text = "You fainted.\nYou have been unconscious only for a short while.\nNow you are waking up.";
            }
        }
        else if (loadText == LoadText.FaintedForALongWhile)
        {
            if (lang == Lang.TR)
            {
                deadLoadingText.text = "Bayıldınız.\nUzun süre kendinizde değildiniz.\nŞimdi uyanıyorsunuz.";
            }
            else
            {
                deadLoadingText.text = "You fainted.\nYou have been unconscious for a long while.\nNow you are waking up.";
            }
        }

        // The state is saved into a slot named "dead", and the current slot name is restored
        // straight after, so later saves go back to the player's own slot.
        string cachedSlotToSave = GameState.saveSlot;
        GameState.saveSlot = "dead";
        GameState.Save(false, false);
        GameState.saveSlot = cachedSlotToSave;
    }

    void developerShenanigans()
    {
        // Number keys 3 to 0 and the minus key pick an island. If several are pressed in the same
        // frame, the last check wins.
        Island island = Island.None;
        if (Input.GetKeyDown (KeyCode.Alpha3))
        {
            island = Island.Home;
        }
        if (Input.GetKeyDown (KeyCode.Alpha4))
        {
            island = Island.Graveyard;
        }
        if (Input.GetKeyDown (KeyCode.Alpha5))
        {
            island = Island.Busy;
        }
        if (Input.GetKeyDown (KeyCode.Alpha6))
        {
            island = Island.Green;
        }
        if (Input.GetKeyDown (KeyCode.Alpha7))
        {
            island = Island.Lonelyman;
        }
        if (Input.GetKeyDown (KeyCode.Alpha8))
        {
            island = Island.White;
        }
        if (Input.GetKeyDown (KeyCode.Alpha9))
        {
            island = Island.Cave;
        }
        if (Input.GetKeyDown (KeyCode.Alpha0))
        {
            island = Island.Volcano;
        }
        if (Input.GetKeyDown (KeyCode.Minus))
        {
            island = Island.Final;
        }
        bool far = false;
        // The equals key teleports with Island.None, and the far flag keeps the teleport going
        // despite the None island.
        if (Input.GetKeyDown (KeyCode.Equals))
        {
            island = Island.None;
            far = true;
        }
        if (island != Island.None || far)
        {
            IslandContainer islandContainer = IslandContainer.Get (island);
            Vector3 playerPos = islandContainer.transform.position;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i] != null)
                {
                    playerPos.z = players[i].transform.position.z;
                    // Each player lands up to 1 unit from the island centre in a random direction
                    // and keeps its own z. The boat is then summoned to player 1 by magic.
                    players[i].transform.position = playerPos + Geometry.createVector3 (Random.value * 360f, Random.value);
                }
            }
            MagicButton.callMagic (Magic.callBoat, players[0]);
            GameState.lastIslandIdPlayerWasOn = islandContainer.id;
            // The island id is always recorded, but the island enum only for named islands, so the
            // equals-key jump keeps the previous value.
            if (island != Island.None)
            {
                GameState.lastIslandPlayerWasOn = island;
            }
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.dolphins);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.killerWhale);
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.mantaRay);
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.dragonRed);
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            // Saves and flushes PlayerPrefs at once.
            GameState.Save(false, true);
            PlayerPrefs.Save();
            System.GC.Collect();
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.fishJumpy);
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            GameState.Load();
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.dragonLandOnBoat);
        }
        if (Input.GetKeyDown(KeyCode.F9))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.storm);
        }
        if (Input.GetKeyDown(KeyCode.F10))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.heatWave);
        }
        if (Input.GetKeyDown(KeyCode.F11))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.deadBoat);
        }
        if (Input.GetKeyDown(KeyCode.F12))
        {
            SeaEvent.randomInstance.callEvent (SeaEvent.SeaEventType.waterBox);
        }
        if (Input.GetKeyDown(KeyCode.Insert))
        {
            ResourceManager.gold = Random.Range(10, 150);
            WelnoriaUI.drawMoney = true;
        }
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            // Wipes all stored preferences, including the tip counter, regenerates achievements,
            // and then shakes the screen and flashes grey.
            PlayerPrefs.DeleteAll();
            Achievement.GenerateAchievements();
            CameraScript.AddScreenShake(1f, 1f);
            CameraScript.flashColor(new Color(.7f,.7f,.7f));
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            for (int i = 0; i < players.Length; i++)
            {
                if (players [i] != null)
                {
                    players [i].resourceManager.hunger = Random.Range (0f, 100f);
                    players [i].resourceManager.thirst = Random.Range (0f, 100f);
                    players [i].resourceManager.energy = Random.Range (0f, 100f);
                    // Randomises hunger, thirst and energy between 0 and 100 for every player and
                    // revives any dead ones.
                    if (players[i].isDead)
                    {
                        players[i].undie();
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.End))
        {
            ObjectPool.soulPointPool.get (players[0].transform.position);
        }
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            magicChaseAwayTrouble = 15f;
        }
        if (Input.GetKeyDown(KeyCode.PageDown) && BoatScript.instance != null)
        {
            // Moves the boat's body under player 1.
            BoatScript.instance.body.position = new Vector2(players[0].transform.position.x, players[0].transform.position.y);
        }
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            CameraScript.flashColor(new Color(1, 0, 0.5f, 1));
            LoveInterest.LOVE = 20;
        }
        if (Input.GetKeyDown(KeyCode.Numlock))
        {
            // Skips a quarter of a day, which is 120 game seconds at the default day length.
            time += dayLength * 0.25f;
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            DreamsControl.DebugDream(0);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            DreamsControl.DebugDream(1);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            DreamsControl.DebugDream(2);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            DreamsControl.DebugDream(3);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            // E, R and T toggle the effects parent, the UI canvas and the TrailerAlpha object on
            // and off.
            EffectsParent.instance.gameObject.SetActive(!EffectsParent.instance.gameObject.activeSelf);
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            UICanvas.instance.gameObject.SetActive(!UICanvas.instance.gameObject.activeSelf);
        }
        if (Input.GetKeyDown(KeyCode.T)
            && TrailerAlpha.instance != null)
        {
            TrailerAlpha.instance.gameObject.SetActive(!TrailerAlpha.instance.gameObject.activeSelf);
        }
        if (Input.GetKeyDown(KeyCode.Y))
        {
            Debug.Log(SoulNPC.SOUL);
        }
    }

    /// <summary>
    /// Joystick input wins when both kinds happen in the same frame. It selects the gamepad and
    /// hides the cursor, while keyboard input selects the keyboard and shows it. With no input at
    /// all, the previous choice and cursor state stay as they are.
    /// </summary>
    void checkActiveController()
    {
        //is controller active?
        if (Input.GetButton(InputStr.magicJoystick) || Input.GetButton(InputStr.interactJoystick)
            || Input.GetAxisRaw(InputStr.horizontalJoystick) != 0f || Input.GetAxisRaw(InputStr.verticalJoystick) != 0f
            || Input.GetAxisRaw(InputStr.horizontalDpad) != 0f || Input.GetAxisRaw(InputStr.verticalDpad) != 0f)
        {
            activeController = PlayerScript.Controller.Controller;
            Cursor.visible = false;
        }
        //or keyboard
        else if (Input.GetButton(InputStr.magic) || Input.GetButton(InputStr.Interact)
            || Input.GetAxisRaw(InputStr.Horizontal) != 0f || Input.GetAxisRaw(InputStr.Vertical) != 0f
            || Input.GetAxisRaw(InputStr.ZoomKeyboard) != 0)
        {
            activeController = PlayerScript.Controller.Keyboard;
            Cursor.visible = true;
        }
        //in both cases capture mouse if mouse is clicked
        if (Input.GetMouseButton(0))
        {
            Cursor.visible = true;
        }
    }

    public static void setupLoadingScreen()
    {
        instance.loadingBlackScreen.SetActive(true);
        // Only EN gets the English label. Every other language falls through to Turkish.
        if (lang == Lang.EN)
        {
            instance.loadingText.text = "Loading...";
        }
        else
        {
            instance.loadingText.text = "Yükleniyor...";
        }
        // Fetching a tip also advances the stored tip counter, so each loading screen shows the
        // next tip.
        instance.loadingTipText.text = GetTipText();
    }
}
