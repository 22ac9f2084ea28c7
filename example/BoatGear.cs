// The start: the boat's places for a fishing rod and binoculars. Every boat carries them; the item
// counts (BoatScript.noOfFishingRods, noOfBinoculars: bought or found) decide whether they show.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The rod on the right side, its tip reaching out over the water; the binoculars at the stern.</summary>
    static void BoatGear(Transform boat, BoatScript script)
    {
        script.fishingRods = new[] { FishingRodObject(boat) };
        script.binoculars = new[] { BinocularsObject(boat) };
    }

    /// <summary>
    /// A fishing rod: the rod (Interact, its reel sound and the FishingRod with its line), the aim
    /// marker shown while aiming, and the box at the hook that tells which fish bite (tag CatchFish).
    /// The rod points along its angle + 180°, here out of the boat's right side.
    /// </summary>
    static GameObject FishingRodObject(Transform boat)
    {
        GameObject go = Sprite("FishingRod", "fishingRod", boat, 1.2f, -1.0f, -0.1f);
        go.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        Make.Add<TintScript>(go);
        Make.Circle(go, 0.5f, true);
        Make.Add<Interact>(go);
        Sounds(go, AudioType.Effect, Make.Clips("fishingRodReel", 1, 2f));
        FishingRod rod = Make.Add<FishingRod>(go);
        rod.line = go.AddComponent<LineRenderer>();
        rod.line.positionCount = 2;
        rod.line.enabled = false;

        GameObject aim = Make.Obj("FishingRodAim", go.transform, 0f, 0f, -0.5f);
        rod.aim = Make.Sprite(aim, "fishingAim");
        aim.SetActive(false);

        GameObject box = Make.Obj("fishCatchingCollisionBox", go.transform, 0f, 0f, 0f);
        box.tag = "CatchFish";
        Make.Circle(box, FishCatchingCollisionBox.FISH_MAX_LENGTH_TO_CATCH, true);
        rod.fishCatchingCollisionBox = Make.Add<FishCatchingCollisionBox>(box);
        return go;
    }

    /// <summary>Binoculars: an Interact that opens the binocular view, looking along the boat's stern.</summary>
    static GameObject BinocularsObject(Transform boat)
    {
        GameObject go = Sprite("Binoculars", "binoculars", boat, -2.5f, 0.6f, -0.1f);
        Make.Add<TintScript>(go);
        Make.Circle(go, 0.5f, true);
        Make.Add<Interact>(go);
        Make.Add<Binoculars>(go);
        return go;
    }
}
