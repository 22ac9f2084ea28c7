// The start: the story's set pieces that the game scenes lacked (the four dreams, the demo's last
// devil, the green dragon's ride home, the final devil met there, the final place with the lover and
// credits), the random map's end, the pieces both game scenes share (the achievement note, the magic
// hint, the button prompts beside the boat's items) and the demo's end card, a scene of its own
// (build index 4) that a demo build ends with.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Where the dreams take the players (far from the story's course) and where the final devil takes
    // them, west of all the rest of the world: its ending starts when player 0 is west of its markers.
    static readonly Vector3 DreamPlaces = new Vector3(0f, 5000f, 0f);
    static readonly Vector3 FinalPlace = new Vector3(-6000f, -3000f, 0f);

    /// <summary>The story scene's extra pieces (hooked at the end of Story), at the Home and Final islands.</summary>
    static void StoryPieces(World w, Transform home, Transform final)
    {
        SharedPieces(w);

        GameObject devilFinal = FinalDevil(w, home);
        DragonRideHome(home, final, devilFinal);
        DevilNPC demoDevil = Apparition("DemoEndDevil", final, new Vector3(12f, 0f, -1.2f));
        demoDevil.needPlayerToShowUp = true;
        Make.Circle(demoDevil.gameObject, 3f, true);
        Make.Add<DemoEnder>(Make.Obj("DemoEnder", final)).devil = demoDevil.gameObject;

        DreamsControl dreams = Make.Add<DreamsControl>(Make.Obj("DreamsControl"));
        dreams.dreams = new GameObject[4];
        dreams.dreamStartPoints = new Transform[4];
        for (int i = 0; i < 3; i++) DreamPlace(dreams, i, DreamPlaces + new Vector3(0f, 1000f * i, 0f));
        dreams.dreams[3] = Dream3(final, devilFinal);
    }

    /// <summary>The random map's extra pieces (hooked at the end of RandomMapScene).</summary>
    static void RandomPieces(World w)
    {
        SharedPieces(w);
        GameObject end = Make.Ui("CoopEnd", w.canvas, 0f, 0f, 800f, 600f);
        CoopEnd coopEnd = Make.Add<CoopEnd>(end);
        coopEnd.image = end.AddComponent<Image>();
        coopEnd.image.color = new Color(0f, 0f, 0f, 0f);
        coopEnd.text = Make.Text("CoopEndText", end.transform, "", 0f, 0f);
        coopEnd.text.color = new Color(1f, 1f, 1f, 0f);
        w.state.coopEnd = coopEnd;
    }

    /// <summary>
    /// The achievement note, the hint shown when the first spell is learned, and a button prompt
    /// beside each of the boats' items.
    /// </summary>
    static void SharedPieces(World w)
    {
        Image panel = Make.Image("AchievementPanel", w.canvas, 0f, -200f, 300f, 80f);
        panel.color = new Color(0f, 0f, 0f, 0f);
        AchievementPanel a = Make.Add<AchievementPanel>(panel.gameObject);
        a.image = panel;
        a.textName = Make.Text("AchievementName", panel.transform, "", 0f, 15f);
        a.textDesc = Make.Text("AchievementDesc", panel.transform, "", 0f, -15f);

        Text magic = Make.Text("TutorialMagic", w.canvas, "Press M to use magic", 0f, -200f);
        w.state.tutorialMagic = magic.gameObject;
        magic.gameObject.SetActive(false);

        foreach (Interact item in w.boats.GetComponentsInChildren<Interact>(true))
        {
            // An oar takes its last child for its blade, and rowing needs no hint.
            if (item.GetComponent<OarScript>() != null) continue;
            GameObject prompt = Make.Obj(item.name + "Prompt", item.transform, 0f, 0.8f, -0.5f);
            Tutorial t = Make.Add<Tutorial>(prompt);
            t.interact = item;
            t.keyboardPrompt = Sprite("KeyboardPrompt", "promptSpace", prompt.transform);
            t.controllerPrompt = Sprite("ControllerPrompt", "promptA", prompt.transform);
            t.keyboardPrompt.SetActive(false);
            t.controllerPrompt.SetActive(false);
        }
    }

    /// <summary>
    /// Dream i's set piece (inactive): ground to stand on, where the players wake (its start point),
    /// and a light to the north that ends the dream when a player walks into it.
    /// </summary>
    static void DreamPlace(DreamsControl dreams, int i, Vector3 position)
    {
        string name = "Dream" + i;
        GameObject dream = Sprite(name, "dreamGround", null, position.x, position.y, 1f);
        Make.Circle(dream, 8f, true);
        Make.Add<OnIslandScript>(dream).dontCheckSwimming = true;
        dreams.dreamStartPoints[i] = Make.Obj(name + "Start", dream.transform, 0f, -3f, 0f).transform;
        GameObject end = Sprite(name + "End", "dreamLight", dream.transform, 0f, 3f, -0.1f);
        Make.Circle(end, 1f, true);
        Make.Add<TriggerEndDream>(end);
        dream.SetActive(false);
        dreams.dreams[i] = dream;
    }

    /// <summary>
    /// The last dream, on the spot at the Final island: the gate to the north opens, the final
    /// devil hides, rocks rise along a path north while the world turns grey, and the light at its
    /// end wakes the players.
    /// </summary>
    static GameObject Dream3(Transform final, GameObject devilFinal)
    {
        GameObject gate = Make.Obj("FinalGate", final, 0f, 16f, 0f);
        Make.Box(gate, 30f, 1f, false);

        GameObject dream = Make.Obj("Dream3", final);
        Dream3Controller c = Make.Add<Dream3Controller>(dream);
        c.colliderToDisable = gate;
        c.npcToDisable = devilFinal;
        GameObject path = Make.Obj("Dream3Path", dream.transform, 0f, 28f, 0.5f);
        Make.Box(path, 30f, 30f, true);
        Make.Add<OnIslandScript>(path).dontCheckSwimming = true;
        c.rocks = new DreamRock[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject rock = Sprite("DreamRock" + i, "dreamRock", dream.transform, i % 2 == 0 ? -2f : 2f, 16f + 5f * i, -0.1f);
            DreamRock r = c.rocks[i] = Make.Add<DreamRock>(rock);
            r.tints = new[] { Make.Add<TintScript>(rock) };
            r.sparklesParent = Make.Obj("Sparkles", rock.transform).transform;
            Sprite("Sparkle", "sparkle", r.sparklesParent, 0.3f, 0.3f, -0.1f);
            rock.SetActive(false);
        }
        GameObject end = Sprite("Dream3End", "dreamLight", dream.transform, 0f, 42f, -0.1f);
        Make.Box(end, 30f, 2f, true);
        Make.Add<TriggerEndDream>(end);
        dream.SetActive(false);
        return dream;
    }

    /// <summary>
    /// The green dragon waits on a moored boat north of the Final island, where the players wake from
    /// the last dream; walking into it flies them home along its path (SplineSolver), switching the
    /// home island to its end look, which holds the final devil, and fading in the home music.
    /// </summary>
    static void DragonRideHome(Transform home, Transform final, GameObject devilFinal)
    {
        GameObject boat = Sprite("DragonBoat", "boat", null, final.position.x, final.position.y + 47f, 0f);
        GameObject go = Sprite("DragonRide", "dragonGreen", boat.transform, 0f, 0f, -1.3f);
        go.AddComponent<Animator>();
        Make.Circle(go, 2f, true);
        DragonRide ride = Make.Add<DragonRide>(go);
        Loop(go, AudioType.Effect, "dragonRide", 10f, false);
        ride.puppet = PersonParts(Make.Obj("DragonRidePuppet", go.transform, 0f, 0f, -0.1f));
        ride.puppet.gameObject.SetActive(false);

        SplineSolver path = Make.Add<SplineSolver>(go);
        Transform landing = Make.Obj("DragonLanding", home, 0f, 5f, 0f).transform;
        Transform mid = Make.Obj("DragonRideMid", null, (final.position.x + home.position.x) / 2f, 300f, 0f).transform;
        path.transforms.AddRange(new[] { boat.transform, boat.transform, mid, landing, landing });
        path.finishPeriod = 2f;
        path.zBegin = -1.3f;

        ride.homeIslandBeginning = Sprite("HomeBeginning", "homeBeginning", home);
        ride.homeIslandEnd = Sprite("HomeEnd", "homeEnd", home);
        ride.homeIslandEnd.SetActive(false);
        devilFinal.transform.SetParent(ride.homeIslandEnd.transform);
        ride.homeMusic = devilFinal.GetComponent<DevilFinal>().homeMusic;
    }

    /// <summary>
    /// The final devil at the Home island, beside where the dragon lands; talking to it takes the
    /// player to the final place, where the lover may wait and walking west starts the credits
    /// (FinalIslandManager). The home island carries the music it plays.
    /// </summary>
    static GameObject FinalDevil(World w, Transform home)
    {
        GameObject place = Sprite("FinalPlace", "finalGround", null, FinalPlace.x, FinalPlace.y, 1f);
        Make.Circle(place, 20f, true);
        Make.Add<OnIslandScript>(place).dontCheckSwimming = true;
        GameObject bg = Sprite("FinalBackground", "finalBackground", place.transform, 0f, 0f, 2f);
        bg.transform.localScale = new Vector3(200f, 200f, 1f);
        GameObject trees = Sprite("FinalTrees", "finalTrees", place.transform, 4f, 4f, -0.1f);

        GameObject lover = Make.Obj("Lover", place.transform, -1.5f, 1.5f, -1.2f);
        PersonParts(lover).mainColor = Clr.pink;
        NPC npc = Talker(lover, 1.5f, new[] { "..." }, new[] { "..." });
        npc.talkOnlyOnce = true;
        LoveInterestEnd loverEnd = Make.Add<LoveInterestEnd>(lover);
        loverEnd.npc = npc;
        loverEnd.music = Loop(lover, AudioType.Music, "loverEnding", 60f, false);
        lover.SetActive(false);

        GameObject devil = Make.Obj("DevilFinal", home, 3f, 5f, -1.2f);
        Make.Circle(devil, 1.5f, true);
        Make.Add<Interact>(devil);
        DevilPerson(devil);
        DevilFinal d = Make.Add<DevilFinal>(devil);
        d.finalIsland = place.transform;
        d.lover = lover;
        d.homeMusic = Loop(home.gameObject, AudioType.Music, "homeMusic", 60f, false);

        FinalIslandManager m = Make.Add<FinalIslandManager>(place);
        m.minX = Make.Obj("FinalMinX", place.transform, -3f, 0f, 0f);
        m.maxX = Make.Obj("FinalMaxX", place.transform, -6f, 0f, 0f);
        m.bg = Make.Add<TintScript>(bg);
        GameObject stars = Sprite("CreditsStars", "creditsStars", null, 0f, 0f, -2f);
        stars.SetActive(false);
        m.enableOnEnd = new[] { stars };
        m.disableOnEnd = new[] { trees };
        m.forceCameraObject = Make.Obj("FinalCamera", place.transform, -6f, 0f, 0f).transform;
        m.image = Make.Image("FinalBlack", w.canvas, 0f, 0f, 800f, 600f);
        m.image.color = new Color(0f, 0f, 0f, 0f);
        m.credits0 = Credits("Credits0", w.canvas, "Credits");
        m.credits1 = Credits("Credits1", w.canvas, "The End");
        m.lastScene = Sprite("FinalLastScene", "finalLastScene", place.transform, -8f, 0f, -0.1f);
        m.lastScene.SetActive(false);
        m.enableToEndAfterCredits = Sprite("FinalLight", "finalLight", null, FinalPlace.x - 8f, FinalPlace.y, -0.2f);
        m.enableToEndAfterCredits.SetActive(false);
        Loop(place, AudioType.Music, "creditsMusic", 120f, false);
        m.audioDreamBreathe = Loop(Make.Obj("DreamBreathe", place.transform), AudioType.Ambient, "dreamBreathe", 10f);

        Pool(place, ObjectPool.PoolType.Other, Asset("Strip", () =>
        {
            GameObject strip = Sprite("Strip", "strip");
            Make.Add<TintScript>(strip);
            Make.Add<ColorPicker>(strip);
            StripScript s = Make.Add<StripScript>(strip);
            s.xOffset = 15f;
            s.yOffset = 8f;
            return strip;
        }), 40);
        return devil;
    }

    static RectTransform Credits(string name, Transform canvas, string text)
    {
        Text t = Make.Text(name, canvas, text, 0f, -10f);
        ((RectTransform)t.transform).sizeDelta = new Vector2(600f, 1200f);
        t.gameObject.SetActive(false);
        return (RectTransform)t.transform;
    }

    // ---------------------------------------------------------------- scene 4: the demo's end card

    static void DemoEndScene()
    {
        MainCamera(0f, 0f, 5f);
        Transform canvas = Canvas();
        Make.Image("DemoEndBackground", canvas, 0f, 0f, 800f, 600f).color = Color.black;
        Text text = Make.Text("DemoEndText", canvas, "", 0f, 0f);
        ((RectTransform)text.transform).sizeDelta = new Vector2(600f, 300f);
        Make.Add<DemoEndTextAppear>(text.gameObject);
    }
}
