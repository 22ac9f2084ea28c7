// The start: the prefabs. Those Game.Awake loads from Resources are registered under their paths; the
// pools' objects, the map's island icon and the magic menu's buttons are prefabs the scenes reference.
// Each is built once per Register() with Host.Prefab (an asset: never awoken or updated; Instantiate
// copies it) with its real components and inspector fields.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Cache of built prefabs keyed by the name passed to Asset, not by resource path: "dolphin" is
    /// stored here while it is registered as "sea animals/dolphin". Two builders given the same
    /// name would share one entry, and the first one built wins. RegisterResources empties the
    /// cache.
    /// </summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>The prefab of that name, built on first use.</summary>
    static GameObject Asset(string name, Func<GameObject> build)
    {
        // A name that is missing, or whose stored object now compares equal to null, is built
        // again through Host.Prefab. Any other call returns the cached object. So each builder
        // runs at most once per name until the cache is cleared.
        if (!prefabs.TryGetValue(name, out GameObject go) || go == null) prefabs[name] = go = Host.Prefab(build);
        return go;
    }

    static void RegisterResources()
    {
        // Clearing first makes this registration build every prefab anew. Properties such as
        // FirePrefab that are read later also rebuild on their next access instead of handing out
        // objects from an earlier registration.
        prefabs.Clear();
        // GoldPrefab(1) caches under "gold1", which here is also the resource path.
        Host.RegisterResource("gold1", GoldPrefab(1));
        Host.RegisterResource("gold5", GoldPrefab(5));
        // FruitPrefab and FishPrefab already go through Asset inside their property getters, so
        // they are passed without another Asset wrapper.
        Host.RegisterResource("Fruit", FruitPrefab);
        Host.RegisterResource("ExclamationPoint", Asset("ExclamationPoint", () => Sprite("ExclamationPoint", "exclamationPoint")));
        // Registered under "sea animals/fish" but cached as "fish". FishObject also builds
        // "fishJumpy" below, with jumpOverBoat set.
        Host.RegisterResource("sea animals/fish", FishPrefab);
        Host.RegisterResource("WaterRipple", Asset("WaterRipple", WaterRipplePrefab));
        Host.RegisterResource("Wave", Asset("Wave", WavePrefab));
        Host.RegisterResource("SplashBoat", Asset("SplashBoat", SplashBoatPrefab));
        Host.RegisterResource("sea animals/dolphin", Asset("dolphin", DolphinPrefab));
        Host.RegisterResource("sea animals/killerWhale", Asset("killerWhale", KillerWhalePrefab));
        Host.RegisterResource("sea animals/mantaRay", Asset("mantaRay", MantaRayPrefab));
        Host.RegisterResource("land animals/dragonRed", Asset("dragonRed", DragonRedPrefab));
        Host.RegisterResource("land animals/dragonLandOnBoat", Asset("dragonLandOnBoat", DragonLandOnBoatPrefab));
        Host.RegisterResource("events/storm", Asset("storm", StormPrefab));
        Host.RegisterResource("events/heatWave", Asset("heatWave", HeatWavePrefab));
        // Both sea boxes come from SeaBoxPrefab. Their distinct names ("fruitBox", "waterBox")
        // keep them as separate cache entries and select their separate art.
        Host.RegisterResource("events/fruitBox", Asset("fruitBox", () => SeaBoxPrefab("fruitBox", true)));
        Host.RegisterResource("events/waterBox", Asset("waterBox", () => SeaBoxPrefab("waterBox", false)));
        Host.RegisterResource("events/deadBoat", Asset("deadBoat", DeadBoatPrefab));
        Host.RegisterResource("land animals/bigBird", Asset("bigBird", BigBirdPrefab));
        Host.RegisterResource("land animals/crow", Asset("crow", CrowPrefab));
        Host.RegisterResource("sea animals/fishJumpy", Asset("fishJumpy", () => FishObject("fishJumpy", true)));
        Host.RegisterResource("events/whirlpool", Asset("whirlpool", WhirlpoolPrefab));
        Host.RegisterResource("soulIsland", Asset("soulIsland", SoulIslandPrefab));
        Host.RegisterResource("NPCText", NPCTextPrefab);
        Host.RegisterResource("SellerText", SellerTextPrefab);
        Host.RegisterResource("snowStep", Asset("snowStep", SnowStepPrefab));
        // A parentless Text object with empty content, built once and cached as "MapText".
        Host.RegisterResource("MapText", Asset("MapText", () => Make.Text("MapText", null, "").gameObject));
        Host.RegisterResource("GhostSaver", Asset("GhostSaver", GhostSaverPrefab));
    }

    // ---------------------------------------------------------------- prefabs the scenes reference

    static GameObject AudioPlayerPrefab => Asset("AudioPlayer", () =>
    {
        GameObject go = Make.Obj("AudioPlayer");
        go.AddComponent<AudioSource>();
        // The AudioSource is added before WelnoriaAudioSource, so it is already on the object when
        // the wrapper is attached.
        WelnoriaAudioSource a = Make.Add<WelnoriaAudioSource>(go);
        // Set on the prefab, so every Instantiate copy starts with playOnAwake false.
        a.playOnAwake = false;
        return go;
    });

    static GameObject FishPrefab => Asset("fish", () => FishObject("fish", false));
    static GameObject SoulPointPrefab => Asset("SoulPoint", () =>
    {
        GameObject go = Sprite("SoulPoint", "soulPoint");
        // The tag lets other scripts identify these objects by "SoulPoint".
        go.tag = "SoulPoint";
        Make.Add<TintScript>(go);
        Make.Body(go, false, 1f);
        Make.Circle(go, 0.5f, true);
        Make.Add<SoulPoint>(go);
        return go;
    });
    static GameObject FirePrefab => Asset("Fire", () =>
    {
        GameObject go = Sprite("Fire", "fire");
        Make.Add<TintScript>(go);
        Make.Body(go, true); // its own body: stuck on the boat it still touches the boat's trigger (and meets islands)
        Make.Circle(go, 0.5f, true);
        Make.Add<Fire>(go);
        Make.Add<ScaleDownAndDisable>(go);
        WelnoriaAnimation anim = Make.Add<WelnoriaAnimation>(go);
        // Three sprites from the "fire" art set are what WelnoriaAnimation cycles through.
        anim.sprites = Make.Arts("fire", 3);
        return go;
    });
    static GameObject SmokePrefab => Asset("Smoke", () =>
    {
        GameObject go = Sprite("Smoke", "smoke");
        Make.Add<TintScript>(go);
        Make.Add<SmokeParticle>(go);
        return go;
    });
    static GameObject NPCTextPrefab => Asset("NPCText", () => SpeechBubble("NPCText"));
    static GameObject SellerTextPrefab => Asset("SellerText", () => SpeechBubble("SellerText"));

    static GameObject MapIslandPrefab => Asset("MapIsland", () =>
    {
        // The initial art matches spriteNone, so a fresh copy shows the "none" state before
        // MapIsland assigns one of the ten sprites.
        GameObject go = Sprite("MapIsland", "mapIslandNone");
        MapIsland m = Make.Add<MapIsland>(go);
        m.spriteNone = Make.Art("mapIslandNone");
        m.spriteHome = Make.Art("mapIslandHome");
        m.spriteLonelyman = Make.Art("mapIslandLonelyman");
        m.spriteBusy = Make.Art("mapIslandBusy");
        m.spriteWhite = Make.Art("mapIslandWhite");
        m.spriteGreen = Make.Art("mapIslandGreen");
        m.spriteVolcano = Make.Art("mapIslandVolcano");
        m.spriteCave = Make.Art("mapIslandCave");
        m.spriteFinal = Make.Art("mapIslandFinal");
        m.spriteCoopHome = Make.Art("mapIslandCoopHome");
        return go;
    });

    /// <summary>
    /// Both magic buttons are parentless Buttons. The plain one has an empty label and the cancel
    /// one reads "Cancel".
    /// </summary>
    static GameObject MagicButtonPrefab => Asset("MagicButton", () => Make.Button("MagicButton", null, "", true).gameObject);
    static GameObject MagicCancelButtonPrefab => Asset("MagicCancelButton", () => Make.Button("MagicCancelButton", null, "Cancel", true).gameObject);

    // ---------------------------------------------------------------- small things

    /// <summary>A copy of prefab at a local position under parent.</summary>
    static GameObject Copy(GameObject prefab, Transform parent, float x, float y, float z)
    {
        // Instantiate with a parent and then set localPosition places the copy relative to that
        // parent. With a null parent, the local position is the world position.
        GameObject go = UnityEngine.Object.Instantiate(prefab, parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A coin ("gold1", "gold5") floating at sea or lying on an island: picked up into the gold count.</summary>
    static GameObject GoldPrefab(int amount) => Asset("gold" + amount, () =>
    {
        // The sprite art and object name follow the amount: amount 5 looks up "gold5".
        GameObject go = Sprite("gold" + amount, "gold" + amount);
        Make.Add<TintScript>(go);
        Make.Circle(go, 0.5f, true);
        PickUpResource p = Make.Add<PickUpResource>(go);
        p.resource = ResourceType.money;
        // PickUpResource carries the amount as money, so a "gold5" coin is worth 5.
        p.amount = amount;
        p.createRipples = true;
        p.rippleColor = Clr.yellow;
        Make.Add<Gold>(go);
        return go;
    });

    static GameObject FruitPrefab => Asset("Fruit", () =>
    {
        GameObject go = Sprite("Fruit", "fruit0");
        go.tag = "Food";
        Make.Add<TintScript>(go);
        Make.Circle(go, 0.4f, true);
        Make.Add<Interact>(go);
        Fruit f = Make.Add<Fruit>(go);
        // A List is built from the three "fruit" arts because the Fruit field is a List, not an
        // array.
        f.fruitSprites = new List<UnityEngine.Sprite>(Make.Arts("fruit", 3));
        return go;
    });

    /// <summary>A fish, tagged Food: three tinted parts (front, body, tail) and the sprite sets of its five kinds.</summary>
    static GameObject FishObject(string name, bool jumpOverBoat)
    {
        // The root has no sprite of its own. Each visible part is a child, and the root only holds
        // the trigger circle and FishScript.
        GameObject go = Make.Obj(name);
        go.tag = "Food";
        Make.Circle(go, 0.3f, true);
        FishScript fish = Make.Add<FishScript>(go);
        fish.jumpOverBoat = jumpOverBoat;
        fish.tints = new TintScript[3];
        string[] parts = { "head", "body", "tail" };
        for (int i = 0; i < 3; i++)
        {
            // The x offset is 0.15 - 0.15*i, which puts the head at 0.15, the body at 0 and the
            // tail at -0.15. With name "fish" and i = 0, the child is "fish_head" showing art
            // "fish_head0". Each part's TintScript is stored at its index in fish.tints.
            fish.tints[i] = Make.Add<TintScript>(Sprite(name + "_" + parts[i], "fish_" + parts[i] + "0", go.transform, 0.15f - 0.15f * i, 0f, 0f));
        }
        // Each part has five sprites, indexed to match the other parts' arrays in types1 and
        // types2.
        fish.types0 = Make.Arts("fish_head", 5);
        fish.types1 = Make.Arts("fish_body", 5);
        fish.types2 = Make.Arts("fish_tail", 5);
        fish.speed = 2f;
        return go;
    }

    static GameObject WaterRipplePrefab()
    {
        GameObject go = Sprite("WaterRipple", "waterRipple");
        WaterRipple r = Make.Add<WaterRipple>(go);
        // The ripple's tint points at the TintScript on its own object.
        r.tint = Make.Add<TintScript>(go);
        return go;
    }

    static GameObject WavePrefab()
    {
        GameObject go = Sprite("Wave", "wave");
        Make.Add<TintScript>(go);
        return go;
    }

    static GameObject SplashBoatPrefab()
    {
        GameObject go = Make.Obj("SplashBoat");
        SplashScript s = Make.Add<SplashScript>(go);
        // The SpriteRenderer starts on "splash1". The frames s1 to s4 are loaded separately for
        // SplashScript to swap between, at a 0.2 s period that randomPeriod then varies.
        s.sprite = Make.Sprite(go, "splash1");
        s.s1 = Make.Art("splash1");
        s.s2 = Make.Art("splash2");
        s.s3 = Make.Art("splash3");
        s.s4 = Make.Art("splash4");
        s.period = 0.2f;
        s.randomPeriod = true;
        s.dieAfterLifeSeconds = true;
        return go;
    }

    static GameObject SnowStepPrefab()
    {
        GameObject go = Sprite("snowStep", "snowStep");
        TintScript t = Make.Add<TintScript>(go);
        // Black at 0.3 alpha, so a step darkens what lies beneath it instead of drawing a solid
        // shape.
        t.selfColor = new Color(0f, 0f, 0f, 0.3f);
        Make.Add<SnowStep>(go);
        return go;
    }

    /// <summary>A talking character's text box: the lines, the skip hint and the yes/no answers.</summary>
    static GameObject SpeechBubble(string name)
    {
        GameObject go = Make.Ui(name, null, 0f, 0f, 300f, 100f);
        NPCText t = Make.Add<NPCText>(go);
        // The main Text sits on the 300x100 root itself. Every other part is a child placed below
        // it.
        t.text = go.AddComponent<Text>();
        t.skipText = Make.Text(name + "Skip", go.transform, "", 0f, -40f).gameObject;
        // Layout relative to the root: the skip text at y -40, a thin 100x5 bar at y -50, and the
        // Yes and No boxes mirrored at x -60 and x 60, both at y -70. Each answer's Text is a
        // child of its image.
        t.skipBar = Make.Image(name + "SkipBar", go.transform, 0f, -50f, 100f, 5f);
        t.imageYes = Make.Image(name + "Yes", go.transform, -60f, -70f, 80f, 30f);
        t.textYes = Make.Text(name + "YesText", t.imageYes.transform, "");
        t.imageNo = Make.Image(name + "No", go.transform, 60f, -70f, 80f, 30f);
        t.textNo = Make.Text(name + "NoText", t.imageNo.transform, "");
        return go;
    }

    static GameObject WhirlpoolPrefab()
    {
        GameObject go = Sprite("whirlpool", "whirlpool");
        // Scale and position are set on the parentless prefab root, so a copy made without a
        // parent starts from them.
        go.transform.localScale = new Vector3(8f, 8f, 1f);
        go.transform.position = new Vector3(0f, 0f, 1.5f);
        Make.Add<TintScript>(go);
        WelnoriaAnimation anim = Make.Add<WelnoriaAnimation>(go);
        anim.sprites = Make.Arts("whirlpool", 4);
        return go;
    }

    // ---------------------------------------------------------------- sea events

    static GameObject DolphinPrefab()
    {
        // The body, trigger and sounds sit on the root, while the art is on a child. Dolphin gets
        // that child as d.sprite, so the picture can move separately from the physics object.
        GameObject go = Make.Obj("dolphin", null, 0f, 0f, 0.5f);
        Make.Body(go, true);
        Make.Circle(go, 1f, true);
        Make.Add<Interact>(go);
        Sounds(go, AudioType.Effect, Make.Clips("dolphinSplash", 2));
        Dolphin d = Make.Add<Dolphin>(go);
        GameObject sprite = Sprite("dolphinSprite", "dolphin", go.transform);
        Make.Add<TintScript>(sprite);
        d.sprite = sprite.transform;
        // Three splash sprites are made as children and handed to Dolphin.
        d.splashes = Splashes(go.transform, 3);
        return go;
    }

    static TintScript[] Splashes(Transform parent, int count)
    {
        TintScript[] s = new TintScript[count];
        // Every splash uses the same "waterSplash" art at local z -0.1 and is named by index:
        // "splash0", "splash1" and so on. Each one's TintScript goes into the returned array.
        for (int i = 0; i < count; i++) s[i] = Make.Add<TintScript>(Sprite("splash" + i, "waterSplash", parent, 0f, 0f, -0.1f));
        return s;
    }

    static GameObject KillerWhalePrefab()
    {
        GameObject go = Sprite("killerWhale", "killerWhale", null, 0f, 0f, 0.5f);
        Make.Add<TintScript>(go);
        Make.Body(go, false, 1f);
        Make.Box(go, 4f, 1.5f, false);
        KillerWhale k = Make.Add<KillerWhale>(go);
        k.splashes = Splashes(go.transform, 3);
        // The mouth is a separate child at x 1.5 with its own circle of radius 0.8. The
        // back-reference lets KillerWhaleTrigger reach the whale it belongs to.
        GameObject mouth = Make.Obj("killerWhaleTrigger", go.transform, 1.5f, 0f, 0f);
        Make.Circle(mouth, 0.8f, true);
        Make.Add<KillerWhaleTrigger>(mouth).killerWhale = k;
        return go;
    }

    static GameObject MantaRayPrefab()
    {
        // The ray itself is the root (MantaRay's transformm, which it scales, moves and at the end
        // destroys); MantaRay rides on a child, which the camera follows on the trip.
        GameObject go = Sprite("mantaRay", "mantaRay", null, 0f, 0f, 2f);
        // Both the root and the ride child get a 0.1 circle, so each carries its own collider.
        Make.Circle(go, 0.1f, false);
        Make.Add<MantaRayCollision>(go);
        GameObject controller = Make.Obj("mantaRayRide", go.transform);
        // Before MantaRay: its Start runs first and makes its lists; MantaRay's Start then disables it
        // until the ray has grown (a disabled script's Start waits until it is enabled, and the
        // trigger messages it gets meanwhile would find no lists).
        Make.Add<OnIslandScript>(controller).dontCheckSwimming = true;
        MantaRay m = Make.Add<MantaRay>(controller);
        m.tint = Make.Add<TintScript>(go);
        m.transformm = go.transform;
        m.bodyy = Make.Body(go, true);
        Make.Circle(controller, 0.1f, true);
        GameObject sparkles = Make.Obj("sparkles", go.transform);
        // Four sparkles are spaced 0.03 apart and centred on zero: x = 0.03*i - 0.045 gives
        // -0.045, -0.015, 0.015 and 0.045.
        for (int i = 0; i < 4; i++) Sprite("sparkle" + i, "sparkle", sparkles.transform, 0.03f * i - 0.045f, 0.02f, -0.1f);
        m.sparklesParent = sparkles.transform;
        // Three fixed local offsets are given to MantaRay for placing soul points.
        m.soulPointLocalPositions = new[] { new Vector3(0.03f, 0f, -0.1f), new Vector3(-0.03f, 0f, -0.1f), new Vector3(0f, 0.03f, -0.1f) };
        m.soulNPC = SoulNPCObject("mantaRaySoul", go.transform);
        m.soulNPC.transform.localScale = Vector3.one / 15f; // the ray is drawn 15 times its size when the soul shows
        // The manta ray's soul is the one given Magic.callDolphins to teach.
        m.soulNPC.npc.magicToTeach = Magic.callDolphins;
        return go;
    }

    /// <summary>A lost soul: the SoulNPC with its talking Person (an NPC) and its soul circle as children.</summary>
    static SoulNPC SoulNPCObject(string name, Transform parent)
    {
        GameObject go = Make.Obj(name, parent, 0f, 0f, -0.5f);
        // A circle of radius 3 on the soul root, well wider than the person child.
        Make.Circle(go, 3f, true);
        SoulNPC soul = Make.Add<SoulNPC>(go);
        soul.aSoulFadeaway = Make.Clip("soulFadeaway", 2f);
        GameObject person = Make.Obj(name + "Person", go.transform);
        PersonParts(person);
        // The Talker starts with empty line arrays.
        soul.npc = Talker(person, 1.5f, new string[0], new string[0]);
        SoulCircleObject(name + "Circle", go.transform, 0f);
        return soul;
    }

    /// <summary>The circle that soul points are brought into, tinted as it fills.</summary>
    static SoulCircle SoulCircleObject(string name, Transform parent, float z)
    {
        GameObject circle = Sprite(name, "soulCircle", parent, 0f, 0f, z);
        SoulCircle sc = Make.Add<SoulCircle>(circle);
        // A one-element array holding the tint on the circle's own object.
        sc.tints = new[] { Make.Add<TintScript>(circle) };
        return sc;
    }

    static GameObject DragonRedPrefab()
    {
        GameObject go = Sprite("dragonRed", "dragonRed", null, 0f, 0f, -3f);
        go.AddComponent<Animator>();
        Sounds(go, AudioType.Effect, Make.Clips("dragonFire", 1, 2f));
        DragonRed d = Make.Add<DragonRed>(go);
        d.fireLocation = Make.Obj("fireLocation", go.transform, 2f, 0f, 0f).transform;
        // The breath is a child of fireLocation, so it sits 2 units ahead of the dragon and moves
        // with it.
        GameObject breath = Sprite("fireBreath", "fireBreath", d.fireLocation);
        WelnoriaAnimation anim = Make.Add<WelnoriaAnimation>(breath);
        anim.sprites = Make.Arts("fireBreath", 3);
        // Inactive on the prefab, so every copy starts without visible breath until something
        // activates d.fireBreath.
        breath.SetActive(false);
        d.fireBreath = breath;
        return go;
    }

    static GameObject DragonLandOnBoatPrefab()
    {
        // This dragon uses the "dragonGreen" art. Its talking head is a child at x 1.5 whose lines
        // are "...".
        GameObject go = Sprite("dragonLandOnBoat", "dragonGreen", null, 0f, 0f, -3f);
        go.AddComponent<Animator>();
        Make.Circle(go, 2f, false);
        DragonLandOnBoat d = Make.Add<DragonLandOnBoat>(go);
        GameObject head = Sprite("dragonHead", "dragonGreenHead", go.transform, 1.5f, 0f, -0.1f);
        d.npc = Talker(head, 2f, new[] { "..." }, new[] { "..." });
        return go;
    }

    static GameObject StormPrefab()
    {
        GameObject go = Make.Obj("storm", null, 0f, 0f, -4f);
        Loop(go, AudioType.Ambient, "stormRain", 10f);
        // The rain drop is a separate cached prefab, "StormRain", built during the storm's own
        // build. Its pool of 30 lives on the storm object.
        Pool(go, ObjectPool.PoolType.Other, Asset("StormRain", () =>
        {
            GameObject drop = Sprite("StormRain", "stormRain");
            Make.Add<TintScript>(drop);
            Make.Add<StormRain>(drop);
            return drop;
        }), 30);
        Make.Add<Storm>(go);
        return go;
    }

    static GameObject HeatWavePrefab()
    {
        GameObject go = Make.Obj("heatWave");
        // Only colorMax is set here. Any other HeatWave field keeps its default.
        Make.Add<HeatWave>(go).colorMax = new Color(1f, 0.6f, 0.2f);
        return go;
    }

    /// <summary>A floating crate with fruit or water inside; a swimmer who climbs on opens its cap.</summary>
    static GameObject SeaBoxPrefab(string name, bool fruit)
    {
        // The object name and the art are both taken from name, so "fruitBox" shows art "fruitBox"
        // and its cap shows "fruitBoxCap".
        GameObject go = Sprite(name, name, null, 0f, 0f, 0.5f);
        SeaBox box = Make.Add<SeaBox>(go);
        box.bodyy = Make.Body(go, true);
        Make.Box(go, 2f, 2f, true);
        Make.Add<OnIslandScript>(go);
        // The cap sits at z -0.4 and the contents at -0.2. The cap is a separate transform, so it
        // can move off what lies inside.
        box.cap = Sprite(name + "Cap", name + "Cap", go.transform, 0f, 0f, -0.4f).transform;
        GameObject inside = Make.Obj(name + "Inside", go.transform, 0f, 0f, -0.2f);
        // The fruit box holds a live copy of the cached Fruit prefab. The water box instead gets a
        // bottle sprite and a pickup worth 50 water.
        if (fruit) Copy(FruitPrefab, inside.transform, 0f, 0f, 0f);
        else
        {
            Make.Sprite(inside, "waterBottles");
            GameObject water = Make.Obj("waterPickUp", inside.transform);
            Make.Circle(water, 0.8f, true);
            PickUpResource p = Make.Add<PickUpResource>(water);
            p.resource = ResourceType.water;
            p.amount = 50;
        }
        return go;
    }

    static GameObject DeadBoatPrefab()
    {
        GameObject go = Make.Obj("deadBoat", null, 0f, 0f, 0.5f);
        Make.Body(go, true);
        Make.Box(go, 6f, 3f, true);
        OnIslandScript onIsland = Make.Add<OnIslandScript>(go);
        DeadBoat d = Make.Add<DeadBoat>(go);
        // DeadBoat keeps the OnIslandScript created on the same object.
        d.onIslandScript = onIsland;
        GameObject hull = Sprite("deadBoatHull", "deadBoat", go.transform);
        GameObject plank = Sprite("deadBoatPlank", "deadBoatPlank", go.transform, 1f, 0f, -0.05f);
        // Hull and plank each get a TintScript, gathered so DeadBoat holds both body parts.
        d.bodyParts = new[] { Make.Add<TintScript>(hull), Make.Add<TintScript>(plank) };
        // One fruit copy is placed at (-1, 0.5, -0.1) on the wreck.
        d.fruits = new[] { Copy(FruitPrefab, go.transform, -1f, 0.5f, -0.1f) };
        GameObject oar = Usable("deadBoatOar", "oar1", go.transform, 0.5f, -0.8f, 0.6f);
        AddToBoatItems item = Make.Add<AddToBoatItems>(oar);
        // Using the oar gives one oar to the boat, and the oar object then disappears.
        item.boatItem = BoatItem.oar;
        item.howManyBoatItems = 1;
        item.disappearAfterInteract = true;
        d.itemsToPickUp = new[] { oar };
        return go;
    }

    static GameObject BigBirdPrefab()
    {
        GameObject go = Sprite("bigBird", "bigBird", null, 0f, 0f, -4f);
        // The whole bird is drawn at 3 times size. The part offsets below are local, so they scale
        // along with it.
        go.transform.localScale = new Vector3(3f, 3f, 1f);
        BigBird b = Make.Add<BigBird>(go);
        GameObject tail = Sprite("tail", "bigBird_tail", go.transform, -1f, 0f, 0f);
        GameObject wingUp = Sprite("wingUp", "bigBird_wingUp", go.transform, 0f, 0.5f, 0f);
        GameObject wingDown = Sprite("wingDown", "bigBird_wingDown", go.transform, 0f, -0.5f, 0f);
        b.tail = tail.transform;
        b.wingUp = wingUp.transform;
        b.wingDown = wingDown.transform;
        // Four tints, with the root first and then the tail, the upper wing and the lower wing.
        b.tints = new[] { Make.Add<TintScript>(go), Make.Add<TintScript>(tail), Make.Add<TintScript>(wingUp), Make.Add<TintScript>(wingDown) };
        return go;
    }

    static GameObject CrowPrefab()
    {
        // The crow root has no art. Body and wing are children, and the wing is at z -0.05.
        GameObject go = Make.Obj("crow", null, 0f, 0f, -2f);
        Crow c = Make.Add<Crow>(go);
        c.body = Sprite("crowBody", "crowBody", go.transform).transform;
        c.wing = Sprite("crowWing", "crowWing", go.transform, 0f, 0f, -0.05f).transform;
        return go;
    }

    /// <summary>The island that rises when 25 soul points are gathered: the soul circle and a fade-in ring.</summary>
    static GameObject SoulIslandPrefab()
    {
        GameObject go = Sprite("soulIsland", "soulIsland", null, 0f, 0f, 1.5f);
        go.transform.localScale = new Vector3(6f, 6f, 1f);
        Make.Add<TintScript>(go);
        Make.Circle(go, 1f, true);
        OnIslandScript onIsland = Make.Add<OnIslandScript>(go);
        onIsland.dontCheckSwimming = true;
        // OnIslandScript starts disabled on the prefab, and the contents object below starts
        // inactive. A copy begins in this state until SoulIsland or another script changes it.
        onIsland.enabled = false;
        SoulIsland s = Make.Add<SoulIsland>(go);
        GameObject fade = Sprite("fadeInEffect", "soulIslandFadeIn", go.transform, 0f, 0f, -0.1f);
        Make.Add<TintScript>(fade);
        s.fadeInEffect = fade.transform;
        s.soulCircle = SoulCircleObject("soulCircle", go.transform, -0.2f);
        s.enableObject = Make.Obj("soulIslandContents", go.transform);
        s.enableObject.SetActive(false);
        return go;
    }

    /// <summary>The ghost that wakes a fainted player on the boat: a silent apparition that talks once.</summary>
    static GameObject GhostSaverPrefab()
    {
        // GhostSaver is the Apparition's GameObject, placed at local z -1.2 with a null second
        // argument.
        return Apparition("GhostSaver", null, new Vector3(0f, 0f, -1.2f)).gameObject;
    }
}
