// The start: what the story's sea and first island hold. The Graveyard (the first island) has fruit,
// coins and a bucket lying on it to be found; the route west from Home to the Final island has a sea
// event zone of every kind (SeaEvent under a SeaEventManager, as the story world places them), with
// the four red dragons and the final manta ray (GameState.finalMantaRay) just before the Final island.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Two fruits, a coin of 1 and one of 5, and a bucket to take to the boat, on the path up from the
    /// island's south beach (where a boat from Home lands).
    /// </summary>
    static void IslandGoods(IslandContainer island)
    {
        Transform t = island.transform;
        Copy(FruitPrefab, t, 0.2f, -10f, -0.1f).name = "Fruit";
        Copy(FruitPrefab, t, -0.2f, -8f, -0.1f).name = "Fruit";
        Copy(GoldPrefab(1), t, -0.2f, -9f, -0.1f).name = "Gold";
        Copy(GoldPrefab(5), t, 0.2f, -7f, -0.1f).name = "Gold";

        GameObject bucket = Sprite("FoundBucket", "bucket", t, 0f, -5.5f, -0.1f);
        Make.Add<TintScript>(bucket);
        Make.Circle(bucket, 0.5f, true);
        Make.Add<Interact>(bucket);
        AddToBoatItems item = Make.Add<AddToBoatItems>(bucket);
        item.boatItem = BoatItem.bucket;
        item.howManyBoatItems = 1;
        item.disappearAfterInteract = true;
        item.rippleColor = Clr.turquoise;
    }

    /// <summary>
    /// The story's sea event zones along the route west (one of each kind, 250 units apart), the four
    /// red dragons before the Final island and the final manta ray beyond them.
    /// </summary>
    static void StorySeaEvents(World w)
    {
        GameObject root = Make.Obj("SeaEvents");
        SeaEvent.SeaEventType[] route = {
            SeaEvent.SeaEventType.dolphins, SeaEvent.SeaEventType.waterBox, SeaEvent.SeaEventType.fishJumpy,
            SeaEvent.SeaEventType.crows, SeaEvent.SeaEventType.heatWave, SeaEvent.SeaEventType.deadBoat,
            SeaEvent.SeaEventType.killerWhale, SeaEvent.SeaEventType.storm, SeaEvent.SeaEventType.bigBird,
            SeaEvent.SeaEventType.dragonLandOnBoat, SeaEvent.SeaEventType.whirlpool, SeaEvent.SeaEventType.nothing,
        };
        int id = 0;
        for (int i = 0; i < route.Length; i++)
            SeaEventZone(root.transform, route[i], id++, new Vector3(-350f - 250f * i, 0f, 0f), 1f);
        SeaEventZone(root.transform, SeaEvent.SeaEventType.dragonRed, id++, new Vector3(-3550f, 0f, 0f), 4f);
        w.state.finalMantaRay = SeaEventZone(root.transform, SeaEvent.SeaEventType.mantaRay, id++, new Vector3(-3850f, 0f, 0f), 1f);
        Make.Add<SeaEventManager>(root);
    }

    /// <summary>A zone of radius 30 with its music (and, for the quiet zone, an ambient loop).</summary>
    static SeaEvent SeaEventZone(Transform parent, SeaEvent.SeaEventType type, int id, Vector3 position, float multiplier)
    {
        GameObject go = Make.Obj("SeaEvent_" + type, parent, position.x, position.y, 0f);
        Make.Circle(go, 30f, true);
        Sounds(go, AudioType.Music, new[] { Make.Clip("music_" + type, 30f) }).volume = 0.8f;
        SeaEvent e = Make.Add<SeaEvent>(go);
        e.type = type;
        e.id = id;
        e.multiplier = multiplier;
        if (type == SeaEvent.SeaEventType.nothing) e.ambient = Make.Clip("ambientOpenSea", 20f);
        return e;
    }
}
