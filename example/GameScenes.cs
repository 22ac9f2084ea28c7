// The start: the two game scenes (2 story, 3 random map) and the objects both share: the object with
// Game and GameState, the players, the boat, the islands, the camera, the HUD and the pools.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>What a game-scene builder makes and then wires into GameState.</summary>
    sealed class World
    {
        public Game game;
        public GameState state;
        public Transform canvas;
        public Transform players;
        public Transform boats;
        public Transform islands;
        public Transform magicMenus;
    }

    // ---------------------------------------------------------------- scene 2: the story

    // Story layout: the prologue ("demo bit") is played on the fake mainland 300 units east; walking 70
    // units from the start takes the player home, to the Home island at the origin, where the boat
    // lies at its south shore, bow to the south. The Graveyard (first island) lies west, the Final
    // island far west, as the story's distances along negative x expect.
    static readonly Vector3 StoryStart = new Vector3(300f, 0f, 0f);

    static void Story()
    {
        World w = GameWorld(StoryStart);
        w.game.playerHomePos = Vector3.zero;
        w.game.playersMultiplePos = Vector3.zero;

        Player(w, 0, StoryStart);
        HomeBoat(w);

        IslandContainer demo = Island(w.islands, "FakeMainland", global::Island.FakeMainland, 0, StoryStart, 80f);
        demo.visibleOnMap = false;
        IslandContainer home = Island(w.islands, "Home", global::Island.Home, 1, Vector3.zero, 10f);
        IslandGoods(Island(w.islands, "Graveyard", global::Island.Graveyard, 2, new Vector3(-200f, 20f, 0f), 12f));
        IslandContainer final = Island(w.islands, "Final", global::Island.Final, 3, new Vector3(-4000f, 0f, 0f), 15f);
        MarketIsland(w);

        CircularWaveAtHome();
        StorySeaEvents(w);
        StoryPieces(w, home.transform, final.transform);
    }

    /// <summary>
    /// The wave ring that keeps the boat near home once it is 45 units out, until the apparition it
    /// brings has spoken and gone.
    /// </summary>
    static void CircularWaveAtHome()
    {
        GameObject wave = Sprite("CircularWave", "circularWave", null, 0f, 0f, 1f);
        Make.Add<TintScript>(wave);
        CircularWave cw = Make.Add<CircularWave>(wave);
        cw.radius = 50f;
        cw.enableObject = Apparition("CircularWaveDevil", null, new Vector3(0f, -40f, -1.2f)).gameObject;
        cw.enableObject.SetActive(false);
    }

    /// <summary>
    /// A silent apparition (DevilNPC): it fades in, says its lines to whoever is near, and fades out.
    /// The game's lines are not in the code; it says "...".
    /// </summary>
    static DevilNPC Apparition(string name, Transform parent, Vector3 position)
    {
        GameObject go = Make.Obj(name, parent, position.x, position.y, position.z);
        DevilPerson(go);
        NPC npc = Make.Add<NPC>(go);
        npc.linesEN = new[] { "..." };
        npc.linesTR = new[] { "..." };
        npc.talkOnlyOnce = true;
        DevilNPC devil = Make.Add<DevilNPC>(go);
        devil.beingBorn = true;
        devil.flashing = true;
        return devil;
    }

    /// <summary>The devil's look: a Person in dark red with yellow eyes.</summary>
    static Person DevilPerson(GameObject go)
    {
        Person person = PersonParts(go);
        person.mainColor = Clr.redDark;
        person.eyeColor = Clr.yellow;
        return person;
    }

    // ---------------------------------------------------------------- scene 3: the random map

    // Random-map layout: the players and the boat start at the CoopHome island at the origin; the
    // RandomMap on the Game object places the generated islands on rings around it and the sea events
    // 1000 units and more out.
    static void RandomMapScene()
    {
        World w = GameWorld(Vector3.zero);
        w.game.playerHomePos = Vector3.zero;
        w.game.playersMultiplePos = Vector3.zero;

        for (int i = 0; i < 4; i++) Player(w, i, new Vector3(1.5f * i - 2.25f, 0f, 0f));
        HomeBoat(w);

        // Ids 100 and up: RandomMap numbers the islands it makes from 0, and the ids key their saved state.
        IslandContainer home = Island(w.islands, "CoopHome", global::Island.CoopHome, 100, Vector3.zero, 10f);
        Spring(home, 4f, 4f);
        // Kept for the Home lookups that every mode makes (graveyard position save, fish rate).
        Island(w.islands, "Graveyard", global::Island.Graveyard, 101, new Vector3(60f, 60f, 0f), 8f);

        RandomMap map = Make.Add<RandomMap>(w.game.gameObject);
        map.firstIsland = home.transform;
        GameObject seaEvents = Make.Obj("SeaEvents");
        map.seaEventParent = seaEvents.transform;
        map.seaEventManager = Make.Add<SeaEventManager>(seaEvents);
        map.unpopulatedIslands = new[] { IslandPrefab("UnpopulatedIsland", global::Island.randomNotDone, 12f), IslandPrefab("UnpopulatedIslandSmall", global::Island.randomNotDone, 7f) };
        map.useOnceIslands = new[] { IslandPrefab("UseOnceIsland", global::Island.randomNotDone, 10f) };
        map.finalIsland = IslandPrefab("FinalIsland", global::Island.Final, 15f);
        map.numIslandsToGenerate = 8;
        map.numIslandsRandomAdd = 2;
        map.numEventsToGenerate = 6;
        map.numEventsRandomAdd = 2;
        map.minIslandDistance = 100f;
        map.maxIslandDistance = 200f;
        map.seaEvents = new[] {
            SeaEventPrefab("SeaEventNothing", SeaEvent.SeaEventType.nothing, 30f),
            SeaEventPrefab("SeaEventDolphins", SeaEvent.SeaEventType.dolphins, 40f),
            SeaEventPrefab("SeaEventWaterBox", SeaEvent.SeaEventType.waterBox, 40f),
            SeaEventPrefab("SeaEventDeadBoat", SeaEvent.SeaEventType.deadBoat, 40f),
            SeaEventPrefab("SeaEventMantaRay", SeaEvent.SeaEventType.mantaRay, 40f),
        };
        RandomMarket(w, map);

        // Shown when one of several players dies while the others live on.
        GameObject died = Make.Ui("CoopPlayerDiedMenu", w.canvas, 0f, 0f, 400f, 200f);
        Make.Text("CoopPlayerDiedText", died.transform, "A player has died.", 0f, 40f);
        CoopPlayerDiedMenu diedMenu = Make.Add<CoopPlayerDiedMenu>(died);
        diedMenu.okButton = Make.Button("CoopPlayerDiedOk", died.transform, "OK", false, 0f, -40f);
        RandomPieces(w);
    }

    static GameObject IslandPrefab(string name, global::Island type, float radius)
    {
        return Host.Prefab(() => Island(null, name, type, 0, Vector3.zero, radius).gameObject);
    }

    static GameObject SeaEventPrefab(string name, SeaEvent.SeaEventType type, float radius)
    {
        return Host.Prefab(() =>
        {
            GameObject go = Make.Obj(name);
            SeaEvent e = Make.Add<SeaEvent>(go);
            e.type = type;
            Make.Circle(go, radius, true);
            return go;
        });
    }

    // ---------------------------------------------------------------- the shared game scene

    /// <summary>
    /// The object with Game and GameState (Game first: GameState's Awake reads Game.instance), with the
    /// beach ambient; the camera with its map; the HUD; the pools; the players, boats and islands
    /// roots. Player, boat and island builders fill the roots.
    /// </summary>
    static World GameWorld(Vector3 start)
    {
        World w = new World();
        // Game and GameState sit on the main camera, which carries them along: fish, rain ripples
        // and jumping fish start 12 units in front of it (on the sea at z 2), the fish rate follows
        // its distance from home, and the end of the prologue shifts it with the players.
        GameObject root = MainCamera(start.x, start.y, 7f).gameObject;
        w.game = Make.Add<Game>(root);
        w.state = Make.Add<GameState>(root);
        Loop(root, AudioType.Ambient, "beachAmbient", 20f, volume: 0.5f);
        GameTitle(); // shown at a new story's start; it drops itself once home has been left
        w.game.weatherColor = Color.white;
        w.game.seaColor = new Color(0.2f, 0.5f, 0.7f);

        AudioResourcesObject();

        w.players = Make.Obj("Players", null, start.x, start.y, 0f).transform;
        w.boats = Make.Obj("Boats").transform;
        Make.Add<AllBoatsManager>(w.boats.gameObject);
        w.islands = Make.Obj("Islands").transform;
        Make.Add<IslandsControl>(w.islands.gameObject);
        w.state.players = w.players;
        w.state.allBoatsManager = w.boats;
        w.state.allIslandsManager = w.islands;

        w.canvas = Canvas();
        Make.Add<UICanvas>(w.canvas.gameObject);
        Hud(w);
        w.magicMenus = Make.Ui("MagicMenus", w.canvas, 0f, 0f, 800f, 600f).transform;
        GameCamera(w);
        Pools();
        Effects(start);
        w.game.thunder = ThunderBolt();
        return w;
    }

    /// <summary>The lightning bolt a storm shows now and then (hidden until then).</summary>
    static Thunder ThunderBolt()
    {
        GameObject go = Sprite("Thunder", "thunder0", null, 0f, 0f, -2f);
        go.transform.localScale = new Vector3(3f, 3f, 1f);
        TintScript tint = Make.Add<TintScript>(go);
        Make.Add<WelnoriaColorChanger>(go).period = 0.2f;
        Make.Add<WelnoriaAnimation>(go).sprites = Make.Arts("thunder", 3);
        Thunder thunder = Make.Add<Thunder>(go);
        thunder.period = 0.5f;
        thunder.tint = tint;
        go.SetActive(false);
        return thunder;
    }

    /// <summary>Waves and clouds that move with the player when the story teleports them home.</summary>
    static void Effects(Vector3 start)
    {
        GameObject effects = Make.Obj("EffectsParent");
        EffectsParent e = Make.Add<EffectsParent>(effects);
        e.waves = Make.Obj("Waves", effects.transform, start.x, start.y, 5f);
        e.clouds = Make.Obj("Clouds", effects.transform, start.x, start.y, -5f);
        e.waveStretched = Make.Obj("WaveStretched", effects.transform, start.x, start.y, 5f);
        e.waveStretched.SetActive(false);
    }

    static void Pools()
    {
        AudioPlayerPool();
        Pool(Make.Obj("FishPool"), ObjectPool.PoolType.Fish, FishPrefab, 40);
        ObjectPool soul = Pool(Make.Obj("SoulPointPool"), ObjectPool.PoolType.SoulPoint, SoulPointPrefab, 40);
        Make.Add<SoulPointsParent>(soul.gameObject);
        Pool(Make.Obj("FirePool"), ObjectPool.PoolType.Fire, FirePrefab, 20);
        Pool(Make.Obj("SmokePool"), ObjectPool.PoolType.Smoke, SmokePrefab, 20);
        Pool(Make.Obj("NPCTextPool"), ObjectPool.PoolType.NPCText, NPCTextPrefab, 5);
        Pool(Make.Obj("SellerTextPool"), ObjectPool.PoolType.SellerText, SellerTextPrefab, 5);
        Make.Add<BoatSplashPool>(Make.Obj("BoatSplashPool"));
    }

    /// <summary>
    /// The HUD on the canvas: the alert text and its warning page, the time-speed and game-saved
    /// labels (each a shadow text with the text as its child), the water, sleep and money readouts,
    /// the pause menu, the time-speed buttons, the heat-wave tint and the loading screen.
    /// </summary>
    static void Hud(World w)
    {
        Transform canvas = w.canvas;
        Game game = w.game;

        Image page = Make.Image("AlertPage", canvas, 0f, 0f, 800f, 600f);
        page.color = new Color(1f, 0f, 0f, 0.5f);
        game.alertCanvasGroup = page.gameObject.AddComponent<CanvasGroup>();
        game.alertCanvasGroup.alpha = 0f;
        game.alertText = Make.Text("AlertText", canvas, "", 0f, 200f);

        game.timeSpeedTextShadow = Make.Text("TimeSpeedTextShadow", canvas, "", 0f, 150f);
        game.timeSpeedTextShadow.color = new Color(0f, 0f, 0f, 0f);
        Make.Text("TimeSpeedText", game.timeSpeedTextShadow.transform, "").color = new Color(1f, 1f, 1f, 0f);
        game.saveLoadTextShadow = Make.Text("SaveLoadTextShadow", canvas, "", 0f, 120f);
        game.saveLoadTextShadow.color = new Color(0f, 0f, 0f, 0f);
        Make.Text("SaveLoadText", game.saveLoadTextShadow.transform, "").color = new Color(1f, 1f, 1f, 0f);

        Transform resources = Make.Ui("Resources", canvas, -300f, 250f, 200f, 100f).transform;
        Readout(resources, WelnoriaUI.Resource.water, "Water", 0f, null, true);
        Readout(resources, WelnoriaUI.Resource.sleep, "Sleep", -30f, null, true);
        Readout(resources, WelnoriaUI.Resource.money, "Gold", -60f, null, false);

        GameObject pause = Make.Ui("PauseMenu", canvas, 0f, 0f, 400f, 300f);
        Make.Text("PauseTitle", pause.transform, "Paused", 0f, 100f);
        game.timeSinceLastSaveText = Make.Text("TimeSinceLastSaveText", pause.transform, "", 0f, -100f);
        game.menu = pause;
        PauseMenus(pause);
        pause.SetActive(false);

        TimeSpeedButtonObject(canvas, "TimeSpeedDecrease", "-", false, -330f);
        TimeSpeedButtonObject(canvas, "TimeSpeedIncrease", "+", true, -290f);

        Image heat = Make.Image("HeatWaveImage", canvas, 0f, 0f, 800f, 600f);
        Make.Add<HeatWaveImage>(heat.gameObject);

        LoadingScreen(canvas, game);
    }

    /// <summary>An on-screen time-speed button; the time-speed keys press it too.</summary>
    static void TimeSpeedButtonObject(Transform canvas, string name, string label, bool increase, float x)
    {
        WelnoriaButton b = Make.Button(name, canvas, label, false, x, -250f);
        b.hideButton = true;
        Make.Add<TimeSpeedButton>(b.gameObject).isIncrease = increase;
    }

    /// <summary>One resource readout: with bars, the bar back and front; then the text and its shadow.</summary>
    static void Readout(Transform parent, WelnoriaUI.Resource resource, string label, float y, WelnoriaUIManager player, bool bars)
    {
        string n = resource.ToString();
        n = char.ToUpperInvariant(n[0]) + n.Substring(1);
        Transform group = Make.Ui(n, parent, 0f, y, 200f, 30f).transform;
        if (bars)
        {
            ReadoutPart(group, n + "Back", WelnoriaUI.Type.barBack, resource, player, "");
            ReadoutPart(group, n + "Front", WelnoriaUI.Type.barFront, resource, player, "");
        }
        ReadoutPart(group, n + "Text", WelnoriaUI.Type.text, resource, player, label);
        ReadoutPart(group, n + "TextShadow", WelnoriaUI.Type.textShadow, resource, player, label);
    }

    static void ReadoutPart(Transform parent, string name, WelnoriaUI.Type type, WelnoriaUI.Resource resource, WelnoriaUIManager player, string label)
    {
        GameObject go = Make.Ui(name, parent, 0f, 0f, 150f, 20f);
        float shade = type == WelnoriaUI.Type.textShadow ? 0f : 1f;
        Color color = new Color(shade, shade, shade, 0f);
        if (type == WelnoriaUI.Type.text || type == WelnoriaUI.Type.textShadow)
        {
            Text text = go.AddComponent<Text>();
            text.text = label;
            text.color = color;
        }
        else go.AddComponent<Image>().color = color;
        WelnoriaUI ui = Make.Add<WelnoriaUI>(go);
        ui.type = type;
        ui.resource = resource;
        ui.player = player;
        ui.selfColor = color;
    }

    /// <summary>
    /// The main camera with CameraFixer and CameraScript; its map (a child: the map scales against its
    /// parent), the binocular view, the white flash and the loading screen the dead screen fades.
    /// </summary>
    static void GameCamera(World w)
    {
        Camera camera = w.game.GetComponent<Camera>();
        Make.Add<CameraFixer>(camera.gameObject);
        CameraScript cs = Make.Add<CameraScript>(camera.gameObject);
        cs.cameraSpeed = 2f;
        cs.zoom = 7f;
        cs.minZoom = 3f;
        cs.maxZoom = 12f;

        GameObject binoculars = Make.Ui("BinocularView", w.canvas, 0f, 0f, 800f, 600f);
        binoculars.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.8f);
        binoculars.SetActive(false);
        cs.binocularView = binoculars;

        Image flash = Make.Image("WhiteFlash", w.canvas, 0f, 0f, 800f, 600f);
        flash.gameObject.SetActive(false);
        cs.whiteFlash = flash;

        cs.loadingBlackScreen = w.game.loadingBlackScreen.GetComponent<Image>();
        cs.loadingBlackScreenLoadingText = w.game.loadingText;
        cs.loadingBlackScreenTipText = w.game.loadingTipText;

        cs.map = MapObject(camera.transform, w.canvas);
    }

    static GameObject MapObject(Transform camera, Transform canvas)
    {
        GameObject go = Sprite("Map", "mapBackground", camera, 0f, 0f, 5f);
        Map map = Make.Add<Map>(go);
        map.mapSprite = Sprite("MapSprite", "mapSprite", go.transform, 0f, 0f, 0.1f).transform;
        map.centerOfTheWorld = Make.Obj("CenterOfTheWorld").transform;
        map.you = Sprite("You", "mapYou", go.transform, 0f, 0f, -0.1f).transform;
        map.mapIslandPrefab = MapIslandPrefab;
        GameObject texts = Make.Ui("MapCanvas", canvas, 0f, 0f, 800f, 600f);
        map.canvasParent = texts.transform;
        Make.Text("MapTitle", texts.transform, "Map", 0f, 250f);
        map.textTutorial = Make.Text("MapTutorial", texts.transform, "", 0f, -250f);
        texts.SetActive(false);
        return go;
    }

    // ---------------------------------------------------------------- players

    /// <summary>
    /// Player i: named Player{i} (PlayerScript registers by name) and tagged Player, under the players
    /// root, with its body, collider, person, resources, survival bars and magic menu.
    /// </summary>
    static PlayerScript Player(World w, int i, Vector3 position)
    {
        GameObject go = Make.Obj("Player" + i, w.players);
        go.transform.position = new Vector3(position.x, position.y, -1f);
        go.tag = "Player";
        Make.Body(go);
        Make.Circle(go, 0.35f, false);
        Person person = PersonParts(go);
        person.gender = i % 2 == 0 ? Gender.male : Gender.female;
        person.mainColor = (Clr)(i * 3);
        person.eyeColor = Clr.nightBlueDark;
        Make.Add<ResourceManager>(go);
        PlayerScript player = Make.Add<PlayerScript>(go);
        player.SPEED = 4f;
        WelnoriaUIManager ui = Make.Add<WelnoriaUIManager>(go);

        Transform bars = Make.Ui("Player" + i + "Bars", w.canvas, 250f, 250f - 130f * i, 200f, 120f).transform;
        Readout(bars, WelnoriaUI.Resource.hunger, "Hunger", 0f, ui, true);
        Readout(bars, WelnoriaUI.Resource.thirst, "Thirst", -30f, ui, true);
        Readout(bars, WelnoriaUI.Resource.energy, "Energy", -60f, ui, true);
        Readout(bars, WelnoriaUI.Resource.breath, "Breath", -90f, ui, true);

        player.magicMenu = MagicMenuObject(w.magicMenus, "Player" + i + "MagicMenu", player);
        return player;
    }

    /// <summary>The player's spell menu (hidden); it builds its buttons from the known spells when shown.</summary>
    static GameObject MagicMenuObject(Transform menus, string name, PlayerScript player)
    {
        GameObject go = Make.Ui(name, menus, 0f, 100f, 200f, 300f);
        Make.Add<MenuHandler>(go);
        MagicMenu menu = Make.Add<MagicMenu>(go);
        menu.player = player;
        menu.buttonPrefab = MagicButtonPrefab;
        menu.cancelButtonPrefab = MagicCancelButtonPrefab;
        go.SetActive(false);
        return go;
    }

    // ---------------------------------------------------------------- the boat

    /// <summary>
    /// The players' boat (id 0), lying at the south shore of the island at the origin, bow to the
    /// south; GameState takes it as the boat of every mode. Its bucket and map show once found.
    /// </summary>
    static void HomeBoat(World w)
    {
        BoatScript boat = Boat(w.boats, "Boat", 0, new Vector3(0f, -12.5f, 0f), true);
        w.state.boatHome = boat;
        w.state.boatDemo = boat;
        w.state.boatFullBoat = boat;
    }

    /// <summary>
    /// A boat under the boats root, bow to the south: body, hull collision box, the trigger that
    /// tells who is aboard, a food spot, two oars, a ladder, a bed, the engine, helm, rod and
    /// binoculars and (bucketAndMap) a bucket and a map. It lies stopped until rowed out of the
    /// island that holds it.
    /// </summary>
    static BoatScript Boat(Transform boats, string name, int id, Vector3 position, bool bucketAndMap)
    {
        GameObject go = Make.Obj(name, boats, position.x, position.y, 0f);
        go.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        Make.Sprite(go, "boat");
        Make.Body(go);
        BoatScript boat = Make.Add<BoatScript>(go);
        boat.id = id;
        boat.maxSpeed = 4f;
        boat.drag = 0.5f;
        boat.rotateDrag = 10f; // below one oar's turn (20/s), or a single oar could not turn the boat
        boat.maxRotate = 30f;

        GameObject trigger = Make.Obj("BoatTrigger", go.transform);
        trigger.tag = "BoatTrigger";
        Make.Box(trigger, 6f, 3f, true);
        Make.Add<BoatTrigger>(trigger);

        GameObject hull = Make.Obj("CollisionBox", go.transform);
        Make.Box(hull, 6.4f, 3.4f, false);
        boat.collisionBox = hull;
        boat.foodSpot = Make.Obj("FoodSpot", go.transform, 1.2f, 0.8f, -0.1f).transform;

        boat.oars = new[] { Oar(go.transform, "OarLeft", 0.3f, 1.0f, true), Oar(go.transform, "OarRight", 0.3f, -1.0f, false) };

        GameObject ladder = Usable("Ladder", "ladder", go.transform, -1.8f, -1.35f, 0.5f);
        ladder.transform.localEulerAngles = new Vector3(0f, 0f, 180f); // climbing up leads along its -y: into the boat
        Make.Add<LadderScript>(ladder);
        boat.ladders = new[] { ladder };

        GameObject bed = Usable("Bed", "bed", go.transform, 2.2f, 0f, 0.6f);
        Make.Add<SleepScript>(bed);
        boat.sleeps = new[] { bed };
        EngineAndHelm(boat);
        BoatGear(go.transform, boat);

        if (bucketAndMap)
        {
            GameObject bucket = Usable("Bucket", "bucket", go.transform, -1.2f, 0.9f, 0.5f);
            BucketScript b = Make.Add<BucketScript>(bucket);
            b.bucketWater = Make.Add<TintScript>(Sprite("BucketWater", "bucketWater", bucket.transform, 0f, 0f, -0.01f));
            boat.buckets = new[] { bucket };

            GameObject map = Usable("MapItem", "mapItem", go.transform, -1.2f, -0.9f, 0.5f);
            Make.Add<MapItem>(map);
            boat.maps = new[] { map };
        }
        return boat;
    }

    static GameObject Oar(Transform boat, string name, float x, float y, bool isUp)
    {
        GameObject go = Make.Obj(name, boat, x, y, -0.1f);
        Make.Circle(go, 1.2f, true);
        Make.Add<Interact>(go);
        OarScript oar = Make.Add<OarScript>(go);
        oar.isUp = isUp;
        oar.sprites = Make.Arts("oar", 3);
        Sprite("oar", "oar1", go.transform, 0f, isUp ? 0.6f : -0.6f, 0f); // the blade
        return go;
    }

    // ---------------------------------------------------------------- islands

    /// <summary>
    /// An island: the IslandContainer root (type, id) and its IslandScript child with the trigger
    /// that tells who stands on it and slows boats down.
    /// </summary>
    static IslandContainer Island(Transform islands, string name, global::Island type, int id, Vector3 position, float radius)
    {
        GameObject go = Make.Obj(name, islands, position.x, position.y, 1f);
        IslandContainer container = Make.Add<IslandContainer>(go);
        container.islandType = type;
        container.id = id;
        GameObject land = Sprite(name + "Land", "island", go.transform);
        land.transform.localScale = Vector3.one * radius;
        Make.Circle(land, 1f, true);
        Make.Add<IslandScript>(land);
        return container;
    }
}
