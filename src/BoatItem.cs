/// <summary>
/// Items a boat can carry, counted in BoatScript.
/// </summary>
public enum BoatItem {
    binocular,
    bucket,
    engine,
    fishingRod,
    ladder,
    map,
    oar,
    sleep,
    windrose,
    autoControl,
}
