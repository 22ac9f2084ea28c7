// The start: the scenes the game's code loads by build index (0 logo, 1 menu, 2 story, 3 random map),
// built in code with the real components and their inspector fields, and the prefabs that Game.Awake
// loads from Resources. Each builder makes the smallest set of objects that lets that scene's scripts
// run. Objects carry the names the code finds them by (Player0..3, audioResources) and plain names
// elsewhere, so tests can find them with GameObject.Find.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Registers the four scene builders and the Resources prefabs with the engine stand-in.</summary>
    public static void Register()
    {
        Host.RegisterScene(0, Logo);
        Host.RegisterScene(1, Menu);
        Host.RegisterScene(2, Story);
        Host.RegisterScene(3, RandomMapScene);
        Host.RegisterScene(4, DemoEndScene);
        RegisterResources();
    }

    // ---------------------------------------------------------------- scene 0: the studio logo

    static void Logo()
    {
        MainCamera(0f, 0f, 5f);

        GameObject logo = Make.Obj("EvrazoLogo");
        Make.Sprite(logo, "evrazoLogo");
        EvrazoLogo script = Make.Add<EvrazoLogo>(logo);

        GameObject fadeIn = Make.Obj("LogoFadeIn", logo.transform, 0f, 0f, -0.1f);
        script.fadeInRenderer = Make.Sprite(fadeIn, "evrazoLogoFadeIn");
        GameObject effect = Make.Obj("LogoEffect", logo.transform, 0f, 0f, -0.2f);
        script.effectRenderer = Make.Sprite(effect, "evrazoLogoEffect");
        GameObject blur = Make.Obj("LogoBlur", logo.transform, 0f, 0f, 0.1f);
        Make.Sprite(blur, "evrazoLogoBlur");
        script.logoBlur = blur.transform;

        script.cameraFadeIn = Make.Obj("CameraFadeIn", null, 0f, 0f, -10f).AddComponent<Camera>();
        script.cameraEffect = Make.Obj("CameraEffect", null, 0f, 0f, -10f).AddComponent<Camera>();

        // The platform services start with the first scene and keep themselves across loads.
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
        GameObject gameObject = Make.Obj("Game");
        Make.Sprite(gameObject, "menuBackdrop");
        Game game = Make.Add<Game>(gameObject);
        game.atMenuScene = true;

        Effects(Vector3.zero);
        Transform canvas = Canvas();
        LoadingScreen(canvas, game);

        GameObject sceneHandlerObject = Make.Obj("MenuSceneHandler");
        MenuSceneHandler sceneHandler = Make.Add<MenuSceneHandler>(sceneHandlerObject);

        // Main menu: "Story Mode" first (the pointer starts on it), then "Start" (random mode).
        GameObject mainMenu = Make.Ui("MainMenu", canvas, 0f, -60f, 400f, 300f);
        MenuHandler mainHandler = Make.Add<MenuHandler>(mainMenu);
        WelnoriaButton storyButton = Make.Button("StoryModeButton", mainMenu.transform, "", true, 0f, 40f);
        Make.Add<StartGameButton>(storyButton.gameObject);
        WelnoriaButton randomButton = Make.Button("StartButton", mainMenu.transform, "", true, 0f, -20f);
        Make.Add<StartFullBoatButton>(randomButton.gameObject);
        mainHandler.buttons.Add(storyButton);
        mainHandler.buttons.Add(randomButton);
        SlotBrowser(canvas, game, mainHandler);
        SettingsMenu(canvas, mainHandler);
        MenuMusic();
        sceneHandler.mainMenu = mainMenu;

        // Customization screen: hidden until a start button opens it.
        GameObject customization = Make.Obj("Customization");
        PlayerCustomizationScene customizationScene = Make.Add<PlayerCustomizationScene>(customization);
        Transform customizationCanvas = Make.Ui("CustomizationCanvas", canvas, 0f, 0f, 800f, 600f).transform;
        customizationCanvas.SetParent(customization.transform, false);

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
        menu.gender = Stepper("Gender", go.transform, handler, System.Enum.GetValues(typeof(Gender)).Length, ref y);
        menu.bodyType = Stepper("BodyType", go.transform, handler, System.Enum.GetValues(typeof(BodyType)).Length, ref y);
        menu.armType = Stepper("ArmType", go.transform, handler, System.Enum.GetValues(typeof(ArmType)).Length, ref y);
        menu.mainColor = Stepper("MainColor", go.transform, handler, System.Enum.GetValues(typeof(Clr)).Length, ref y);
        menu.eyeColor = Stepper("EyeColor", go.transform, handler, System.Enum.GetValues(typeof(Clr)).Length, ref y);
        menu.armColor = Stepper("ArmColor", go.transform, handler, System.Enum.GetValues(typeof(Clr)).Length, ref y);
        menu.arm2Color = Stepper("Arm2Color", go.transform, handler, System.Enum.GetValues(typeof(Clr)).Length, ref y);
        if (withAttractedTo)
            menu.attractedTo = Stepper("AttractedTo", go.transform, handler, System.Enum.GetValues(typeof(Gender)).Length, ref y);
        menu.randomize = MenuButton("Randomize", go.transform, handler, "Randomize", ref y);
        menu.defaultButton = MenuButton("Default", go.transform, handler, "Default", ref y);
        menu.done = MenuButton("Done", go.transform, handler, "Done", ref y);
        handler.pointer = handler.buttons.Count - 1;
        menu.back = MenuButton("Back", go.transform, handler, "Back", ref y);
        return menu;
    }

    static WelnoriaPosNegButton Stepper(string name, Transform parent, MenuHandler handler, int count, ref float y)
    {
        GameObject go = Make.Ui(name, parent, 0f, y, 200f, 30f);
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

    static WelnoriaButton MenuButton(string name, Transform parent, MenuHandler handler, string label, ref float y)
    {
        WelnoriaButton b = Make.Button(name + "Button", parent, label, true, 0f, y);
        handler.buttons.Add(b);
        y -= 45f;
        return b;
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
    static Image LoadingScreen(Transform canvas, Game game)
    {
        Image black = Make.Image("LoadingScreen", canvas, 0f, 0f, 800f, 600f);
        black.color = Color.black;
        Text loading = Make.Text("LoadingText", black.transform, "", 0f, 0f);
        Text tip = Make.Text("LoadingTipText", black.transform, "", 0f, -60f);
        game.loadingBlackScreen = black.gameObject;
        game.loadingText = loading;
        game.loadingTipText = tip;
        black.gameObject.SetActive(false);
        return black;
    }

    /// <summary>The "audioResources" object (AudioResources finds it by that name) with blank clips.</summary>
    static AudioResources AudioResourcesObject()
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
        a.carHorn = Make.Clips("carHorn", 2);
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
        return a;
    }

    /// <summary>The pool of one-off sound players that WelnoriaAudioSource.PlayInstance draws from.</summary>
    static ObjectPool AudioPlayerPool()
    {
        return Pool("AudioPlayerPool", ObjectPool.PoolType.AudioPlayer, AudioPlayerPrefab, 30);
    }

    static ObjectPool Pool(string name, ObjectPool.PoolType type, GameObject prefab, int count, Transform parent = null)
    {
        ObjectPool pool = Make.Add<ObjectPool>(Make.Obj(name, parent));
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
        person.voiceWelnoria = Make.Clip("voiceWelnoria", 0.3f);
        return person;
    }

    static GameObject PersonPart(string name, Transform parent, float x, float y, float z)
    {
        GameObject part = Make.Obj(name, parent, x, y, z);
        Make.Sprite(part, "person_" + name);
        Make.Add<TintScript>(part);
        return part;
    }
}
