// The start: the story's set pieces that the game scenes lacked (the four dreams, the demo's last
// devil, the final island with its devil, lover and credits), the random map's end, the pieces both
// game scenes share (the achievement note, the magic hint, the button prompts beside the boat's items)
// and the demo's end card, a scene of its own (build index 4) that a demo build ends with.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Where the dreams take the players (far from the story's course) and where the final devil takes
    // them, south of the Final island.
    static readonly Vector3 DreamPlaces = new Vector3(0f, 5000f, 0f);
    static readonly Vector3 FinalPlace = new Vector3(-4000f, -3000f, 0f);

    /// <summary>The story scene's extra pieces (hooked at the end of Story).</summary>
    static void StoryPieces(World w)
    {
        SharedPieces(w);

        Transform final = Child(w.islands, "Final");
        GameObject devilFinal = FinalDevil(w, final);
        DevilNPC demoDevil = Apparition("DemoEndDevil", final, new Vector3(12f, 0f, -1.2f));
        demoDevil.needPlayerToShowUp = true;
        Make.Circle(demoDevil.gameObject, 3f, true);
        Make.Add<DemoEnder>(Make.Obj("DemoEnder", final)).devil = demoDevil.gameObject;

        DreamsControl dreams = Make.Add<DreamsControl>(Make.Obj("DreamsControl"));
        dreams.dreams = new GameObject[4];
        dreams.dreamStartPoints = new Transform[4];
        for (int i = 0; i < 3; i++)
        {
            GameObject dream = DreamPlace("Dream" + i, DreamPlaces + new Vector3(0f, 1000f * i, 0f));
            dreams.dreams[i] = dream;
            dreams.dreamStartPoints[i] = Child(dream.transform, "Dream" + i + "Start");
        }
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

        if (w.state.tutorialMagic == null)
        {
            Text magic = Make.Text("TutorialMagic", w.canvas, "Press M to use magic", 0f, -200f);
            w.state.tutorialMagic = magic.gameObject;
            magic.gameObject.SetActive(false);
        }

        foreach (Interact item in w.boats.GetComponentsInChildren<Interact>(true))
        {
            // An oar takes its last child for its blade, and rowing needs no hint.
            if (item.GetComponent<OarScript>() != null) continue;
            GameObject prompt = Make.Obj(item.name + "Prompt", item.transform, 0f, 0.8f, -0.5f);
            Tutorial t = Make.Add<Tutorial>(prompt);
            t.interact = item;
            t.keyboardPrompt = Make.Obj("KeyboardPrompt", prompt.transform);
            Make.Sprite(t.keyboardPrompt, "promptSpace");
            t.controllerPrompt = Make.Obj("ControllerPrompt", prompt.transform);
            Make.Sprite(t.controllerPrompt, "promptA");
            t.keyboardPrompt.SetActive(false);
            t.controllerPrompt.SetActive(false);
        }
    }

    /// <summary>
    /// A dream's set piece (inactive): ground to stand on, where the players wake, and a light to
    /// the north that ends the dream when a player walks into it.
    /// </summary>
    static GameObject DreamPlace(string name, Vector3 position)
    {
        GameObject dream = Make.Obj(name, null, position.x, position.y, 1f);
        Make.Sprite(dream, "dreamGround");
        Make.Circle(dream, 8f, true);
        Make.Add<OnIslandScript>(dream).dontCheckSwimming = true;
        Make.Obj(name + "Start", dream.transform, 0f, -3f, 0f);
        GameObject end = Make.Obj(name + "End", dream.transform, 0f, 3f, -0.1f);
        Make.Sprite(end, "dreamLight");
        Make.Circle(end, 1f, true);
        Make.Add<TriggerEndDream>(end);
        dream.SetActive(false);
        return dream;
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
            GameObject rock = Make.Obj("DreamRock" + i, dream.transform, i % 2 == 0 ? -2f : 2f, 16f + 5f * i, -0.1f);
            Make.Sprite(rock, "dreamRock");
            DreamRock r = c.rocks[i] = Make.Add<DreamRock>(rock);
            r.tints = new[] { Make.Add<TintScript>(rock) };
            r.sparklesParent = Make.Obj("Sparkles", rock.transform).transform;
            Make.Sprite(Make.Obj("Sparkle", r.sparklesParent, 0.3f, 0.3f, -0.1f), "sparkle");
            rock.SetActive(false);
        }
        c.audiosToSilence = new WelnoriaAudioSource[0];
        GameObject end = Make.Obj("Dream3End", dream.transform, 0f, 42f, -0.1f);
        Make.Sprite(end, "dreamLight");
        Make.Box(end, 30f, 2f, true);
        Make.Add<TriggerEndDream>(end);
        dream.SetActive(false);
        return dream;
    }

    /// <summary>
    /// The final devil on the Final island; talking to it takes the player to the final place,
    /// where the lover may wait and walking west starts the credits (FinalIslandManager).
    /// </summary>
    static GameObject FinalDevil(World w, Transform final)
    {
        GameObject place = Make.Obj("FinalPlace", null, FinalPlace.x, FinalPlace.y, 1f);
        Make.Sprite(place, "finalGround");
        Make.Circle(place, 20f, true);
        Make.Add<OnIslandScript>(place).dontCheckSwimming = true;
        GameObject bg = Make.Obj("FinalBackground", place.transform, 0f, 0f, 2f);
        bg.transform.localScale = new Vector3(200f, 200f, 1f);
        Make.Sprite(bg, "finalBackground");
        GameObject trees = Make.Obj("FinalTrees", place.transform, 4f, 4f, -0.1f);
        Make.Sprite(trees, "finalTrees");

        GameObject lover = Make.Obj("Lover", place.transform, -1.5f, 1.5f, -1.2f);
        Make.Circle(lover, 1.5f, true);
        Make.Add<Interact>(lover);
        PersonParts(lover).mainColor = Clr.pink;
        NPC npc = Make.Add<NPC>(lover);
        npc.linesEN = new[] { "..." };
        npc.linesTR = new[] { "..." };
        npc.talkOnlyOnce = true;
        LoveInterestEnd loverEnd = Make.Add<LoveInterestEnd>(lover);
        loverEnd.npc = npc;
        loverEnd.music = Music(lover, "loverEnding", 60f);
        lover.SetActive(false);

        GameObject devil = Make.Obj("DevilFinal", final, -8f, 0f, -1.2f);
        Make.Circle(devil, 1.5f, true);
        Make.Add<Interact>(devil);
        Person person = PersonParts(devil);
        person.mainColor = Clr.redDark;
        person.eyeColor = Clr.yellow;
        DevilFinal d = Make.Add<DevilFinal>(devil);
        d.finalIsland = place.transform;
        d.lover = lover;
        d.homeMusic = Music(Child(w.islands, "Home").gameObject, "homeMusic", 60f);

        FinalIslandManager m = Make.Add<FinalIslandManager>(place);
        m.minX = Make.Obj("FinalMinX", place.transform, -3f, 0f, 0f);
        m.maxX = Make.Obj("FinalMaxX", place.transform, -6f, 0f, 0f);
        m.bg = Make.Add<TintScript>(bg);
        GameObject stars = Make.Obj("CreditsStars", null, 0f, 0f, -2f);
        Make.Sprite(stars, "creditsStars");
        stars.SetActive(false);
        m.enableOnEnd = new[] { stars };
        m.disableOnEnd = new[] { trees };
        m.forceCameraObject = Make.Obj("FinalCamera", place.transform, -6f, 0f, 0f).transform;
        m.image = Make.Image("FinalBlack", w.canvas, 0f, 0f, 800f, 600f);
        m.image.color = new Color(0f, 0f, 0f, 0f);
        m.credits0 = Credits("Credits0", w.canvas, "Credits");
        m.credits1 = Credits("Credits1", w.canvas, "The End");
        m.lastScene = Make.Obj("FinalLastScene", place.transform, -8f, 0f, -0.1f);
        Make.Sprite(m.lastScene, "finalLastScene");
        m.lastScene.SetActive(false);
        m.enableToEndAfterCredits = Make.Obj("FinalLight", null, FinalPlace.x - 8f, FinalPlace.y, -0.2f);
        Make.Sprite(m.enableToEndAfterCredits, "finalLight");
        m.enableToEndAfterCredits.SetActive(false);
        Music(place, "creditsMusic", 120f);
        m.audioDreamBreathe = Music(Make.Obj("DreamBreathe", place.transform), "dreamBreathe", 10f);
        m.audioDreamBreathe.type = AudioType.Ambient;
        m.audioDreamBreathe.playOnAwake = true;

        ObjectPool strips = Make.Add<ObjectPool>(place);
        strips.poolType = ObjectPool.PoolType.Other;
        strips.NoOfObjects = 40;
        strips.objectPrefab = Asset("Strip", () =>
        {
            GameObject strip = Sprite("Strip", "strip");
            Make.Add<TintScript>(strip);
            Make.Add<ColorPicker>(strip);
            StripScript s = Make.Add<StripScript>(strip);
            s.xOffset = 15f;
            s.yOffset = 8f;
            return strip;
        });
        return devil;
    }

    static Transform Child(Transform parent, string name)
    {
        foreach (Transform t in parent) if (t.name == name) return t;
        return null;
    }

    static WelnoriaAudioSource Music(GameObject go, string clip, float seconds)
    {
        WelnoriaAudioSource a = Make.Add<WelnoriaAudioSource>(go);
        a.type = AudioType.Music;
        a.clips = new[] { Make.Clip(clip, seconds) };
        a.loop = true;
        a.playOnAwake = false;
        return a;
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
