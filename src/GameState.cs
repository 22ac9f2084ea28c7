/*
 * Keeps the run's story progress and writes and reads a game's state through PlayerPrefs, using
 * keys prefixed by the static saveSlot. Awake resets the static state and sets up mode-specific
 * objects. Start then writes an initial save for a fresh slot or loads an existing one, and Update
 * advances the story-mode milestones from boat and player positions. The milestone property
 * setters have side effects (resources, wind, dreams, analytics) that are partly suppressed while
 * loadInProgress is true. Save can recurse once to write a rollback copy keyed by the last island
 * id, while Load reads that copy, the "dead" slot or the main slot depending on saveRollBackIndex
 * and loadType. Language, tutorial, audio and graphics settings use unprefixed keys shared by
 * every slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class GameState : MonoBehaviour {
  /// <summary>
  /// True only between the start and end of Load; the milestone setters read it to skip
  /// teleporting, analytics, dreams and the dragon event while flags are being restored.
  /// </summary>
  public static bool loadInProgress = false;
  /// <summary>
  /// Parent of the player objects. Resett switches its children on or off by sibling index, and
  /// getPlayers falls back to reading its children.
  /// </summary>
  public Transform players;
  /// <summary>
  /// Set at the start of Resett. The static helpers reach inspector fields (players, itemsToSave,
  /// boatHome, finalMantaRay) through it, so they need Resett to have run first.
  /// </summary>
  public static GameState instance;
  /// <summary>
  /// Prefix of every per-game key. The key equal to the prefix itself holds the slot status:
  /// "exists", "empty" (the default when missing) or "deleted". Save and Load point it at other
  /// prefixes for a while and then put it back.
  /// </summary>
  public static string saveSlot = string.Empty;
  /// <summary>
  /// -1 means no rollback copy is selected. Otherwise the copy's prefix is saveSlot + index + ":".
  /// Both Save and Load set it back to -1 before returning.
  /// </summary>
  public static int saveRollBackIndex = -1;
  public static Island lastIslandPlayerWasOn = Island.Home;
  /// <summary>
  /// -1 means no island has been recorded. While it is -1, Save writes no rollback copy.
  /// </summary>
  public static int lastIslandIdPlayerWasOn = -1;
  /// <summary>
  /// Time since the last Save or Load. Update grows it only while Game.timeSpeed is above zero.
  /// </summary>
  public static float lastSaveTime = 0f;
  /// <summary>
  /// Destroyed in full boat mode and switched on in story mode, unless
  /// Game.debugDontDisableModeSpecificObjects is set.
  /// </summary>
  public GameObject[] FullBoatModeObjectsToDestroy;
  /// <summary>
  /// Switched on in full boat mode and destroyed in story mode, the opposite of
  /// FullBoatModeObjectsToDestroy.
  /// </summary>
  public GameObject[] NormalModeObjectsToDestroy;
  /// <summary>
  /// Destroyed every time playedDemoBit is set to true, including during loading and in full boat
  /// mode.
  /// </summary>
  public GameObject[] DemoObjectsToDestroy;
  /// <summary>
  /// Becomes BoatScript.instance when the playedDemoBit setter relocates the players in story mode.
  /// </summary>
  public BoatScript boatHome;
  /// <summary>
  /// Current boat at the start of story mode, until playedDemoBit switches to boatHome.
  /// </summary>
  public BoatScript boatDemo;
  /// <summary>
  /// Current boat for the whole of full boat mode.
  /// </summary>
  public BoatScript boatFullBoat;
  /// <summary>
  /// Switched off at the start of story mode and switched on when playedDemoBit becomes true.
  /// </summary>
  public GameObject[] enableWhenPlayedDemoBit;
  /// <summary>
  /// Activated by Update in full boat mode once every entry in tutorialsBeforeTimeTutorial has been
  /// destroyed.
  /// </summary>
  public GameObject tutorialTimeSpeed;
  public GameObject tutorialMagic;
  /// <summary>
  /// Active states are stored by array index, so reordering this array makes existing saves switch
  /// the wrong objects on or off.
  /// </summary>
  public GameObject[] itemsToSave;
  /// <summary>
  /// Destroyed Unity objects compare equal to null, which is how Update tells that each of these
  /// tutorials is finished.
  /// </summary>
  public GameObject[] tutorialsBeforeTimeTutorial;
  /// <summary>
  /// Handed to AllBoatsManager.initBoats in Resett, which runs before anything in this class reads
  /// BoatScript.boats.
  /// </summary>
  public Transform allBoatsManager;
  /// <summary>
  /// Handed to IslandsControl.initIslands after the random map is built.
  /// </summary>
  public Transform allIslandsManager;
  public static float statisticsHungerAlertTotalTime;
  public static float statisticsThirstAlertTotalTime;
  public static float statisticsEnergyAlertTotalTime;
  public static float statisticsBreathAlertTotalTime;

  /// <summary>
  /// Awake runs before any Start in the scene, so the statics are reset and the boats and islands
  /// are registered before Start calls Load.
  /// </summary>
  void Awake(){
    Resett();
  }

  /// <summary>
  /// Statics outlive a scene reload, so every static this game relies on is reset here. Order
  /// matters: the saved mode and player count are read before the mode branch, the map is built
  /// before the islands are registered, and BoatScript.instance is set before the milestone setters
  /// run.
  /// </summary>
  void Resett(){
    instance = this;
    // Cleared on every reset, so developer mode does not carry over into a new game.
    Game.developerMode = false;
    // Ghost, spent-soul and fish counters are cleared so a new game in the same run starts from
    // zero. LoadSoulCounter and LoadGameVariables refill them for a saved game.
    numSavedGhosts = 0;
    numSoulPointsSpentOnMagic = 0;
    numCaughtFish = 0;
    SoulNPC.SOUL = 0;
    Tutorial.tutorialsOn = true;
    AllBoatsManager.initBoats(allBoatsManager);
    randomMap = GetComponent<RandomMap>();
    // For an existing save, the saved mode and player count replace the menu's choices before the
    // mode branch below reads them. Game.debugNoLoad skips this.
    if(!Game.debugNoLoad && PlayerPrefs.GetString(saveSlot, "empty") == "exists"){
      LoadMode();
      LoadNoOfPlayers();
    }
    if(Game.fullBoatMode){
      BoatScript.instance = boatFullBoat;
      Game.debugModeGetResources = true;
      // A player count of zero is treated as one, so at least the first child stays active.
      if(Menu.noOfPlayers == 0){
        Menu.noOfPlayers = 1;
      }
      // Children are enabled by sibling order. With Menu.noOfPlayers = 2, children 0 and 1 are
      // active and any later children are switched off.
      int playerIndex = 0;
      foreach(Transform player in players){
        player.gameObject.SetActive(playerIndex < Menu.noOfPlayers);
        playerIndex++;
      }
      // Without a RandomMap component the players are moved to a fixed position. With one, the map
      // is built and told whether this slot holds an existing save.
      if(randomMap == null){
        this.players.position = Game.instance.playersMultiplePos;
      }else{
        randomMap.InitMap(!Game.debugNoLoad && PlayerPrefs.GetString(saveSlot, "empty") == "exists");
      }
      if(!Game.debugDontDisableModeSpecificObjects){
        // The null checks skip entries that are unassigned or already destroyed.
        for(int i = 0; i < FullBoatModeObjectsToDestroy.Length; i++){
          if(FullBoatModeObjectsToDestroy[i] != null){
            Destroy(FullBoatModeObjectsToDestroy[i]);
          }
        }
        for(int i = 0; i < NormalModeObjectsToDestroy.Length; i++){
          if(NormalModeObjectsToDestroy[i] != null){
            NormalModeObjectsToDestroy[i].SetActive(true);
          }
        }
      }
    }else{
      // Story mode starts on the demo boat. The playedDemoBit setter later switches to boatHome.
      BoatScript.instance = boatDemo;
      if(!Game.debugDontDisableModeSpecificObjects){
        for(int i = 0; i < NormalModeObjectsToDestroy.Length; i++){
          if(NormalModeObjectsToDestroy[i] != null){
            Destroy(NormalModeObjectsToDestroy[i]);
          }
        }
        for(int i = 0; i < FullBoatModeObjectsToDestroy.Length; i++){
          if(FullBoatModeObjectsToDestroy[i] != null){
            FullBoatModeObjectsToDestroy[i].SetActive(true);
          }
        }
        // A story starts in the demo part; the flag may still be set by an earlier game of this
        // run, so it is cleared before it is read. A load sets it again in Start.
        playedDemoBit = false;
        if(!playedDemoBit){
          for(int i = 0; i < instance.enableWhenPlayedDemoBit.Length; i++){
            instance.enableWhenPlayedDemoBit[i].SetActive(false);
          }
        }
      }
      // Story mode is always single-player, which overrides any count loaded from the save.
      Menu.noOfPlayers = 1;
    }
    // After the random map is built, so its islands are registered too (their state is saved by id).
    IslandsControl.initIslands(allIslandsManager);
    // Resource drain starts on only in full boat mode. In story mode the leftHome setter turns
    // these on later.
    ResourceManager.isEnergyOn = Game.fullBoatMode;
    ResourceManager.isHungerOn = Game.fullBoatMode;
    ResourceManager.isThirstOn = Game.fullBoatMode;
    ResourceManager.isMoneyOn = Game.fullBoatMode;
    // Story mode hides the time-speed buttons until the leftHome setter shows them, unless
    // Game.debugNeverHideTimeButtons is set.
    Game.timeSpeedButtonsHide = !Game.fullBoatMode && !Game.debugNeverHideTimeButtons;
    // In full boat mode this runs the setter's true branch, which destroys the demo objects and
    // enables enableWhenPlayedDemoBit. The relocation is skipped because of the fullBoatMode
    // check. In story mode it only stores false.
    playedDemoBit = Game.fullBoatMode;
    // Must come before circularWaveTurnedOn is assigned below. In full boat mode that setter does
    // not turn the wave back on.
    CircularWave.isOn = false;
    // Assigning true in full boat mode runs each setter once: leftHome switches resources on,
    // arrivedAtFirstIsland randomizes the wind and sets the mission island, and circularWaveGone
    // destroys the wave. Analytics and the per-player leftHome changes are skipped because of
    // their fullBoatMode checks.
    leftHome = Game.fullBoatMode;
    arrivedAtFirstIsland = Game.fullBoatMode;
    circularWaveGone = Game.fullBoatMode;
    circularWaveTurnedOn = Game.fullBoatMode;
    sleptForTheFirstTime = Game.fullBoatMode;
    usedMapForTheFirstTime = Game.fullBoatMode;
    // Applies the menu's controller, appearance and magic choices to the players. Each of these
    // returns early if instance is unset, which is why instance is assigned first.
    SetControllers();
    SetAppearances();
    SetKnownMagic();
    // Starting boat equipment. LoadBoatItems uses these values as defaults for any count missing
    // from the save.
    BoatScript.noOfLadders = 1;
    BoatScript.noOfOars = 2;
    BoatScript.noOfSleeps = 1;
    BoatScript.noOfAutoControls = 0;
    BoatScript.noOfEngines = 0;
    BoatScript.noOfBinoculars = 0;
    BoatScript.noOfFishingRods = 0;
    BoatScript.noOfBuckets = 0;
    BoatScript.noOfWindroses = 0;
    BoatScript.noOfMaps = 0;
    if(Game.fullBoatMode){
      BoatScript.noOfBuckets = 1;
      BoatScript.noOfMaps = 1;
      // This local array shadows the players Transform field for the rest of this block.
      PlayerScript[] players = getPlayers();
      for(int i = 0; i < players.Length; i++){
        // Only active players get the starting resource changes. Each one gets 1 energy and a
        // random negative hunger and thirst amount from Random.Range(-35, -45).
        if(players[i] != null && players[i].gameObject.activeSelf){
          players[i].resourceManager.add(ResourceType.energy, 1f);
          players[i].resourceManager.add(ResourceType.hunger, UnityEngine.Random.Range(-35f, -45f));
          players[i].resourceManager.add(ResourceType.thirst, UnityEngine.Random.Range(-35f, -45f));
        }
      }
    }
    // Debug option that gives one of every optional boat item.
    if(Game.debugGiveMeAllBoatItems){
      BoatScript.noOfAutoControls = 1;
      BoatScript.noOfEngines      = 1;
      BoatScript.noOfBinoculars   = 1;
      BoatScript.noOfFishingRods  = 1;
      BoatScript.noOfBuckets      = 1;
      BoatScript.noOfWindroses    = 1;
      BoatScript.noOfMaps         = 1;
      BoatScript.noOfAutoControls = 1;
    }
    // The debug option mutes only the music. Ambient and effects volumes are set to 1 either way.
    if(Game.debugMusicOff){
      WelnoriaAudioSource.musicVolume = 0f;
      WelnoriaAudioSource.ambientVolume = 1f;
      WelnoriaAudioSource.sfxVolume = 1f;
    }else{
      WelnoriaAudioSource.musicVolume = 1f;
      WelnoriaAudioSource.ambientVolume = 1f;
      WelnoriaAudioSource.sfxVolume = 1f;
    }
    if(Game.debugGiveMeGold){
      // Adds to whatever value ResourceManager.gold already holds. Resett does not reset gold.
      ResourceManager.gold += 1000;
    }
  }

  /// <summary>
  /// Runs after every Awake, so boats, islands and players are registered when Load runs. A missing
  /// or "deleted" slot starts a fresh game, and an "exists" slot is loaded.
  /// </summary>
  void Start(){
    if(!Game.debugNoLoad){
      // A slot that was never written reads as "empty". A "deleted" slot is treated the same as a
      // fresh one.
      if(PlayerPrefs.GetString(saveSlot, "empty") == "empty" || PlayerPrefs.GetString(saveSlot, "empty") == "deleted"){
        // SaveInitial does not set the slot status. The slot only becomes "exists" at the first
        // Save, so a restart before that starts a fresh game again.
        SaveInitial();
        WelnoriaAnalytics.CustomEvent("gameCreated", new Dictionary<string, object>{
          {"fullBoatMode", Game.fullBoatMode},
          {"noOfPlayers", Game.noOfPlayers}
        });
        if(Game.fullBoatMode){
          WelnoriaAnalytics.GameAnalyticsEvent("gameCreatedCoop", Game.noOfPlayers);
        }else{
          WelnoriaAnalytics.GameAnalyticsEvent("gameCreated", Game.noOfPlayers);
        }
      }else if(PlayerPrefs.GetString(saveSlot, "empty") == "exists"){
        // Tutorials are switched off when continuing a saved game.
        Tutorial.tutorialsOn = false;
        Load();
      }
    }
    // Reported for both fresh and loaded games. Game.time already holds the loaded value here.
    WelnoriaAnalytics.CustomEvent("gameStarted", new Dictionary<string, object>{
      {"saveSlot", saveSlot},
      {"time", Game.time},
      {"fullBoatMode", Game.fullBoatMode},
      {"noOfPlayers", Game.noOfPlayers}
    });
    if(Game.fullBoatMode){
      WelnoriaAnalytics.GameAnalyticsEvent("gameStartedCoop", Game.time);
    }else{
      WelnoriaAnalytics.GameAnalyticsEvent("gameStarted", Game.time);
    }
  }

  /// <summary>
  /// In story mode this is a chain where only the first unmet milestone is checked each frame, in a
  /// fixed order. Nothing advances while a dream is active. In full boat mode it only watches for
  /// the time tutorial.
  /// </summary>
  void Update(){
    if(!Game.fullBoatMode){
      if(!DreamsControl.isDreamActive){
        if(!playedDemoBit){
          // The demo part ends when player 0 is more than 70 units from its parent transform, or
          // at once when Game.debugModeSkipDemoBit is set.
          if(Game.debugModeSkipDemoBit || Geometry.lengthOfVector3(Game.instance.players[0].transform.position - Game.instance.players[0].transform.parent.position) > 70f){
            playedDemoBit = true;
          }
        }else if(!leftHome){
          // Once the home boat is more than 45 units from the Home island, the wave is turned on
          // once. leftHome is set only after circularWaveGone has been set.
          // Game.debugModeGetResources skips both steps.
          Vector3 posOfHome = IslandContainer.Get(Island.Home).transform.position;
          float dist = Geometry.lengthOfVector3(posOfHome - boatHome.transform.position);
          if(Game.debugModeGetResources || dist > 45f){
            if(!Game.debugModeGetResources && !circularWaveTurnedOn && !CircularWave.isOn){
              circularWaveTurnedOn = true;
            }
            if(Game.debugModeGetResources || circularWaveGone){
              leftHome = true;
            }
          }
        }else if(!arrivedAtFirstIsland){
          // The boat arrives when it is within 25 units of the Graveyard island. Between 25 and 30
          // units nothing happens.
          IslandContainer GraveyardContainer = IslandContainer.Get(Island.Graveyard);
          float distGyToBoat = Geometry.lengthOfVector3(BoatScript.position - GraveyardContainer.transform.position);
          if(Game.debugModeGetResources || distGyToBoat < 25f){
            arrivedAtFirstIsland = true;
          }else if(distGyToBoat > 30f){
            IslandContainer HomeContainer = IslandContainer.Get(Island.Home);
            GraveyardContainer.transform.position = HomeContainer.transform.position + Geometry.createVector3(Geometry.angleOfVector3(BoatScript.position - HomeContainer.transform.position), Geometry.lengthOfVector3(GraveyardContainer.transform.position - HomeContainer.transform.position));
          }
        }else if(!dreamShown0){
          // Each dream triggers once the boat's x drops below its threshold (-730, -1764, -3700)
          // and no NPC is talking. The setter starts the dream.
          if(BoatScript.position.x < -730f && NPC.noOfCurrentlyTalkingNPCs() == 0){
            dreamShown0 = true;
          }
        }else if(!dreamShown1){
          if(BoatScript.position.x < -1764f && NPC.noOfCurrentlyTalkingNPCs() == 0){
            dreamShown1 = true;
          }
        }else if(!dragonVisitedOnBoat){
          // The dragon visit has an x threshold of -2564 and, unlike the dreams, does not wait for
          // NPCs to stop talking.
          if(BoatScript.position.x < -2564f){
            dragonVisitedOnBoat = true;
          }
        }else if(!dreamShown2){
          if(BoatScript.position.x < -3700f && NPC.noOfCurrentlyTalkingNPCs() == 0){
            dreamShown2 = true;
          }
        }
      }
    }else{
      // Applies only when a RandomMap exists. An empty tutorialsBeforeTimeTutorial array counts as
      // all destroyed, so the time tutorial appears at once.
      if(randomMap != null && tutorialTimeSpeed != null && !tutorialTimeSpeed.activeSelf){
        bool allDestroyed = true;
        for(int i = 0, len = tutorialsBeforeTimeTutorial.Length; i < len; i++){
          if(tutorialsBeforeTimeTutorial[i] != null){
            allDestroyed = false;
            break;
          }
        }
        if(allDestroyed){
          tutorialTimeSpeed.SetActive(true);
        }
      }
    }
    // Advanced by Game.dtPure only while time is running, so paused time does not count toward
    // lastSaveTime.
    if(Game.timeSpeed > 0f){
      lastSaveTime += Game.dtPure;
    }
  }
  private static bool _playedDemoBit = false;
  /// <summary>
  /// Setting false only stores the value. Setting true relocates the players to the home position
  /// (except while loading, with player locating off, or in full boat mode), then always destroys
  /// the demo objects and enables the demo-bit objects. A second true repeats the relocation.
  /// </summary>
  public static bool playedDemoBit {
    get { return _playedDemoBit; }
    set {
      _playedDemoBit = value;
      if(value){
        if(!loadInProgress && !Game.debugNoPlayerLocating && !Game.fullBoatMode){
          // The home boat becomes the current boat from this point on.
          BoatScript.instance = instance.boatHome;
          // Moving the players parent also moves player 0, so its position is then set directly.
          // Example: player 0 at (10, 5, -1) and playerHomePos (200, 0, 0) put player 0 at (200,
          // 0, -1), giving posDelta (190, -5, 0).
          Vector3 prevPlayerPos = Game.instance.players[0].transform.position;
          instance.players.position = Game.instance.playerHomePos;
          Game.instance.players[0].transform.position = Game.instance.playerHomePos + Vector3.forward * prevPlayerPos.z;
          Vector3 posDelta = Game.instance.players[0].transform.position - prevPlayerPos;
          // Waves, clouds and this object are shifted by the same delta, so they keep their offset
          // from player 0 across the jump.
          EffectsParent.instance.waves.transform.position += posDelta;
          EffectsParent.instance.clouds.transform.position += posDelta;
          instance.transform.position += posDelta;
          CameraScript.flashColor(new Color(1f, 1f, 1f));
          WelnoriaAnalytics.CustomEvent("playedDemoBit", new Dictionary<string, object>{
            {"saveSlot", saveSlot},
            {"time", Game.time}
          });
          WelnoriaAnalytics.GameAnalyticsEvent("playedDemoBit", Game.time);
          // Reported before the reset, so Game.time counts from zero after the demo part.
          Game.time = 0f;
        }
        for(int i = 0; i < instance.DemoObjectsToDestroy.Length; i++){
          if(instance.DemoObjectsToDestroy[i] != null){
            Destroy(instance.DemoObjectsToDestroy[i]);
          }
        }
        // Runs after the relocation, so the enabled objects appear at their scene positions.
        for(int i = 0; i < instance.enableWhenPlayedDemoBit.Length; i++){
          if(instance.enableWhenPlayedDemoBit[i] != null){
            instance.enableWhenPlayedDemoBit[i].SetActive(true);
          }
        }
      }
    }
  }
  private static bool _leftHome = false;
  /// <summary>
  /// True switches on every resource and shows the time buttons, also during loading. In story mode
  /// each player loses 70 energy (or gains 100 with the debug option) and gains 1 hunger and
  /// thirst. Load restores player states afterwards, so saved values replace these changes.
  /// </summary>
  public static bool leftHome{
    get {return _leftHome;}
    set {
      _leftHome = value;
      if(value){
        ResourceManager.isEnergyOn = true;
        ResourceManager.isHungerOn = true;
        ResourceManager.isThirstOn = true;
        ResourceManager.isMoneyOn = true;
        Game.timeSpeedButtonsHide = false;
        // Goes through Game.instance.players directly, not getPlayers, so a null entry there is
        // skipped.
        for(int i = 0; i < Game.instance.players.Length; i++){
          if(Game.instance.players[i] != null && !Game.fullBoatMode){
            if(Game.debugGiveMeEnergy){
              Game.instance.players[i].resourceManager.add(ResourceType.energy, 100f);
            }else{
              Game.instance.players[i].resourceManager.add(ResourceType.energy, -70f);
            }
            Game.instance.players[i].resourceManager.add(ResourceType.hunger, 1f);
            Game.instance.players[i].resourceManager.add(ResourceType.thirst, 1f);
          }
        }
        // Analytics are sent only for a live story-mode event, not for a load or a full boat mode
        // game.
        if(!loadInProgress && !Game.fullBoatMode){
          WelnoriaAnalytics.CustomEvent("leftHome", new Dictionary<string, object>{
            {"saveSlot", saveSlot},
            {"time", Game.time}
          });
          WelnoriaAnalytics.GameAnalyticsEvent("leftHome", Game.time);
        }
      }
    }
  }
  private static bool _arrivedAtFirstIsland = false;
  /// <summary>
  /// True draws a wind from a random angle between 45 and 315 with 0.5 passed as its second
  /// argument, and sets the map mission island. This also runs on load, so a restored game gets a
  /// new random wind.
  /// </summary>
  public static bool arrivedAtFirstIsland{
    get {return _arrivedAtFirstIsland;}
    set {
      _arrivedAtFirstIsland = value;
      if(value){
        Game.instance.windVector = Geometry.createVector2(UnityEngine.Random.Range(45f, 315f), 0.5f);
        Map.missionIsland = Island.Lonelyman;
        if(!loadInProgress && !Game.fullBoatMode){
          WelnoriaAnalytics.CustomEvent("arrivedAtFirstIsland", new Dictionary<string, object>{
            {"saveSlot", saveSlot},
            {"time", Game.time}
          });
          WelnoriaAnalytics.GameAnalyticsEvent("arrivedAtFirstIsland", Game.time);
        }
      }
    }
  }
  private static bool _circularWaveGone = false;
  /// <summary>
  /// True destroys the wave object and its enableObject, if they exist. This also runs during
  /// loading, so a restored save does not bring the wave back.
  /// </summary>
  public static bool circularWaveGone{
    get {return _circularWaveGone;}
    set {
      _circularWaveGone = value;
      if(value){
        if(CircularWave.instance != null){
          if(CircularWave.instance.enableObject != null){
            Destroy(CircularWave.instance.enableObject);
          }
          Destroy(CircularWave.instance.gameObject);
        }
        if(!loadInProgress && !Game.fullBoatMode){
          WelnoriaAnalytics.CustomEvent("circularWaveGone", new Dictionary<string, object>{
            {"saveSlot", saveSlot},
            {"time", Game.time}
          });
          WelnoriaAnalytics.GameAnalyticsEvent("circularWaveGone", Game.time);
        }
      }
    }
  }
  private static bool _circularWaveTurnedOn = false;
  /// <summary>
  /// True turns the wave on in story mode only, including during loading. Update checks
  /// CircularWave.isOn before setting this flag.
  /// </summary>
  public static bool circularWaveTurnedOn{
    get {return _circularWaveTurnedOn;}
    set {
      _circularWaveTurnedOn = value;
      if(value){
        if(!Game.fullBoatMode){
          CircularWave.isOn = true;
        }
        if(!loadInProgress && !Game.fullBoatMode){
          WelnoriaAnalytics.CustomEvent("circularWaveTurnedOn", new Dictionary<string, object>{
            {"saveSlot", saveSlot},
            {"time", Game.time}
          });
          WelnoriaAnalytics.GameAnalyticsEvent("circularWaveTurnedOn", Game.time);
        }
      }
    }
  }
  /// <summary>
  /// Plain flags with no setter logic. They are saved and loaded with the other game variables.
  /// </summary>
  public static bool sleptForTheFirstTime = false;
  public static bool usedMapForTheFirstTime = false;
  private static bool _dragonVisitedOnBoat = false;
  /// <summary>
  /// The dragon event fires only on a change from false to true outside loading. The field is
  /// written last, so the check sees the old value.
  /// </summary>
  public static bool dragonVisitedOnBoat{
    get {return _dragonVisitedOnBoat;}
    set {
      // Setting true again, or restoring true during Load, does not repeat the event.
      if(!loadInProgress && value && !_dragonVisitedOnBoat){
        SeaEvent.randomInstance.callEvent(SeaEvent.SeaEventType.dragonLandOnBoat);
        WelnoriaAnalytics.GameAnalyticsEvent("dragonVisitedOnBoat", Game.time);
        WelnoriaAnalytics.CustomEvent("dragonVisitedOnBoat", new Dictionary<string, object>{
          {"time", Game.time}
        });
      }
      _dragonVisitedOnBoat = value;
    }
  }
  private static bool _dreamShown0 = false;
  /// <summary>
  /// Same pattern for each dream flag: the dream with the matching number begins only on a
  /// false-to-true change outside loading.
  /// </summary>
  public static bool dreamShown0{
    get {return _dreamShown0;}
    set {
      if(!loadInProgress && value && !_dreamShown0){
        DreamsControl.BeginDream(0);
      }
      _dreamShown0 = value;
    }
  }
  private static bool _dreamShown1 = false;
  public static bool dreamShown1{
    get {return _dreamShown1;}
    set {
      if(!loadInProgress && value && !_dreamShown1){
        DreamsControl.BeginDream(1);
      }
      _dreamShown1 = value;
    }
  }
  private static bool _dreamShown2 = false;
  public static bool dreamShown2{
    get {return _dreamShown2;}
    set {
      if(!loadInProgress && value && !_dreamShown2){
        DreamsControl.BeginDream(2);
      }
      _dreamShown2 = value;
    }
  }
  private static bool _dreamShown3 = false;
  public static bool dreamShown3{
    get {return _dreamShown3;}
    set {
      if(!loadInProgress && value && !_dreamShown3){
        DreamsControl.BeginDream(3);
      }
      _dreamShown3 = value;
    }
  }

  /// <summary>
  /// The keyboard and gamepad counts are recalculated even when instance is unset. With more than
  /// one player, player i takes Menu.controllers[i] and Menu.controllerIds[i], so those arrays need
  /// at least Menu.noOfPlayers entries. A single player gets Controller.Everything with id 0.
  /// </summary>
  public static void SetControllers(){
    Menu.calculateNumberOfKeyboardGamepadPlayers();
    if(instance == null){
      return;
    }
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      // Players at or beyond Menu.noOfPlayers keep whatever controller they had.
      if(players[i] != null && i < Menu.noOfPlayers){
        if(players[i] != null){
          PlayerScript pc = players[i];
          if(Menu.noOfPlayers > 1){
            pc.controller = Menu.controllers[i];
            pc.controllerId = Menu.controllerIds[i];
          }else{
            pc.controller = PlayerScript.Controller.Everything;
            pc.controllerId = 0;
          }
        }
      }
    }
  }

  /// <summary>
  /// Copies the customization choices only when PlayerCustomizationScene.genders exists. Every
  /// customization array must then have an entry for each player below Menu.noOfPlayers.
  /// ForceOnValidate applies the new values to the Person.
  /// </summary>
  public static void SetAppearances(){
    if(instance == null){
      return;
    }
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      if(players[i] != null && i < Menu.noOfPlayers){
        if(players[i] != null){
          Person person = players[i].GetComponent<Person>();
          if(PlayerCustomizationScene.genders != null){
            person.gender = PlayerCustomizationScene.genders[i];
            person.bodyType = PlayerCustomizationScene.bodyTypes[i];
            person.armType = PlayerCustomizationScene.armTypes[i];
            person.mainColor = PlayerCustomizationScene.mainColors[i];
            person.eyeColor = PlayerCustomizationScene.eyeColors[i];
            person.armLegColors = PlayerCustomizationScene.armLegColorss[i];
            person.armLeg2Colors = PlayerCustomizationScene.armLeg2Colorss[i];
            person.armColor = PlayerCustomizationScene.armColors[i];
            person.legColor = PlayerCustomizationScene.legColors[i];
            person.arm2Color = PlayerCustomizationScene.arm2Colors[i];
            person.leg2Color = PlayerCustomizationScene.leg2Colors[i];
            person.ForceOnValidate();
          }
        }
      }
    }
  }

  /// <summary>
  /// Replaces the magic list of every non-null player, including those beyond Menu.noOfPlayers. The
  /// debug option grants all ten spells. Full boat mode rolls each group independently at 40%, with
  /// the four wind spells as one group. Story mode starts with none.
  /// </summary>
  public static void SetKnownMagic(){
    if(instance == null){
      return;
    }
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      if(players[i] != null){
        PlayerScript pc = players[i];
        pc.knownMagic = new List<Magic>();
        if(Game.debugGiveMeMagic){
          pc.knownMagic.Add(Magic.noBreathing);
          pc.knownMagic.Add(Magic.callBoat);
          pc.knownMagic.Add(Magic.callDolphins);
          pc.knownMagic.Add(Magic.changeWindEast);
          pc.knownMagic.Add(Magic.changeWindWest);
          pc.knownMagic.Add(Magic.changeWindNorth);
          pc.knownMagic.Add(Magic.changeWindSouth);
          pc.knownMagic.Add(Magic.walkSpeed);
          pc.knownMagic.Add(Magic.chaseAwayTrouble);
          pc.knownMagic.Add(Magic.lureFish);
        }else if(Game.fullBoatMode){
          // Each Random.value roll is separate per player and per group, so players in one game
          // usually start with different spells.
          if(UnityEngine.Random.value < 0.4f){
            pc.knownMagic.Add(Magic.callBoat);
          }
          if(UnityEngine.Random.value < 0.4f){
            pc.knownMagic.Add(Magic.callDolphins);
          }
          if(UnityEngine.Random.value < 0.4f){
            pc.knownMagic.Add(Magic.changeWindEast);
            pc.knownMagic.Add(Magic.changeWindWest);
            pc.knownMagic.Add(Magic.changeWindNorth);
            pc.knownMagic.Add(Magic.changeWindSouth);
          }
          if(UnityEngine.Random.value < 0.4f){
            pc.knownMagic.Add(Magic.walkSpeed);
          }
          if(UnityEngine.Random.value < 0.4f){
            pc.knownMagic.Add(Magic.noBreathing);
          }
          if(UnityEngine.Random.value < 0.4f){
            pc.knownMagic.Add(Magic.chaseAwayTrouble);
          }
          if(UnityEngine.Random.value < 0.4f){
            pc.knownMagic.Add(Magic.lureFish);
          }
        }
      }
    }
  }

  /// <summary>
  /// Writes only what defines a new game: time, player count, mode, looks, magic and map. It does
  /// not set the slot status. A "randomMap" value of 0 records that there was no RandomMap.
  /// </summary>
  public static void SaveInitial(){
    SaveTime();
    SaveNoOfPlayers();
    SaveMode();
    SaveAppearances();
    SaveMagicAll();
    if(randomMap != null){
      SaveRandomMap();
    }else{
      PlayerPrefs.SetInt(saveSlot + "randomMap", 0);
    }
  }
  /// <summary>
  /// First redirects saveSlot to the rollback copy when asked to. It then marks the slot "exists"
  /// and writes every part of the state. After a main save with a recorded island, it picks a
  /// rollback index and calls itself once to write the copy.
  /// </summary>
  public static void Save(bool rolledBack = false, bool rollbackEnabled = true){
    string initSaveSlot = saveSlot;
    // Example: slot "saveSlot0:" with index 2 writes under "saveSlot0:2:", such as
    // "saveSlot0:2:time". The copy also gets the initial setup, so it can be loaded on its own.
    if(rollbackEnabled && rolledBack && saveRollBackIndex != -1){
      saveSlot = saveSlot + saveRollBackIndex + ":";
      SaveInitial();
    }
    PlayerPrefs.SetString(saveSlot, "exists");
    SaveMagicAll();
    SaveBoatItems();
    SaveBoatPositions();
    SaveGameVariables();
    SaveGraveyardIslandPosition();
    SaveIslandFruits();
    SaveIslandGolds();
    SaveIslandsPlayerStepped();
    SaveIslandsVisibleOnMap();
    SaveIslandSoulNPCState();
    SaveLastIsland();
    SaveNPCBoatSellers();
    SavePlayerPositions();
    SaveTime();
    SaveControllers();
    SavePlayerStates();
    SaveBoatFood();
    SaveLoveInterest();
    SaveSoulCounter();
    SaveSoulPoints();
    SaveEventTimers();
    SaveItemsToSave();
    // Sets Game.saveLoadTextTime to 5 and restarts lastSaveTime from zero.
    Game.saveLoadTextTime = 5f;
    lastSaveTime = 0f;
    // Scans consecutive copies 0, 1, 2… while their status is "exists". A copy with the same last
    // island id is reused; otherwise the next free index is taken. Example: copies 0 and 1 for
    // island ids 4 and 7. Id 7 reuses 1, id 9 gives 2, and no copies at all give 0.
    if(rollbackEnabled && !rolledBack && lastIslandIdPlayerWasOn != -1){
      bool newSlot = true;
      int j = -1;
      while(PlayerPrefs.GetString(saveSlot + (j + 1) + ":", "empty") == "exists"){
        j++;
        int lastIslandIdPlayerWasOnInSavedGame = PlayerPrefs.GetInt(saveSlot + j + ":lastIslandIdPlayerWasOn", -1);
        if(lastIslandIdPlayerWasOnInSavedGame == lastIslandIdPlayerWasOn){
          newSlot = false;
          break;
        }
      }
      if(newSlot){
        j++;
      }
      saveRollBackIndex = j;
      // The inner call passes rolledBack = true, so it skips this block and the recursion is one
      // level deep. The inner call also restores saveSlot and clears saveRollBackIndex.
      Save(true, true);
    }
    saveSlot = initSaveSlot;
    saveRollBackIndex = -1;
  }
  /// <summary>
  /// Any wake-up load type reads the fixed "dead" prefix. Otherwise it reads a rollback copy when
  /// saveRollBackIndex is set, or the main slot. loadType stays set until the end because LoadTime,
  /// LoadIslandFruits, LoadPlayerStates and LoadSoulCounter read it.
  /// </summary>
  public static void Load(){
    string initSaveSlot = saveSlot;
    if(loadType != LoadType.None){
      saveSlot = "dead";
    }else if(saveRollBackIndex != -1){
      saveSlot = saveSlot + saveRollBackIndex + ":";
    }
    // Keeps the milestone setters quiet while LoadGameVariables restores the flags.
    loadInProgress = true;
    LoadNoOfPlayers();
    LoadAppearances();
    // Player positions come before boat positions, because LoadBoatPositions measures the current
    // boat against player 0. Boat positions come before LoadBoatFood and LoadSoulCounter, which
    // use BoatScript.instance.
    LoadPlayerPositions();
    LoadBoatItems();
    LoadBoatPositions();
    LoadGameVariables();
    LoadGraveyardIslandPosition();
    LoadIslandFruits();
    LoadIslandGolds();
    LoadIslandsPlayerStepped();
    LoadIslandsVisibleOnMap();
    LoadIslandSoulNPCState();
    LoadLastIsland();
    LoadMagic();
    LoadNPCBoatSellers();
    LoadTime();
    LoadControllers();
    LoadPlayerStates();
    LoadBoatFood();
    LoadSoulCounter();
    LoadLoveInterest();
    LoadSoulPoints();
    LoadEventTimers();
    LoadItemsToSave();
    lastSaveTime = 0f;
    // Clears any black-and-white tint after loading.
    TintScript.blackAndWhiteRatio = 0;
    TintScript.blackAndWhite = false;
    loadInProgress = false;
    // The slot is restored before the wake-up moves, so later saves go to the main slot again.
    saveSlot = initSaveSlot;
    saveRollBackIndex = -1;
    // Near-island wake-up sets the wind from the angle to the closest island, at half strength.
    // The boat sits at the island's x and y minus 30 times that vector, and player 0 is placed on
    // the boat. Example: island (100, 50) and vector (1, 0) put the boat at (70, 50).
    if(loadType == LoadType.WakeUpNearIsland){
      Transform closestIsland = IslandsControl.GetClosestIsland(false, 0f);
      float angle = IslandsControl.AngleToClosestIsland(0f);
      Vector3 windVector = Geometry.createVector3(angle, 1f);
      Game.instance.SetWindImmediately(windVector * 0.5f);
      BoatScript.instance.transform.position = new Vector3(closestIsland.position.x, closestIsland.position.y, BoatScript.instance.transform.position.z) - windVector * 30f;
      PlayerScript player = getPlayers()[0];
      player.transform.position = new Vector3(BoatScript.instance.transform.position.x, BoatScript.instance.transform.position.y, player.transform.position.z);
    }else if(loadType == LoadType.WakeUpWithGhostOnBoat){
      // Ghost wake-up pushes the boat by a vector built from a random angle between 0 and 360 and
      // a random length between 10 and 50, then puts player 0 on it. x and y follow the boat, and
      // the player keeps its own z.
      BoatScript.instance.transform.position += Geometry.createVector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(10f, 50f));
      PlayerScript player = getPlayers()[0];
      player.transform.position = new Vector3(BoatScript.instance.transform.position.x, BoatScript.instance.transform.position.y, player.transform.position.z);
    }else if(loadType == LoadType.WakeUpOnBoatAfterRedDragons){
      // Places the boat at finalMantaRay's x and y. Player 0's hunger, thirst and energy are set
      // to 30, replacing the minimum of 50 that LoadPlayerStates gave for a wake-up. Boat
      // equipment resets to the base set, but with one oar.
      BoatScript.instance.transform.position = new Vector3(instance.finalMantaRay.transform.position.x, instance.finalMantaRay.transform.position.y, BoatScript.instance.transform.position.z);
      PlayerScript player = getPlayers()[0];
      player.transform.position = new Vector3(BoatScript.instance.transform.position.x, BoatScript.instance.transform.position.y, player.transform.position.z);
      player.resourceManager.hunger = 30f;
      player.resourceManager.thirst = 30f;
      player.resourceManager.energy = 30f;
      BoatScript.noOfLadders = 1;
      BoatScript.noOfOars = 1;
      BoatScript.noOfSleeps = 1;
      BoatScript.noOfAutoControls = 0;
      BoatScript.noOfEngines = 0;
      BoatScript.noOfBinoculars = 0;
      BoatScript.noOfFishingRods = 0;
      BoatScript.noOfBuckets = 0;
      BoatScript.noOfWindroses = 0;
      BoatScript.noOfMaps = 0;
    }
    // Cleared so the next Load is a normal one unless a caller sets loadType again.
    loadType = LoadType.None;
  }

  /// <summary>
  /// Turns on the Debug.Log tracing in the save and load helpers.
  /// </summary>
  private static bool debugLogSaveLoad = false;
  public static void SaveNoOfPlayers(){
    // Stores the larger of the two player counts, so neither count is lost.
    PlayerPrefs.SetInt(saveSlot + "noOfPlayers", Mathf.Max(Game.noOfPlayers, Menu.noOfPlayers));
  }
  public static void LoadNoOfPlayers(){
    // Both counts come from the same key. When the key is missing, each keeps its current value.
    Game.noOfPlayers = PlayerPrefs.GetInt(saveSlot + "noOfPlayers", Game.noOfPlayers);
    Menu.noOfPlayers = PlayerPrefs.GetInt(saveSlot + "noOfPlayers", Menu.noOfPlayers);
    if(debugLogSaveLoad){
      Debug.Log("Game.noOfPlayers: " + Game.noOfPlayers);
    }
  }
  public static void SaveMode(){
    PlayerPrefs.SetInt(saveSlot + "fullBoatMode", Game.fullBoatMode ? 1 : 0);
  }
  public static void LoadMode(){
    // A missing key reads as 0, which means story mode.
    Game.fullBoatMode = PlayerPrefs.GetInt(saveSlot + "fullBoatMode", 0) == 1;
    if(debugLogSaveLoad){
      Debug.Log("Game.fullBoatMode: " + Game.fullBoatMode);
    }
  }

  /// <summary>
  /// Writes looks for players below Menu.noOfPlayers. The customization scene's choices are
  /// preferred, otherwise the Person's current values are used. A count of zero is raised to one on
  /// Menu itself.
  /// </summary>
  public static void SaveAppearances(){
    if(Menu.noOfPlayers == 0){
      Menu.noOfPlayers = 1;
    }
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      if(i < Menu.noOfPlayers){
        if(players[i] != null){
          Person person = players[i].GetComponent<Person>();
          Gender gender;
          BodyType bodyType;
          ArmType armType;
          Clr mainColor;
          Clr eyeColor;
          bool armLegColors;
          bool armLeg2Colors;
          Clr armColor;
          Clr legColor;
          Clr arm2Color;
          Clr leg2Color;
          if(PlayerCustomizationScene.genders != null){
            gender = PlayerCustomizationScene.genders[i];
            bodyType = PlayerCustomizationScene.bodyTypes[i];
            armType = PlayerCustomizationScene.armTypes[i];
            mainColor = PlayerCustomizationScene.mainColors[i];
            eyeColor = PlayerCustomizationScene.eyeColors[i];
            armLegColors = PlayerCustomizationScene.armLegColorss[i];
            armLeg2Colors = PlayerCustomizationScene.armLeg2Colorss[i];
            armColor = PlayerCustomizationScene.armColors[i];
            legColor = PlayerCustomizationScene.legColors[i];
            arm2Color = PlayerCustomizationScene.arm2Colors[i];
            leg2Color = PlayerCustomizationScene.leg2Colors[i];
          }else{
            gender = person.gender;
            bodyType = person.bodyType;
            armType = person.armType;
            mainColor = person.mainColor;
            eyeColor = person.eyeColor;
            armLegColors = person.armLegColors;
            armLeg2Colors = person.armLeg2Colors;
            armColor = person.armColor;
            legColor = person.legColor;
            arm2Color = person.arm2Color;
            leg2Color = person.leg2Color;
          }
          // This flag is what LoadAppearances checks before reading the other appearance keys.
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":appearanceSaved", 1);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":gender", (int)gender);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":bodyType", (int)bodyType);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":armType", (int)armType);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":mainColor", (int)mainColor);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":eyeColor", (int)eyeColor);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":armLegColors", armLegColors ? 1 : 0);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":armLeg2Colors", armLeg2Colors ? 1 : 0);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":armColor", (int)armColor);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":legColor", (int)legColor);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":arm2Color", (int)arm2Color);
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":leg2Color", (int)leg2Color);
        }
      }
    }
  }
  /// <summary>
  /// Applies saved looks to every non-null player whose appearanceSaved flag is 1. Players without
  /// the flag keep their current looks.
  /// </summary>
  public static void LoadAppearances(){
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      if(players[i] != null){
        Person person = players[i].GetComponent<Person>();
        if(PlayerPrefs.GetInt(saveSlot + "player" + i + ":appearanceSaved", 0) == 1){
          person.gender = (Gender)PlayerPrefs.GetInt(saveSlot + "player" + i + ":gender");
          person.bodyType = (BodyType)PlayerPrefs.GetInt(saveSlot + "player" + i + ":bodyType");
          person.armType = (ArmType)PlayerPrefs.GetInt(saveSlot + "player" + i + ":armType");
          person.mainColor = (Clr)PlayerPrefs.GetInt(saveSlot + "player" + i + ":mainColor");
          person.eyeColor = (Clr)PlayerPrefs.GetInt(saveSlot + "player" + i + ":eyeColor");
          person.armLegColors = PlayerPrefs.GetInt(saveSlot + "player" + i + ":armLegColors") == 1;
          person.armLeg2Colors = PlayerPrefs.GetInt(saveSlot + "player" + i + ":armLeg2Colors") == 1;
          person.armColor = (Clr)PlayerPrefs.GetInt(saveSlot + "player" + i + ":armColor");
          person.legColor = (Clr)PlayerPrefs.GetInt(saveSlot + "player" + i + ":legColor");
          person.arm2Color = (Clr)PlayerPrefs.GetInt(saveSlot + "player" + i + ":arm2Color");
          person.leg2Color = (Clr)PlayerPrefs.GetInt(saveSlot + "player" + i + ":leg2Color");
          person.ForceOnValidate();
          if(debugLogSaveLoad && !Game.instance.atMenuScene){
            Debug.Log("LoadAppearances player" + i);
          }
        }
      }
    }
  }

  /// <summary>
  /// Records one learned spell for the player found by reference in Game.instance.players. A player
  /// not found there records nothing.
  /// </summary>
  public static void SaveMagic(PlayerScript player, Magic magicToTeach){
    for(int i = 0; i < Game.instance.players.Length; i++){
      if(Game.instance.players[i] == player){
        PlayerPrefs.SetInt(saveSlot + "player" + i + ":isMagicKnown:" + (int)magicToTeach, 1);
        break;
      }
    }
  }
  /// <summary>
  /// Each known spell's key is set to 1. Neither saver writes 0, so a spell once saved stays known
  /// in that slot.
  /// </summary>
  public static void SaveMagicAll(){
    for(int i = 0; i < Game.instance.players.Length; i++){
      if(Game.instance.players[i] != null){
        PlayerScript pc = Game.instance.players[i];
        for(int j = 0; j < pc.knownMagic.Count; j++){
          PlayerPrefs.SetInt(saveSlot + "player" + i + ":isMagicKnown:" + (int)pc.knownMagic[j], 1);
        }
      }
    }
  }

  /// <summary>
  /// Tries every index from 0 to the number of Magic values minus one, so a saved spell is found
  /// only if its int value lies in that range. With the debug magic option the load is skipped,
  /// keeping the full list from SetKnownMagic.
  /// </summary>
  public static void LoadMagic(){
    if(!Game.debugGiveMeMagic){
      PlayerScript[] players = getPlayers();
      for(int i = 0; i < players.Length; i++){
        if(players[i] != null){
          PlayerScript pc = players[i];
          pc.knownMagic = new List<Magic>();
          for(int j = 0; j < Enum.GetValues(typeof(Magic)).Length; j++){
            if(PlayerPrefs.GetInt(saveSlot + "player" + i + ":isMagicKnown:" + j, 0) == 1){
              pc.knownMagic.Add((Magic)j);
            }
          }
          if(debugLogSaveLoad){
            Debug.Log("LoadMagic player" + i);
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns the first i whose "saveSlot" + i + ":" status reads "empty". A "deleted" slot counts
  /// as taken. Example: slots 0 and 1 exist and 2 was never written, so the result is 2.
  /// </summary>
  public static int getNextAvailableSaveSlot(){
    int i = 0;
    while(PlayerPrefs.GetString("saveSlot" + i + ":", "empty") != "empty"){
      i++;
    }
    return i;
  }

  /// <summary>
  /// The mode is saved again here, so every full save carries it. Flags are stored as 1 or 0.
  /// </summary>
  public static void SaveGameVariables(){
    SaveMode();
    PlayerPrefs.SetInt(saveSlot + "playedDemoBit", playedDemoBit ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "leftHome", leftHome ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "arrivedAtFirstIsland", arrivedAtFirstIsland ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "circularWaveGone", circularWaveGone ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "circularWaveTurnedOn", circularWaveTurnedOn ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "sleptForTheFirstTime", sleptForTheFirstTime ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "usedMapForTheFirstTime", usedMapForTheFirstTime ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "dragonVisitedOnBoat", dragonVisitedOnBoat ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "dreamShown0", dreamShown0 ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "dreamShown1", dreamShown1 ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "dreamShown2", dreamShown2 ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "dreamShown3", dreamShown3 ? 1 : 0);
    PlayerPrefs.SetInt(saveSlot + "numCaughtFish", numCaughtFish);
  }
  /// <summary>
  /// Assigns through the setters, so their side effects run, with the loadInProgress-guarded parts
  /// skipped. Missing keys read 0, or false. A false does not undo effects already applied, because
  /// every setter acts only on true.
  /// </summary>
  public static void LoadGameVariables(){
    LoadMode();
    playedDemoBit = PlayerPrefs.GetInt(saveSlot + "playedDemoBit") == 1;
    leftHome = PlayerPrefs.GetInt(saveSlot + "leftHome") == 1;
    arrivedAtFirstIsland = PlayerPrefs.GetInt(saveSlot + "arrivedAtFirstIsland") == 1;
    circularWaveGone = PlayerPrefs.GetInt(saveSlot + "circularWaveGone") == 1;
    circularWaveTurnedOn = PlayerPrefs.GetInt(saveSlot + "circularWaveTurnedOn") == 1;
    sleptForTheFirstTime = PlayerPrefs.GetInt(saveSlot + "sleptForTheFirstTime") == 1;
    usedMapForTheFirstTime = PlayerPrefs.GetInt(saveSlot + "usedMapForTheFirstTime") == 1;
    dragonVisitedOnBoat = PlayerPrefs.GetInt(saveSlot + "dragonVisitedOnBoat") == 1;
    dreamShown0 = PlayerPrefs.GetInt(saveSlot + "dreamShown0") == 1;
    dreamShown1 = PlayerPrefs.GetInt(saveSlot + "dreamShown1") == 1;
    dreamShown2 = PlayerPrefs.GetInt(saveSlot + "dreamShown2") == 1;
    dreamShown3 = PlayerPrefs.GetInt(saveSlot + "dreamShown3") == 1;
    numCaughtFish = PlayerPrefs.GetInt(saveSlot + "numCaughtFish", 0);

    if(debugLogSaveLoad){
      Debug.Log("LoadGameVariables");
    }
  }
  
  /// <summary>
  /// Stores x, y and the z rotation. z position is not saved, and loading keeps the current z.
  /// </summary>
  public static void SavePlayerPositions(){
    for(int i = 0; i < Game.instance.players.Length; i++){
      if(Game.instance.players[i] != null){
        PlayerScript pc = Game.instance.players[i];
        PlayerPrefs.SetFloat(saveSlot + "player" + i + ":x", pc.transform.position.x);
        PlayerPrefs.SetFloat(saveSlot + "player" + i + ":y", pc.transform.position.y);
        PlayerPrefs.SetFloat(saveSlot + "player" + i + ":eulerZ", pc.transform.eulerAngles.z);
      }
    }
  }
  /// <summary>
  /// A default of -1 marks a missing x, in which case the player stays where it is.
  /// </summary>
  public static void LoadPlayerPositions(){
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      if(players[i] != null){
        PlayerScript pc = players[i];
        if(PlayerPrefs.GetFloat(saveSlot + "player" + i + ":x", -1f) != -1f){
          Vector3 pos = new Vector3(PlayerPrefs.GetFloat(saveSlot + "player" + i + ":x", 0f), 0f, 0f);
          pos.y = PlayerPrefs.GetFloat(saveSlot + "player" + i + ":y", 0f);
          pos.z = pc.transform.position.z;
          pc.transform.position = pos;
          pc.transform.eulerAngles = Vector3.forward * PlayerPrefs.GetFloat(saveSlot + "player" + i + ":eulerZ", pc.transform.eulerAngles.z);
          if(debugLogSaveLoad){
            Debug.Log("LoadPlayerPositions player" + i + ":" + pos.ToString());
          }
        }
      }
    }
  }

  /// <summary>
  /// Keyed by boat id, not by list position, so the order of BoatScript.boats does not matter. The
  /// current boat's id is stored under "boatInstanceID".
  /// </summary>
  public static void SaveBoatPositions(){
    if(BoatScript.boats != null){
      for(int i = 0; i < BoatScript.boats.Count; i++){
        if(BoatScript.boats[i] != null){
          PlayerPrefs.SetFloat(saveSlot + "boat" + BoatScript.boats[i].id + ":x", BoatScript.boats[i].transform.position.x);
          PlayerPrefs.SetFloat(saveSlot + "boat" + BoatScript.boats[i].id + ":y", BoatScript.boats[i].transform.position.y);
          PlayerPrefs.SetFloat(saveSlot + "boat" + BoatScript.boats[i].id + ":eulerZ", BoatScript.boats[i].transform.eulerAngles.z);
          if(debugLogSaveLoad){
            Debug.Log("SaveBoatPositions boat" + BoatScript.boats[i].id + ": " + BoatScript.boats[i].transform.position.ToString());
          }
          if(BoatScript.instance == BoatScript.boats[i]){
            PlayerPrefs.SetInt(saveSlot + "boatInstanceID", BoatScript.boats[i].id);
            if(debugLogSaveLoad){
              Debug.Log("SaveBoatPositions boatInstanceID is " + BoatScript.boats[i].id);
            }
          }
        }else{
          if(debugLogSaveLoad){
            Debug.Log("null boat" + i);
          }
        }
      }
    }else{
      Debug.LogWarning("dude where are the boats? I'm trying to save the boat locations? what's up with this shizzle?");
    }
  }
  /// <summary>
  /// Boats with no saved keys keep their positions. The boat with the saved instance id becomes
  /// current. If it lies more than 15 units from player 0, callBoat is cast once after every boat
  /// is placed.
  /// </summary>
  public static void LoadBoatPositions(){
    bool requireCallBoatMagic = false;
    int boatInstanceId = PlayerPrefs.GetInt(saveSlot + "boatInstanceID", -1);
    if(BoatScript.boats != null){
      for(int i = 0; i < BoatScript.boats.Count; i++){
        if(BoatScript.boats[i] != null){
          Vector3 pos = Vector3.zero;
          pos.x = PlayerPrefs.GetFloat(saveSlot + "boat" + BoatScript.boats[i].id + ":x", BoatScript.boats[i].transform.position.x);
          pos.y = PlayerPrefs.GetFloat(saveSlot + "boat" + BoatScript.boats[i].id + ":y", BoatScript.boats[i].transform.position.y);
          pos.z = BoatScript.boats[i].transform.position.z;
          BoatScript.boats[i].transform.position = pos;
          BoatScript.boats[i].transform.eulerAngles = Vector3.forward * PlayerPrefs.GetFloat(saveSlot + "boat" + BoatScript.boats[i].id + ":eulerZ", BoatScript.boats[i].transform.eulerAngles.z);
          if(BoatScript.boats[i].id == boatInstanceId){
            BoatScript.instance = BoatScript.boats[i];
            PlayerScript player = getPlayers()[0];
            if(Geometry.lengthOfVector3(BoatScript.instance.transform.position - player.transform.position) > 15f){
              requireCallBoatMagic = true;
            }
            if(debugLogSaveLoad){
              Debug.Log("LoadBoatPositions boat.instance: " + BoatScript.boats[i].name);
            }
          }
          if(debugLogSaveLoad){
            Debug.Log("LoadBoatPositions boat" + BoatScript.boats[i].id + ": " + pos.ToString());
          }
        }else{
          Debug.Log("null boat" + i);
        }
      }
    }else{
      Debug.LogWarning("dude where are the boats? I'm trying to load the boat locations? what's up with this shizzle?");
    }
    if(requireCallBoatMagic){
      MagicButton.callMagic(Magic.callBoat, getPlayers()[0]);
    }
  }

  /// <summary>
  /// Each equipment count is stored under its own key.
  /// </summary>
  public static void SaveBoatItems(){
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfBinoculars", BoatScript.noOfBinoculars);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfBuckets", BoatScript.noOfBuckets);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfEngines", BoatScript.noOfEngines);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfFishingRods", BoatScript.noOfFishingRods);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfLadders", BoatScript.noOfLadders);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfMaps", BoatScript.noOfMaps);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfOars", BoatScript.noOfOars);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfSleeps", BoatScript.noOfSleeps);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfWindroses", BoatScript.noOfWindroses);
    PlayerPrefs.SetInt(saveSlot + "BoatScript.noOfAutoControls", BoatScript.noOfAutoControls);
  }
  /// <summary>
  /// Missing keys keep the current counts, which Resett has set to the base equipment.
  /// </summary>
  public static void LoadBoatItems(){
    BoatScript.noOfBinoculars = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfBinoculars", BoatScript.noOfBinoculars);
    BoatScript.noOfBuckets = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfBuckets", BoatScript.noOfBuckets);
    BoatScript.noOfEngines = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfEngines", BoatScript.noOfEngines);
    BoatScript.noOfFishingRods = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfFishingRods", BoatScript.noOfFishingRods);
    BoatScript.noOfLadders = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfLadders", BoatScript.noOfLadders);
    BoatScript.noOfMaps = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfMaps", BoatScript.noOfMaps);
    BoatScript.noOfOars = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfOars", BoatScript.noOfOars);
    BoatScript.noOfSleeps = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfSleeps", BoatScript.noOfSleeps);
    BoatScript.noOfWindroses = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfWindroses", BoatScript.noOfWindroses);
    BoatScript.noOfAutoControls = PlayerPrefs.GetInt(saveSlot + "BoatScript.noOfAutoControls", BoatScript.noOfAutoControls);
    if(debugLogSaveLoad){
      Debug.Log("LoadBoatItems");
    }
  }
  /// <summary>
  /// Stores both the island kind and the island id. The id is also what Save compares to choose a
  /// rollback copy.
  /// </summary>
  public static void SaveLastIsland(){
    PlayerPrefs.SetInt(saveSlot + "lastIslandPlayerWasOn", (int)lastIslandPlayerWasOn);
    PlayerPrefs.SetInt(saveSlot + "lastIslandIdPlayerWasOn", lastIslandIdPlayerWasOn);
  }
  public static void LoadLastIsland(){
    lastIslandPlayerWasOn = (Island)PlayerPrefs.GetInt(saveSlot + "lastIslandPlayerWasOn", (int)lastIslandPlayerWasOn);
    lastIslandIdPlayerWasOn = PlayerPrefs.GetInt(saveSlot + "lastIslandIdPlayerWasOn", lastIslandIdPlayerWasOn);
    if(debugLogSaveLoad){
      Debug.Log("lastIslandPlayerWasOn: " + lastIslandPlayerWasOn);
    }
  }

  /// <summary>
  /// Besides being restored, the saved time is what CheckIfShouldSave compares against.
  /// </summary>
  public static void SaveTime(){
    PlayerPrefs.SetFloat(saveSlot + "time", Game.time);
  }
  public static void LoadTime(){
    Game.time = PlayerPrefs.GetFloat(saveSlot + "time", Game.time);
    // Waking up skips time forward. With a day length of 480, this adds 48 to 192, or 4.8 to 19.2
    // for the ghost wake-up.
    if(loadType == LoadType.WakeUpNearIsland || loadType == LoadType.WakeUpOnBoatAfterRedDragons){
      Game.time += UnityEngine.Random.Range(0.1f, 0.4f) * Game.dayLength;
    }else if(loadType == LoadType.WakeUpWithGhostOnBoat){
      Game.time += UnityEngine.Random.Range(0.01f, 0.04f) * Game.dayLength;
    }
    if(debugLogSaveLoad){
      Debug.Log("Game.time: " + Game.time);
    }
  }

  /// <summary>
  /// Only the number of fruits per island is stored, keyed by container id.
  /// </summary>
  public static void SaveIslandFruits(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        PlayerPrefs.SetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":fruitCount", IslandContainer.islandContainers[i].fruitCount());
      }
    }else{
      Debug.LogWarning("dude where are the islands? I'm trying to save the island fruits? what's up with this shizzle?");
    }
  }
  /// <summary>
  /// Destroys fruit from the end of each island's list down to the saved count. Example: 5 fruits
  /// and a saved 3 destroy indices 4 and 3. Fruit is only removed on a normal load, so wake-ups
  /// keep every fruit.
  /// </summary>
  public static void LoadIslandFruits(){
    if(IslandContainer.islandContainers != null){
      int destroyedCount = 0;
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        for(int j = PlayerPrefs.GetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":fruitCount", IslandContainer.islandContainers[i].fruitCount()), k = IslandContainer.islandContainers[i].fruits.Count - 1; k >= j; k--){
          if(IslandContainer.islandContainers[i].fruits[k] != null && loadType == LoadType.None){
            Destroy(IslandContainer.islandContainers[i].fruits[k].gameObject);
            destroyedCount++;
          }
        }
      }
      if(debugLogSaveLoad){
        Debug.Log("LoadIslandFruits killed " + destroyedCount + " fruits");
      }
    }else{
      Debug.LogWarning("dude where are the islands? I'm trying to save the island fruits? what's up with this shizzle?");
    }
  }
  public static void SaveIslandGolds(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        PlayerPrefs.SetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":goldCount", IslandContainer.islandContainers[i].goldCount());
      }
    }else{
      Debug.LogWarning("dude where are the islands? I'm trying to save the island golds? what's up with this shizzle?");
    }
  }
  /// <summary>
  /// Same trimming as for fruit, but it applies on every load type.
  /// </summary>
  public static void LoadIslandGolds(){
    if(IslandContainer.islandContainers != null){
      int destroyedCount = 0;
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        for(int j = PlayerPrefs.GetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":goldCount", IslandContainer.islandContainers[i].goldCount()), k = IslandContainer.islandContainers[i].golds.Count - 1; k >= j; k--){
          if(IslandContainer.islandContainers[i].golds[k] != null){
            Destroy(IslandContainer.islandContainers[i].golds[k].gameObject);
            destroyedCount++;
          }
        }
      }
      if(debugLogSaveLoad){
        Debug.Log("LoadIslandGolds killed " + destroyedCount + " golds");
      }
    }else{
      Debug.LogWarning("dude where are the islands? I'm trying to save the island golds? what's up with this shizzle?");
    }
  }

  /// <summary>
  /// Whether a player has stepped on each island, stored as 1 or 0 per container id.
  /// </summary>
  public static void SaveIslandsPlayerStepped(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        PlayerPrefs.SetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":playerStepped", IslandContainer.islandContainers[i].playerSteppedOnThisIsland ? 1 : 0);
      }
    }else{
      Debug.LogWarning("dude where are the islands? SaveIslandsPlayerStepped");
    }
  }
  public static void LoadIslandsPlayerStepped(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        IslandContainer.islandContainers[i].playerSteppedOnThisIsland = PlayerPrefs.GetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":playerStepped", 0) == 1;
      }
    }else{
      Debug.LogWarning("dude where are the islands? LoadIslandsPlayerStepped");
    }
  }
  
  public static void SaveIslandsVisibleOnMap(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        PlayerPrefs.SetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":visibleOnMap", IslandContainer.islandContainers[i].visibleOnMap ? 1 : 0);
      }
    }else{
      Debug.LogWarning("dude where are the islands? SaveIslandsVisibleOnMap");
    }
  }
  /// <summary>
  /// An island already visible stays visible even if the save says otherwise. Only islands hidden
  /// in both the save and the scene are made invisible.
  /// </summary>
  public static void LoadIslandsVisibleOnMap(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        if(PlayerPrefs.GetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":visibleOnMap", 0) == 1 || IslandContainer.islandContainers[i].visibleOnMap){
          IslandContainer.islandContainers[i].makeVisibleOnMap();
        }else{
          IslandContainer.islandContainers[i].makeInvisibleOnMap();
        }
      }
    }else{
      Debug.LogWarning("dude where are the islands? LoadIslandsVisibleOnMap");
    }
  }
  
  /// <summary>
  /// The soul NPC state is stored as its enum int per container id.
  /// </summary>
  public static void SaveIslandSoulNPCState(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        PlayerPrefs.SetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":soulNPCState", (int)IslandContainer.islandContainers[i].soulNPCState);
      }
    }else{
      Debug.LogWarning("SaveIslandSoulNPCState dude where are the islands?");
    }
  }
  /// <summary>
  /// A saved SoulSaved destroys the island's child SoulNPC, and SoulSpawned forces it to be born.
  /// Both need that child to exist.
  /// </summary>
  public static void LoadIslandSoulNPCState(){
    if(IslandContainer.islandContainers != null){
      for(int i = 0; i < IslandContainer.islandContainers.Count; i++){
        IslandContainer.islandContainers[i].soulNPCState = (IslandContainer.SoulNPCState)PlayerPrefs.GetInt(saveSlot + "islandContainer" + IslandContainer.islandContainers[i].id + ":soulNPCState", 0);
        if(IslandContainer.islandContainers[i].soulNPCState == IslandContainer.SoulNPCState.SoulSaved){
          Destroy(IslandContainer.islandContainers[i].GetComponentInChildren<SoulNPC>().gameObject);
        }else if(IslandContainer.islandContainers[i].soulNPCState == IslandContainer.SoulNPCState.SoulSpawned){
          IslandContainer.islandContainers[i].GetComponentInChildren<SoulNPC>().forceBorn();
        }
      }
    }else{
      Debug.LogWarning("LoadIslandSoulNPCState dude where are the islands?");
    }
  }

  /// <summary>
  /// Each seller's boat id and sold flag are stored, keyed by the seller's id.
  /// </summary>
  public static void SaveNPCBoatSellers(){
    if(Game.instance.NPCBoatSellers != null){
      for(int i = 0; i < Game.instance.NPCBoatSellers.Length; i++){
        if(Game.instance.NPCBoatSellers[i] != null){
          PlayerPrefs.SetInt(saveSlot + "NPCBoatSeller" + Game.instance.NPCBoatSellers[i].id + ":boatId", Game.instance.NPCBoatSellers[i].boatToSell.GetComponent<BoatScript>().id);
          PlayerPrefs.SetInt(saveSlot + "NPCBoatSeller" + Game.instance.NPCBoatSellers[i].id + ":soldBoat", Game.instance.NPCBoatSellers[i].soldBoat ? 1 : 0);
        }
      }
    }else{
      Debug.LogWarning("dude where are the NPCBoatSellers? I'm trying to save which boats are for sale? what's up with this shizzle?");
    }
  }
  /// <summary>
  /// The boat whose id matches the saved id becomes boatToSell. If none matches, the current boat
  /// stays.
  /// </summary>
  public static void LoadNPCBoatSellers(){
    if(Game.instance.NPCBoatSellers != null){
      for(int i = 0; i < Game.instance.NPCBoatSellers.Length; i++){
        if(Game.instance.NPCBoatSellers[i] != null){
          int boatId = PlayerPrefs.GetInt(saveSlot + "NPCBoatSeller" + Game.instance.NPCBoatSellers[i].id + ":boatId", Game.instance.NPCBoatSellers[i].boatToSell.GetComponent<BoatScript>().id);
          if(BoatScript.boats != null){
            for(int j = 0; j < BoatScript.boats.Count; j++){
              if(BoatScript.boats[j] != null){
                if(boatId == BoatScript.boats[j].id){
                  Game.instance.NPCBoatSellers[i].boatToSell = BoatScript.boats[j].transform;
                }
              }else{
                Debug.Log("null boat" + i);
              }
            }
          }else{
            Debug.LogWarning("dude where are the boats? I'm trying to load the boat locations? what's up with this shizzle?");
          }
          Game.instance.NPCBoatSellers[i].soldBoat = PlayerPrefs.GetInt(saveSlot + "NPCBoatSeller" + Game.instance.NPCBoatSellers[i].id + ":soldBoat", 0) == 1;
          if(debugLogSaveLoad){
            Debug.Log("LoadNPCBoatSellers" + i);
          }
        }
      }
    }else{
      Debug.LogWarning("dude where are the NPCBoatSellers? I'm trying to save which boats are for sale? what's up with this shizzle?");
    }
  }

  /// <summary>
  /// The controller enum int and the controller id are stored for each player.
  /// </summary>
  public static void SaveControllers(){
    for(int i = 0; i < Game.instance.players.Length; i++){
      if(Game.instance.players[i] != null){
        PlayerScript pc = Game.instance.players[i];
        PlayerPrefs.SetInt(saveSlot + "player" + i + ":controller", (int)pc.controller);
        PlayerPrefs.SetInt(saveSlot + "player" + i + ":controllerId", pc.controllerId);
      }
    }
  }
  /// <summary>
  /// A default of -1 marks players with no saved controller. Loaded values go into Menu's arrays,
  /// and SetControllers then applies them to the players.
  /// </summary>
  public static void LoadControllers(){
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      if(players[i] != null && PlayerPrefs.GetInt(saveSlot + "player" + i + ":controller", -1) != -1){
        Menu.controllers[i] = (PlayerScript.Controller)PlayerPrefs.GetInt(saveSlot + "player" + i + ":controller", (int)Menu.controllers[i]);
        Menu.controllerIds[i] = PlayerPrefs.GetInt(saveSlot + "player" + i + ":controllerId", Menu.controllerIds[i]);
        if(debugLogSaveLoad){
          Debug.Log("LoadControllers player" + i + ":" + Menu.controllers[i] + " " + Menu.controllerIds[i]);
        }
      }
    }
    SetControllers();
  }

  /// <summary>
  /// Per-player swimming, death and resources, plus the gold and water shared by all players.
  /// </summary>
  public static void SavePlayerStates(){
    for(int i = 0; i < Game.instance.players.Length; i++){
      if(Game.instance.players[i] != null){
        PlayerScript pc = Game.instance.players[i];
        PlayerPrefs.SetInt(saveSlot + "player" + i + ":swimming", pc.swimming ? 1 : 0);
        PlayerPrefs.SetInt(saveSlot + "player" + i + ":isDead", pc.isDead ? 1 : 0);
        PlayerPrefs.SetFloat(saveSlot + "player" + i + ":resourceHunger", pc.resourceManager.hunger);
        PlayerPrefs.SetFloat(saveSlot + "player" + i + ":resourceThirst", pc.resourceManager.thirst);
        PlayerPrefs.SetFloat(saveSlot + "player" + i + ":resourceEnergy", pc.resourceManager.energy);
      }
    }
    PlayerPrefs.SetInt(saveSlot + "resourceGold", ResourceManager.gold);
    PlayerPrefs.SetFloat(saveSlot + "resourceWater", ResourceManager.water);
  }
  /// <summary>
  /// swim, die and undie are called only when the current state differs from the saved one.
  /// Wake-ups do not start swimming or dying, but a saved living state still revives a dead player.
  /// </summary>
  public static void LoadPlayerStates(){
    PlayerScript[] players = getPlayers();
    for(int i = 0; i < players.Length; i++){
      if(players[i] != null){
        PlayerScript pc = players[i];
        if(PlayerPrefs.GetInt(saveSlot + "player" + i + ":swimming", pc.swimming ? 1 : 0) == 1){
          if(!pc.swimming && loadType == LoadType.None){
            pc.swim();
          }
        }else{
          if(pc.swimming){
            pc.swim();
          }
        }
        if(PlayerPrefs.GetInt(saveSlot + "player" + i + ":isDead", pc.isDead ? 1 : 0) == 1){
          if(!pc.isDead && loadType == LoadType.None){
            pc.die(DeadReason.None);
          }
        }else{
          if(pc.isDead){
            pc.undie();
          }
        }
        // Resources have a minimum of 20, or 50 on a wake-up. Example: a saved hunger of 12 loads
        // as 20, or 50 on a wake-up. A saved 80 loads as 80 either way.
        float addedValueToResources = loadType == LoadType.None ? 0f : 30f;
        pc.resourceManager.hunger = Mathf.Max(20f + addedValueToResources, PlayerPrefs.GetFloat(saveSlot + "player" + i + ":resourceHunger", pc.resourceManager.hunger));
        pc.resourceManager.thirst = Mathf.Max(20f + addedValueToResources, PlayerPrefs.GetFloat(saveSlot + "player" + i + ":resourceThirst", pc.resourceManager.thirst));
        pc.resourceManager.energy = Mathf.Max(20f + addedValueToResources, PlayerPrefs.GetFloat(saveSlot + "player" + i + ":resourceEnergy", pc.resourceManager.energy));
        pc.resourceManager.breath = 100f;
        if(debugLogSaveLoad){
          Debug.Log("LoadPlayerStates player" + i + ": " + pc.swimming + " " + pc.isDead + " " + pc.resourceManager.hunger + " " + pc.resourceManager.thirst + " " + pc.resourceManager.energy + " " + pc.resourceManager.breath);
        }
      }
    }
    ResourceManager.gold = PlayerPrefs.GetInt(saveSlot + "resourceGold", ResourceManager.gold);
    // Water defaults to 100 when missing, while gold keeps its current value.
    ResourceManager.water = PlayerPrefs.GetFloat(saveSlot + "resourceWater", 100f);
  }

  public static void SaveBoatFood(){
    if(BoatScript.instance != null){
      // foodCount refreshes the counts before they are read.
      BoatScript.instance.foodCount();
      PlayerPrefs.SetInt(saveSlot + "boatFoodCount:fruit", BoatScript.instance.fruitCount);
      PlayerPrefs.SetInt(saveSlot + "boatFoodCount:fish", BoatScript.instance.fishCount);
    }else{
      Debug.Log("SaveBoatFood Can't save because BoatScript.instance is null");
    }
  }
  /// <summary>
  /// After resetFood, it recreates the saved numbers of fruit and fish at the food place with
  /// random offsets, as children of the current boat. Fish types are drawn by Random.Range(0, 5),
  /// so from 0 to 4.
  /// </summary>
  public static void LoadBoatFood(){
    if(BoatScript.instance != null){
      BoatScript.instance.resetFood();
      int boatFruitCount = PlayerPrefs.GetInt(saveSlot + "boatFoodCount:fruit", 0);
      int boatFishCount = PlayerPrefs.GetInt(saveSlot + "boatFoodCount:fish", 0);
      for(int i = 0; i < boatFruitCount; i++){
        Fruit fruit = Fruit.create(BoatScript.instance.foodPlace() + BoatScript.randomFoodPosOffset() + Vector3.forward * -0.05f, null);
        fruit.transform.SetParent(BoatScript.instance.transform);
        fruit.isPickedUp = true;
        fruit.isFood = true;
      }
      for(int i = 0; i < boatFishCount; i++){
        FishScript fish = FishScript.create(UnityEngine.Random.Range(0,5), 0f, 2f);
        fish.transform.position = BoatScript.instance.foodPlace() + BoatScript.randomFoodPosOffset() + Vector3.forward * -0.55f;
        fish.transform.SetParent(BoatScript.instance.transform);
        fish.isDead = true;
        fish.isFood = true;
        fish.isStopped = true;
        fish.ChangeTintInWater(false);
        fish.addInteract();
      }
    }else{
      Debug.Log("LoadBoatFood Can't load because BoatScript.instance is null");
    }
  }

  /// <summary>
  /// Uses Game.instance.players when its first entry is set. Otherwise it builds a four-slot array
  /// from the children of the players transform in order, leaving inactive children's slots null,
  /// so that transform must have no more than four children.
  /// </summary>
  private static PlayerScript[] getPlayers(){
    if(Game.instance.players != null && Game.instance.players[0] != null){
      return Game.instance.players;
    }else{
      PlayerScript[] players = new PlayerScript[4];
      int i = 0;
      foreach(Transform player in instance.players){
        if(player.gameObject.activeSelf){
          players[i] = player.GetComponent<PlayerScript>();
        }
        i++;
      }
      return players;
    }
  }

  /// <summary>
  /// Saves when no dream is active, the game is in full boat mode or has reached the first island,
  /// the island is not Home, and Game.time is more than 15 past the saved time. Example: saved 100,
  /// so 114 does not save and 116 does. PlayerPrefs.Save then writes to disk.
  /// </summary>
  public static void CheckIfShouldSave(IslandContainer islandContainer){
    if(debugLogSaveLoad){
      Debug.Log("CheckIfShouldSave " + saveSlot);
    }
    if(!DreamsControl.isDreamActive){
      if(Game.fullBoatMode || arrivedAtFirstIsland){
        if(Game.time > PlayerPrefs.GetFloat(saveSlot + "time", 0f) + 15f && islandContainer.islandType != Island.Home){
          Save(false, true);
          PlayerPrefs.Save();
          GC.Collect();
          if(debugLogSaveLoad){
            Debug.Log("saved to " + saveSlot + " " + Game.time);
          }
        }else{
          if(debugLogSaveLoad){
            if(DreamsControl.isDreamActive){
              Debug.Log("DreamsControl.isDreamActive");
            }else if(!(Game.fullBoatMode || arrivedAtFirstIsland)){
              Debug.Log("!(Game.fullBoatMode || arrivedAtFirstIsland)");
            }else if(Game.time <= PlayerPrefs.GetFloat(saveSlot + "time", 0f) + 15f){
              Debug.Log("Game.time <= PlayerPrefs.GetFloat(saveSlot + time, 0f) + 15f");
            }else if(islandContainer.islandType == Island.Home){
              Debug.Log("islandContainer.islandType == Island.Home");
            }
          }
        }
      }else{
        if(debugLogSaveLoad){
          if(DreamsControl.isDreamActive){
            Debug.Log("DreamsControl.isDreamActive");
          }else if(!(Game.fullBoatMode || arrivedAtFirstIsland)){
            Debug.Log("!(Game.fullBoatMode || arrivedAtFirstIsland)");
          }else if(Game.time <= PlayerPrefs.GetFloat(saveSlot + "time", 0f) + 15f){
            Debug.Log("Game.time <= PlayerPrefs.GetFloat(saveSlot + time, 0f) + 15f");
          }else if(islandContainer.islandType == Island.Home){
            Debug.Log("islandContainer.islandType == Island.Home");
          }
        }
      }
    }else{
      if(debugLogSaveLoad){
        if(DreamsControl.isDreamActive){
          Debug.Log("DreamsControl.isDreamActive");
        }else if(!(Game.fullBoatMode || arrivedAtFirstIsland)){
          Debug.Log("!(Game.fullBoatMode || arrivedAtFirstIsland)");
        }else if(Game.time <= PlayerPrefs.GetFloat(saveSlot + "time", 0f) + 15f){
          Debug.Log("Game.time <= PlayerPrefs.GetFloat(saveSlot + time, 0f) + 15f");
        }else if(islandContainer.islandType == Island.Home){
          Debug.Log("islandContainer.islandType == Island.Home");
        }
      }
    }
  }

  /// <summary>
  /// These keys have no slot prefix, so the settings apply to every game.
  /// </summary>
  public static void GlobalSave(){
    SaveLang();
    SaveTutorialEnabled();
    SaveAudioLevels();
    SaveGraphicOptions();
  }
  /// <summary>
  /// The graphics options need a frame between steps, so they run as a coroutine on the
  /// MonoBehaviour passed in.
  /// </summary>
  public static void GlobalLoad(MonoBehaviour go){
    LoadLang();
    LoadTutorialEnabled();
    LoadAudioLevels();
    go.StartCoroutine(LoadGraphicOptions());
  }

  public static void SaveLang(){
    // 1 means English and anything else Turkish.
    PlayerPrefs.SetInt("lang", Game.lang == Lang.EN ? 1 : 0);
  }
  public static void LoadLang(){
    // With no saved value, a Turkish system language gives Turkish and any other gives English.
    // The UI is then redrawn.
    Game.lang = PlayerPrefs.GetInt("lang", Application.systemLanguage == SystemLanguage.Turkish ? 0 : 1) == 1 ? Lang.EN : Lang.TR;
    WelnoriaUI.Draw();
  }

  public static void SaveTutorialEnabled(){
    // Stored globally, so the choice holds for every slot.
    PlayerPrefs.SetInt("debugDisableTutorials", Game.debugDisableTutorials ? 1 : 0);
  }
  public static void LoadTutorialEnabled(){
    Game.debugDisableTutorials = PlayerPrefs.GetInt("debugDisableTutorials", 0) == 1;
  }

  public static void SaveAudioLevels(){
    PlayerPrefs.SetFloat("audioLevel:masterVolume", WelnoriaAudioSource.masterVolume);
    PlayerPrefs.SetFloat("audioLevel:sfxVolume", WelnoriaAudioSource.sfxVolume);
    PlayerPrefs.SetFloat("audioLevel:ambientVolume", WelnoriaAudioSource.ambientVolume);
    PlayerPrefs.SetFloat("audioLevel:musicVolume", WelnoriaAudioSource.musicVolume);
  }
  public static void LoadAudioLevels(){
    // Missing keys keep the current volumes.
    WelnoriaAudioSource.masterVolume = PlayerPrefs.GetFloat("audioLevel:masterVolume", WelnoriaAudioSource.masterVolume);
    WelnoriaAudioSource.sfxVolume = PlayerPrefs.GetFloat("audioLevel:sfxVolume", WelnoriaAudioSource.sfxVolume);
    WelnoriaAudioSource.ambientVolume = PlayerPrefs.GetFloat("audioLevel:ambientVolume", WelnoriaAudioSource.ambientVolume);
    WelnoriaAudioSource.musicVolume = PlayerPrefs.GetFloat("audioLevel:musicVolume", WelnoriaAudioSource.musicVolume);
  }

  public static void SaveGraphicOptions(){
    PlayerPrefs.SetInt("graphicOption:resolutionWidth", Screen.width);
    PlayerPrefs.SetInt("graphicOption:resolutionHeight", Screen.height);
    PlayerPrefs.SetInt("graphicOption:fullScreen", Screen.fullScreen ? 1 : 0);
  }
  /// <summary>
  /// The resolution is applied first with the current full-screen setting. After one frame the
  /// saved full-screen flag is applied.
  /// </summary>
  public static IEnumerator LoadGraphicOptions(){
    int width = PlayerPrefs.GetInt("graphicOption:resolutionWidth", Screen.width);
    int height = PlayerPrefs.GetInt("graphicOption:resolutionHeight", Screen.height);
    bool fullScreen = PlayerPrefs.GetInt("graphicOption:fullScreen", Screen.fullScreen ? 1 : 0) == 1;
    Screen.SetResolution(width, height, Screen.fullScreen);
    yield return 0;
    Screen.fullScreen = fullScreen;
  }
  
  /// <summary>
  /// The LOVE value plus each love interest's drink counter, keyed by id.
  /// </summary>
  public static void SaveLoveInterest(){
    PlayerPrefs.SetInt(saveSlot + "LOVE", LoveInterest.LOVE);
    if(LoveInterest.loveInterests != null){
      for(int i = 0; i < LoveInterest.loveInterests.Count; i++){
        PlayerPrefs.SetInt(saveSlot + "loveInterest" + LoveInterest.loveInterests[i].id + ":drinkCounter", LoveInterest.loveInterests[i].drinkCounter);
      }
    }else{
      Debug.Log("SaveLoveInterest Can't save because LoveInterest.loveInterests is null");
    }
  }
  public static void LoadLoveInterest(){
    LoveInterest.LOVE = PlayerPrefs.GetInt(saveSlot + "LOVE", 0);
    if(LoveInterest.loveInterests != null){
      for(int i = 0; i < LoveInterest.loveInterests.Count; i++){
        LoveInterest.loveInterests[i].drinkCounter = PlayerPrefs.GetInt(saveSlot + "loveInterest" + LoveInterest.loveInterests[i].id + ":drinkCounter", LoveInterest.loveInterests[i].drinkCounter);
      }
    }else{
      Debug.Log("LoadLoveInterest Can't load because LoveInterest.loveInterests is null");
    }
  }

  public static void SaveSoulCounter(){
    PlayerPrefs.SetInt(saveSlot + "SOUL", SoulNPC.SOUL);
    PlayerPrefs.SetInt(saveSlot + "numSavedGhosts", numSavedGhosts);
    PlayerPrefs.SetInt(saveSlot + "numSoulPointsSpentOnMagic", numSoulPointsSpentOnMagic);
  }
  /// <summary>
  /// A ghost wake-up removes one saved ghost (never below zero) and places a ghostSaverPrefab copy
  /// on the boat, 1.3 units along the boat's angle and matching its rotation. This needs
  /// ghostSaverPrefab assigned and BoatScript.instance already loaded.
  /// </summary>
  public static void LoadSoulCounter(){
    SoulNPC.SOUL = PlayerPrefs.GetInt(saveSlot + "SOUL", 0);
    numSavedGhosts = PlayerPrefs.GetInt(saveSlot + "numSavedGhosts", 0);
    numSoulPointsSpentOnMagic = PlayerPrefs.GetInt(saveSlot + "numSoulPointsSpentOnMagic", 0);
    if(loadType == LoadType.WakeUpWithGhostOnBoat){
      numSavedGhosts = Mathf.Max(0, numSavedGhosts - 1);
      GameObject ghostSaved = Instantiate(ghostSaverPrefab, BoatScript.instance.transform);
      ghostSaved.transform.eulerAngles = BoatScript.instance.transform.eulerAngles;
      ghostSaved.transform.position = new Vector3(BoatScript.instance.transform.position.x, BoatScript.instance.transform.position.y, ghostSaved.transform.position.z);
      ghostSaved.transform.position += Geometry.createVector3(BoatScript.instance.getAngle(), 1.3f);
      // In full boat mode, the spawned ghost's DevilNPC is made to die right after it is born.
      if(Game.fullBoatMode){
        ghostSaved.GetComponent<DevilNPC>().ForceDieAfterBeingBorn();
      }
    }
  }
  public static int numSavedGhosts = 0;
  /// <summary>
  /// Not assigned in this class; it has to be set before a ghost wake-up load.
  /// </summary>
  public static GameObject ghostSaverPrefab;
  public static int numSoulPointsSpentOnMagic = 0;
  public static int numCaughtFish = 0;

  public static void SaveSoulPoints(){
    // Only the number of picked-up soul points is stored, not their positions.
    PlayerPrefs.SetInt(saveSlot + "noOfSoulPoints", SoulPointsParent.countPickedUpSoulPoints());
  }
  public static void LoadSoulPoints(){
    // Existing soul points are cleared first, so a load does not add to them. Each restored point
    // is taken from the pool at player 0 and picked up by that player at once.
    SoulPointsParent.destroyAllSoulPoints();
    int noOfSoulPoints = PlayerPrefs.GetInt(saveSlot + "noOfSoulPoints", 0);
    if(noOfSoulPoints > 0){
      PlayerScript player = getPlayers()[0];
      Vector3 position = player.transform.position;
      for(int i = 0; i < noOfSoulPoints; i++){
        SoulPoint sp = ObjectPool.soulPointPool.get(position).GetComponent<SoulPoint>();
        sp.PickUp(player);
      }
    }
  }

  /// <summary>
  /// Stored because Update may move the Graveyard island while the player sails toward it.
  /// </summary>
  public static void SaveGraveyardIslandPosition(){
    IslandContainer container = IslandContainer.Get(Island.Graveyard);
    PlayerPrefs.SetFloat(saveSlot + "graveyardIslandPosition.x", container.transform.position.x);
    PlayerPrefs.SetFloat(saveSlot + "graveyardIslandPosition.y", container.transform.position.y);
  }
  public static void LoadGraveyardIslandPosition(){
    IslandContainer container = IslandContainer.Get(Island.Graveyard);
    container.transform.position = new Vector3(PlayerPrefs.GetFloat(saveSlot + "graveyardIslandPosition.x", container.transform.position.x), PlayerPrefs.GetFloat(saveSlot + "graveyardIslandPosition.y", container.transform.position.y), container.transform.position.z);
  }

  public static void SaveEventTimers(){
    if(SeaEvent.allEvents != null){
      for(int i = 0; i < SeaEvent.allEvents.Count; i++){
        // Each timer is keyed by event id.
        PlayerPrefs.SetFloat(saveSlot + "seaEvent" + SeaEvent.allEvents[i].id + ":timer", SeaEvent.allEvents[i].timer);
      }
    }else{
      Debug.Log("SaveEventTimers Can't save because SeaEvent.allEvents is null");
    }
  }
  public static void LoadEventTimers(){
    if(SeaEvent.allEvents != null){
      for(int i = 0; i < SeaEvent.allEvents.Count; i++){
        // A missing timer defaults to 20 * 60 = 1200.
        SeaEvent.allEvents[i].timer = PlayerPrefs.GetFloat(saveSlot + "seaEvent" + SeaEvent.allEvents[i].id + ":timer", 20f * 60f);
      }
    }else{
      Debug.Log("LoadEventTimers Can't load because SeaEvent.allEvents is null");
    }
  }

  public static void SaveItemsToSave(){
    for(int i = 0, len = instance.itemsToSave.Length; i < len; i++){
      if(instance.itemsToSave[i] != null){
        // Stored as 1 or 0 per array index.
        PlayerPrefs.SetInt(saveSlot + "itemsToSave" + i + ":", instance.itemsToSave[i].activeSelf ? 1 : 0);
      }
    }
  }
  public static void LoadItemsToSave(){
    for(int i = 0, len = instance.itemsToSave.Length; i < len; i++){
      if(instance.itemsToSave[i] != null){
        // A missing key counts as active.
        instance.itemsToSave[i].SetActive(PlayerPrefs.GetInt(saveSlot + "itemsToSave" + i + ":", 1) == 1);
      }
    }
  }

  /// <summary>
  /// Island arrays have numIslandsToGenerate + 1 entries and event arrays have numEventsToGenerate.
  /// Example: 6 islands write indices 0 to 6.
  /// </summary>
  public static void SaveRandomMap(){
    PlayerPrefs.SetInt(saveSlot + "randomMap", 1);
    PlayerPrefs.SetInt(saveSlot + "randomMap.numIslandsToGenerate", randomMap.numIslandsToGenerate);
    PlayerPrefs.SetInt(saveSlot + "randomMap.numEventsToGenerate", randomMap.numEventsToGenerate);
    for(int i = 0, len = randomMap.numIslandsToGenerate + 1; i < len; i++){
      PlayerPrefs.SetInt(saveSlot + "randomMap.islandTypesToGenerate." + i, (int)randomMap.islandTypesToGenerate[i]);
      PlayerPrefs.SetInt(saveSlot + "randomMap.islandIndicesToGenerate." + i, randomMap.islandIndicesToGenerate[i]);
      PlayerPrefs.SetFloat(saveSlot + "randomMap.positionsOfIslands." + i + ".x", randomMap.positionsOfIslands[i].x);
      PlayerPrefs.SetFloat(saveSlot + "randomMap.positionsOfIslands." + i + ".y", randomMap.positionsOfIslands[i].y);
      PlayerPrefs.SetFloat(saveSlot + "randomMap.positionsOfIslands." + i + ".z", randomMap.positionsOfIslands[i].z);
      PlayerPrefs.SetFloat(saveSlot + "randomMap.anglesOfIslands." + i, randomMap.anglesOfIslands[i]);
    }
    for(int i = 0, len = randomMap.numEventsToGenerate; i < len; i++){
      PlayerPrefs.SetInt(saveSlot + "randomMap.seaEventIndices." + i, randomMap.seaEventIndices[i]);
      PlayerPrefs.SetFloat(saveSlot + "randomMap.positionsOfSeaEvents." + i + ".x", randomMap.positionsOfSeaEvents[i].x);
      PlayerPrefs.SetFloat(saveSlot + "randomMap.positionsOfSeaEvents." + i + ".y", randomMap.positionsOfSeaEvents[i].y);
      PlayerPrefs.SetFloat(saveSlot + "randomMap.positionsOfSeaEvents." + i + ".z", randomMap.positionsOfSeaEvents[i].z);
    }
  }
  /// <summary>
  /// Reallocates every array to the saved sizes before filling it. Defaults for missing keys come
  /// from the new arrays (so 0) or are set in the code: island type 1 and zero positions.
  /// </summary>
  public static void LoadRandomMap(){
    randomMap.numIslandsToGenerate = PlayerPrefs.GetInt(saveSlot + "randomMap.numIslandsToGenerate", randomMap.numIslandsToGenerate);
    randomMap.numEventsToGenerate = PlayerPrefs.GetInt(saveSlot + "randomMap.numEventsToGenerate", randomMap.numEventsToGenerate);
    randomMap.islandTypesToGenerate = new RandomMap.IslandType[randomMap.numIslandsToGenerate + 1];
    randomMap.islandIndicesToGenerate = new int[randomMap.numIslandsToGenerate + 1];
    randomMap.positionsOfIslands = new Vector3[randomMap.numIslandsToGenerate + 1];
    randomMap.anglesOfIslands = new float[randomMap.numIslandsToGenerate + 1];
    randomMap.seaEventIndices = new int[randomMap.numEventsToGenerate];
    randomMap.positionsOfSeaEvents = new Vector3[randomMap.numEventsToGenerate];
    for(int i = 0, len = randomMap.numIslandsToGenerate + 1; i < len; i++){
      randomMap.islandTypesToGenerate[i] = (RandomMap.IslandType)PlayerPrefs.GetInt(saveSlot + "randomMap.islandTypesToGenerate." + i, 1);
      randomMap.islandIndicesToGenerate[i] = PlayerPrefs.GetInt(saveSlot + "randomMap.islandIndicesToGenerate." + i, randomMap.islandIndicesToGenerate[i]);
      randomMap.positionsOfIslands[i] = new Vector3(PlayerPrefs.GetFloat(saveSlot + "randomMap.positionsOfIslands." + i + ".x", 0f), PlayerPrefs.GetFloat(saveSlot + "randomMap.positionsOfIslands." + i + ".y", 0f), PlayerPrefs.GetFloat(saveSlot + "randomMap.positionsOfIslands." + i + ".z", 0f));
      randomMap.anglesOfIslands[i] = PlayerPrefs.GetFloat(saveSlot + "randomMap.anglesOfIslands." + i, randomMap.anglesOfIslands[i]);
    }
    for(int i = 0, len = randomMap.numEventsToGenerate; i < len; i++){
      randomMap.seaEventIndices[i] = PlayerPrefs.GetInt(saveSlot + "randomMap.seaEventIndices." + i, randomMap.seaEventIndices[i]);
      randomMap.positionsOfSeaEvents[i] = new Vector3(PlayerPrefs.GetFloat(saveSlot + "randomMap.positionsOfSeaEvents." + i + ".x", 0f), PlayerPrefs.GetFloat(saveSlot + "randomMap.positionsOfSeaEvents." + i + ".y", 0f), PlayerPrefs.GetFloat(saveSlot + "randomMap.positionsOfSeaEvents." + i + ".z", 0f));
    }
  }
  /// <summary>
  /// Taken from this object in Resett, and null when the scene has no RandomMap.
  /// </summary>
  public static RandomMap randomMap;

  /// <summary>
  /// Set by callers before Load to pick a wake-up variant. Load sets it back to None when it
  /// finishes.
  /// </summary>
  public static LoadType loadType = LoadType.None;
  public CoopEnd coopEnd;
  /// <summary>
  /// Only the red-dragons wake-up uses it, for its position.
  /// </summary>
  public SeaEvent finalMantaRay;
}
