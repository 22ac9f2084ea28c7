// The start: the boat's engine and auto-control (the helm) and the fresh-water spring on the random
// map's home island. Every boat carries the item objects; BoatScript.setBoatItems shows as many as the
// static counts (noOfEngines, noOfAutoControls) allow, and those grow when the items are found or bought.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// An engine at the stern (it pushes the boat while a player aboard holds interact at it) and the
    /// auto-control beside it (interact takes the helm, the move input steers by the oars and engines).
    /// </summary>
    static void EngineAndHelm(BoatScript boat)
    {
        Transform t = boat.transform;

        GameObject engine = Usable("Engine", "engine0", t, 2.7f, -0.9f, 0.5f);
        Make.Add<WelnoriaAnimation>(engine).sprites = Make.Arts("engine", 3);
        Make.Add<Engine>(engine).speed = 2f;
        boat.engines = new[] { engine };

        GameObject helm = Usable("AutoControl", "autoControl0", t, 2.7f, 0.9f, 0.5f);
        Make.Add<WelnoriaAnimation>(helm).sprites = Make.Arts("autoControl", 2);
        Make.Add<BoatAutoControl>(helm);
        boat.autoControls = new[] { helm };
    }

    /// <summary>A spring on the island: holding interact drinks and fills the boat's bucket.</summary>
    static void Spring(IslandContainer island, float x, float y)
    {
        Make.Add<WaterSupply>(Usable("WaterSupply", "waterSupply", island.transform, x, y, 0.8f));
    }
}
