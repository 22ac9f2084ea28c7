// The start: the scenes the game's code loads by build index (0 logo, 1 menu, 2 story, 3 random map,
// 4 the demo's end card, 5 the older build's text menu), built in code with the real components and their inspector fields, and the
// prefabs that Game.Awake loads from Resources. Each builder makes the smallest set of objects that lets that scene's scripts
// run. Objects carry the names the code finds them by (Player0..3, audioResources) and plain names
// elsewhere, so tests can find them with GameObject.Find.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Registers the scene builders and the Resources prefabs with the engine stand-in.</summary>
    public static void Register()
    {
        Host.RegisterScene(0, Logo);
        Host.RegisterScene(1, Menu);
        Host.RegisterScene(2, Story);
        Host.RegisterScene(3, RandomMapScene);
        Host.RegisterScene(4, DemoEndScene);
        Host.RegisterScene(5, TextMenuScene);
        RegisterResources();
    }

    // ---------------------------------------------------------------- scene 0: the studio logo

    static void Logo()
    {
        MainCamera(0f, 0f, 5f);

        GameObject logo = Sprite("EvrazoLogo", "evrazoLogo");
        EvrazoLogo script = Make.Add<EvrazoLogo>(logo);

        GameObject fadeIn = Make.Obj("LogoFadeIn", logo.transform, 0f, 0f, -0.1f);
        script.fadeInRenderer = Make.Sprite(fadeIn, "evrazoLogoFadeIn");
        GameObject effect = Make.Obj("LogoEffect", logo.transform, 0f, 0f, -0.2f);
        script.effectRenderer = Make.Sprite(effect, "evrazoLogoEffect");
        script.logoBlur = Sprite("LogoBlur", "evrazoLogoBlur", logo.transform, 0f, 0f, 0.1f).transform;

        PlatformServices();
    }

    // The platform services start with the first scene (0, or 5 in the older build) and keep their
    // first instance across loads.
    static void PlatformServices()
    {
        Make.Add<SteamManager>(Make.Obj("SteamManager"));
        Make.Add<SteamScript>(Make.Obj("SteamScript"));
        Make.Add<PlayfabManager>(Make.Obj("PlayfabManager"));
    }

    // ---------------------------------------------------------------- scene 1: the main menu

    static void Menu()
    {
        MainCamera(0f, 0f, 5f);
        AudioResourcesObject();
        AudioPlayerPool();

        // The spinning, drifting backdrop is the Game object itself on the menu scene.
        Game game = Make.Add<Game>(Sprite("Game", "menuBackdrop"));
        game.atMenuScene = true;

        Effects(Vector3.zero);
        Transform canvas = Canvas();
        LoadingScreen(canvas, game);

        MenuSceneHandler sceneHandler = Make.Add<MenuSceneHandler>(Make.Obj("MenuSceneHandler"));

        // Main menu: "Story Mode" first (the pointer starts on it), then "Start" (random mode),
        // "Saved Games", "Settings" and "Demo Day" (a second way into a story game).
        GameObject mainMenu = Make.Ui("MainMenu", canvas, 0f, -60f, 400f, 300f);
        MenuHandler mainHandler = Make.Add<MenuHandler>(mainMenu);
        mainMenu.AddComponent<CanvasGroup>(); // hidden while a sub-menu is open
        Make.Add<StartGameButton>(MenuButtonAt(mainHandler, "StoryModeButton", "", 40f).gameObject);
        Make.Add<StartFullBoatButton>(MenuButtonAt(mainHandler, "StartButton", "", -20f).gameObject);
        SlotBrowser(canvas, game, mainHandler);
        SettingsMenu(canvas, mainHandler);
        Make.Add<StartDemoButton>(MenuButtonAt(mainHandler, "DemoDayButton", "", -200f).gameObject);
        MenuMusic();
        GameTitle();
        MenuDecoration(canvas);
        sceneHandler.mainMenu = mainMenu;

        // Customization screen: hidden until a start button opens it.
        GameObject customization = Make.Obj("Customization");
        PlayerCustomizationScene customizationScene = Make.Add<PlayerCustomizationScene>(customization);
        Transform customizationCanvas = Make.Ui("CustomizationCanvas", customization.transform, 0f, 0f, 800f, 600f).transform;

        Person story = MenuPerson("PlayerStory", customization.transform, 0f, 1f, Gender.male, Clr.blue);
        customizationScene.playerStory = story;
        customizationScene.menuStory = CustomizationMenu("MenuStory", customizationCanvas, story, 0f, true);

        customizationScene.people = new Person[4];
        customizationScene.menus = new PlayerCustomizationMenu[4];
        customizationScene.menuHandlers = new MenuHandler[4];
        for (int i = 0; i < 4; i++)
        {
            Person p = MenuPerson("Person" + i, customization.transform, 0f, 1f, i % 2 == 0 ? Gender.male : Gender.female, (Clr)(i * 3));
            PlayerCustomizationMenu m = CustomizationMenu("Menu" + i, customizationCanvas, p, -300f + 200f * i, false);
            customizationScene.people[i] = p;
            customizationScene.menus[i] = m;
            customizationScene.menuHandlers[i] = m.GetComponent<MenuHandler>();
        }
        sceneHandler.customizationMenu = customization;
        sceneHandler.playerCustomizationScene = customizationScene;
        customization.SetActive(false);
    }

    /// <summary>
    /// The title drawn from line segments (TintScripts under TitleAnim; placeholder strokes, each letter a
    /// short row of points, one letter a unit), with the black bars it collapses, erased by a key; and the
    /// sprite Title that fades while a key is held.
    /// </summary>
    static void GameTitle()
    {
        TitleAnim title = Make.Add<TitleAnim>(Make.Obj("TitleAnim"));
        title.eraseWhenAnyKeyPressed = true;
        title.scaleY = 0.1f;
        title.colorFilter = title.alpha = 1f;
        title.extraScaleX = 0.1f;
        TintScript[] Letter(int letter)
        {
            TintScript[] lines = new TintScript[3];
            for (int i = 0; i < 3; i++)
                lines[i] = Make.Add<TintScript>(Sprite("Title" + letter + "_" + i, "titleLine", title.transform, -6.4f + letter + 0.4f * i, 3f));
            return lines;
        }
        title.linesS0 = Letter(0);
        title.linesO = Letter(1);
        title.linesU = Letter(2);
        title.linesL = Letter(3);
        title.linesS1 = Letter(4);
        title.linesE = Letter(5);
        title.linesA = Letter(6);
        title.linesR = Letter(7);
        title.linesC = Letter(8);
        title.linesH = Letter(9);
        title.linesI = Letter(10);
        title.linesN = Letter(11);
        title.linesG = Letter(12);
        title.blacks = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject bar = Sprite("TitleBlack" + i, "titleBlack", title.transform, 0f, i == 0 ? 5f : -5f);
            bar.GetComponent<SpriteRenderer>().color = Color.black;
            bar.transform.localScale = new Vector3(20f, 2f, 1f);
            title.blacks[i] = bar.transform;
        }
        GameObject sprite = Sprite("Title", "title", null, 0f, 1.5f);
        Make.Add<TintScript>(sprite);
        Make.Add<Title>(sprite);
    }

    /// <summary>Two bands behind the title whose height breathes (MenuMask), each with stars spinning in it (MenuStar).</summary>
    static void MenuDecoration(Transform canvas)
    {
        for (int i = 0; i < 2; i++)
        {
            MenuMask mask = Make.Add<MenuMask>(Make.Image("MenuMask" + i, canvas, 0f, 200f - 60f * i, 240f, 40f).gameObject);
            mask.period = 3f;
            mask.timeOffset = 1.5f * i;
            for (int j = 0; j < 3; j++)
                Make.Add<MenuStar>(Make.Image("MenuStar" + i + j, mask.transform, 0f, 0f, 10f, 10f).gameObject).clrs = new[] { Clr.blue, Clr.yellow, Clr.red, Clr.green };
        }
    }

    /// <summary>A figure on the customization screen: a Person with its body parts, turning slowly.</summary>
    static Person MenuPerson(string name, Transform parent, float x, float y, Gender gender, Clr color)
    {
        GameObject go = Make.Obj(name, parent, x, y, -1f);
        go.transform.localScale = Vector3.one * 2f;
        Person person = PersonParts(go);
        person.gender = gender;
        person.mainColor = color;
        person.eyeColor = Clr.nightBlueDark;
        person.armColor = person.legColor = person.arm2Color = person.leg2Color = color;
        return person;
    }

    /// <summary>
    /// One customization menu: steppers for the look, then Randomize, Default, Done and Back, driven by
    /// the menu's MenuHandler. The pointer starts on Done.
    /// </summary>
    static PlayerCustomizationMenu CustomizationMenu(string name, Transform canvas, Person person, float x, bool withAttractedTo)
    {
        GameObject go = Make.Ui(name, canvas, x, 0f, 200f, 500f);
        MenuHandler handler = Make.Add<MenuHandler>(go);
        PlayerCustomizationMenu menu = Make.Add<PlayerCustomizationMenu>(go);
        menu.person = person;
        float y = 200f;
        int genders = System.Enum.GetValues(typeof(Gender)).Length, colors = System.Enum.GetValues(typeof(Clr)).Length;
        menu.gender = Stepper("Gender", handler, genders, ref y);
        menu.bodyType = Stepper("BodyType", handler, System.Enum.GetValues(typeof(BodyType)).Length, ref y);
        menu.armType = Stepper("ArmType", handler, System.Enum.GetValues(typeof(ArmType)).Length, ref y);
        menu.mainColor = Stepper("MainColor", handler, colors, ref y);
        menu.eyeColor = Stepper("EyeColor", handler, colors, ref y);
        menu.armColor = Stepper("ArmColor", handler, colors, ref y);
        menu.arm2Color = Stepper("Arm2Color", handler, colors, ref y);
        if (withAttractedTo)
            menu.attractedTo = Stepper("AttractedTo", handler, genders, ref y);
        menu.randomize = MenuButton("Randomize", handler, "Randomize", ref y);
        menu.defaultButton = MenuButton("Default", handler, "Default", ref y);
        menu.done = MenuButton("Done", handler, "Done", ref y);
        handler.pointer = handler.buttons.Count - 1;
        menu.back = MenuButton("Back", handler, "Back", ref y);
        return menu;
    }

    // ---------------------------------------------------------------- menu pieces

    /// <summary>A stepper (label, minus and plus) directly under the menu; its two arrows join the menu's buttons.</summary>
    static WelnoriaPosNegButton Stepper(string name, MenuHandler handler, int count, ref float y)
    {
        GameObject go = Make.Ui(name, handler.transform, 0f, y, 200f, 30f);
        WelnoriaPosNegButton stepper = Make.Add<WelnoriaPosNegButton>(go);
        stepper.text = Make.Text(name + "Label", go.transform, "");
        stepper.minValue = 0;
        stepper.maxValue = count - 1;
        stepper.currentValue = 0;
        stepper.loop = true;
        stepper.negativeButton = Make.Button(name + "Minus", go.transform, "<", true, -80f, 0f);
        stepper.positiveButton = Make.Button(name + "Plus", go.transform, ">", true, 80f, 0f);
        handler.buttons.Add(stepper.negativeButton);
        handler.buttons.Add(stepper.positiveButton);
        y -= 35f;
        return stepper;
    }

    /// <summary>The button "{name}Button" at y, stacked: y moves down for the next one.</summary>
    static WelnoriaButton MenuButton(string name, MenuHandler handler, string label, ref float y)
    {
        WelnoriaButton b = MenuButtonAt(handler, name + "Button", label, y);
        y -= 45f;
        return b;
    }

    /// <summary>A menu button at y directly under the menu, added to its buttons.</summary>
    static WelnoriaButton MenuButtonAt(MenuHandler menu, string name, string label, float y)
    {
        WelnoriaButton b = Make.Button(name, menu.transform, label, true, 0f, y);
        menu.buttons.Add(b);
        return b;
    }

    /// <summary>Gives a button its own title in each language (it shows the one of the game's language).</summary>
    static WelnoriaButton Titled(WelnoriaButton b, string titleEN, string titleTR)
    {
        b.useTheseStrings = true;
        b.titleEN = titleEN;
        b.titleTR = titleTR;
        return b;
    }

    /// <summary>
    /// A sub-menu: active but hidden by its CanvasGroup and taking no input until another menu
    /// opens it (see MenuHandler).
    /// </summary>
    static MenuHandler SubMenu(string name, Transform parent, float y, float height)
    {
        GameObject go = Make.Ui(name, parent, 0f, y, 400f, height);
        go.AddComponent<CanvasGroup>().alpha = 0f;
        MenuHandler handler = Make.Add<MenuHandler>(go);
        handler.scriptsEnabled(false);
        return handler;
    }

    /// <summary>Pressing button (one of menu's buttons) opens subMenu.</summary>
    static void Opens(MenuHandler menu, WelnoriaButton button, GameObject subMenu)
    {
        System.Array.Resize(ref menu.buttonMenus, menu.buttons.Count);
        menu.buttonMenus[menu.buttons.IndexOf(button)] = subMenu;
    }

    // ---------------------------------------------------------------- pieces several scenes share

    /// <summary>The main camera (orthographic, tagged MainCamera).</summary>
    static Camera MainCamera(float x, float y, float size)
    {
        GameObject go = Make.Obj("Main Camera", null, x, y, -10f);
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = size;
        return camera;
    }

    /// <summary>The UI root: a RectTransform the size of the reference resolution, with its scaler.</summary>
    static Transform Canvas()
    {
        GameObject go = Make.Ui("Canvas", null, 0f, 0f, 800f, 600f);
        CanvasScaler scaler = go.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(800f, 600f);
        return go.transform;
    }

    /// <summary>The black loading screen with its two texts, hidden; Game shows it when a level loads.</summary>
    static void LoadingScreen(Transform canvas, Game game)
    {
        Image black = Make.Image("LoadingScreen", canvas, 0f, 0f, 800f, 600f);
        black.color = Color.black;
        Text loading = Make.Text("LoadingText", black.transform, "", 0f, 0f);
        Text tip = Make.Text("LoadingTipText", black.transform, "", 0f, -60f);
        game.loadingBlackScreen = black.gameObject;
        game.loadingText = loading;
        game.loadingTipText = tip;
        black.gameObject.SetActive(false);
    }

    /// <summary>The "audioResources" object (AudioResources finds it by that name) with blank clips.</summary>
    static void AudioResourcesObject()
    {
        AudioResources a = Make.Add<AudioResources>(Make.Obj("audioResources"));
        a.splash = Make.Clips("splash", 3);
        a.drinkBottles = Make.Clips("drinkBottle", 2);
        a.boatHit = Make.Clips("boatHit", 2);
        a.eatFood = Make.Clips("eatFood", 2);
        a.pickUpGold = Make.Clip("pickUpGold");
        a.spendGold = Make.Clip("spendGold");
        a.pickUpFood = Make.Clip("pickUpFood");
        a.pickUpBoatObject = Make.Clip("pickUpBoatObject");
        a.waterGulp = Make.Clip("waterGulp");
        a.collectWater = Make.Clips("collectWater", 2);
        a.dragonLandOnBoat = Make.Clip("dragonLandOnBoat", 2f);
        a.npcHuman = Make.Clip("npcHuman", 0.2f);
        a.npcDragon = Make.Clip("npcDragon", 0.2f);
        a.thunder = Make.Clips("thunder", 2, 2f);
        a.buttonPress = Make.Clips("buttonPress", 2, 0.2f);
        a.buttonPressLight = Make.Clips("buttonPressLight", 2, 0.2f);
        a.buttonPressDark = Make.Clips("buttonPressDark", 2, 0.2f);
        a.whip = Make.Clips("whip", 2);
        a.rowIn = Make.Clips("rowIn", 2);
        a.rowOut = Make.Clips("rowOut", 2);
        a.wingFlap = Make.Clip("wingFlap");
        a.bigBirdScream = Make.Clip("bigBirdScream", 1f);
        a.crow = Make.Clips("crow", 2);
    }

    /// <summary>The pool of one-off sound players that WelnoriaAudioSource.PlayInstance draws from.</summary>
    static void AudioPlayerPool()
    {
        Pool(Make.Obj("AudioPlayerPool"), ObjectPool.PoolType.AudioPlayer, AudioPlayerPrefab, 30);
    }

    /// <summary>An ObjectPool on go that makes count copies of prefab.</summary>
    static ObjectPool Pool(GameObject go, ObjectPool.PoolType type, GameObject prefab, int count)
    {
        ObjectPool pool = Make.Add<ObjectPool>(go);
        pool.poolType = type;
        pool.objectPrefab = prefab;
        pool.NoOfObjects = count;
        return pool;
    }

    /// <summary>
    /// The parts a Person sets up (body, arms, legs, eyes and the lying pose), each a sprite with a
    /// TintScript, the sprite sets by body and arm type, and the Animator its Update drives.
    /// </summary>
    static Person PersonParts(GameObject go)
    {
        go.AddComponent<Animator>();
        Person person = Make.Add<Person>(go);
        person.body = PersonPart("body", go.transform, 0f, 0f, -0.02f);
        person.armLeft = PersonPart("armLeft", go.transform, 0f, 0.3f, -0.01f);
        person.armRight = PersonPart("armRight", go.transform, 0f, -0.3f, -0.01f);
        person.legLeft = PersonPart("legLeft", go.transform, -0.1f, 0.12f, 0f);
        person.legRight = PersonPart("legRight", go.transform, -0.1f, -0.12f, 0f);
        person.eyes = PersonPart("eyes", go.transform, 0.1f, 0f, -0.03f);
        person.bodyLying = PersonPart("bodyLying", go.transform, 0f, 0f, -0.02f);
        person.eyesLying = PersonPart("eyesLying", go.transform, 0.1f, 0f, -0.03f);
        int bodies = System.Enum.GetValues(typeof(BodyType)).Length, arms = System.Enum.GetValues(typeof(ArmType)).Length;
        person.personBodyMale = Make.Arts("personBodyMale", bodies);
        person.personBodyFemale = Make.Arts("personBodyFemale", bodies);
        person.personArmMale = Make.Arts("personArmMale", arms);
        person.personArmFemale = Make.Arts("personArmFemale", arms);
        return person;
    }

    static GameObject PersonPart(string name, Transform parent, float x, float y, float z)
    {
        GameObject part = Sprite(name, "person_" + name, parent, x, y, z);
        Make.Add<TintScript>(part);
        return part;
    }

    /// <summary>A GameObject showing the placeholder sprite art, at a local position under parent.</summary>
    static GameObject Sprite(string name, string art, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = Make.Obj(name, parent, x, y, z);
        Make.Sprite(go, art);
        return go;
    }

    /// <summary>
    /// A thing a player uses with interact, just in front of its parent: its sprite, a trigger of that
    /// radius and an Interact.
    /// </summary>
    static GameObject Usable(string name, string art, Transform parent, float x, float y, float radius)
    {
        GameObject go = Sprite(name, art, parent, x, y, -0.1f);
        Make.Circle(go, radius, true);
        Make.Add<Interact>(go);
        return go;
    }

    /// <summary>
    /// A looping track on go, one clip of that length; it plays from the start unless playOnAwake is
    /// false (then its script plays it).
    /// </summary>
    static WelnoriaAudioSource Loop(GameObject go, AudioType type, string clip, float seconds, bool playOnAwake = true, float volume = 1f)
    {
        WelnoriaAudioSource a = Make.Add<WelnoriaAudioSource>(go);
        a.type = type;
        a.clips = new[] { Make.Clip(clip, seconds) };
        a.loop = true;
        a.playOnAwake = playOnAwake;
        a.volume = volume;
        return a;
    }

    /// <summary>Sounds of that type on go that its script plays (not on awake).</summary>
    static WelnoriaAudioSource Sounds(GameObject go, AudioType type, AudioClip[] clips)
    {
        WelnoriaAudioSource a = Make.Add<WelnoriaAudioSource>(go);
        a.type = type;
        a.clips = clips;
        a.playOnAwake = false;
        return a;
    }
}
