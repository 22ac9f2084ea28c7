/// <summary>
/// Spells a player can know and cast. Values run from 0 with no gap: saves store one key per value
/// and GameState.LoadMagic reads them back by index up to the value count.
/// </summary>
public enum Magic {
    none,
    callBoat,
    callDolphins,
    changeWindEast,
    changeWindWest,
    changeWindNorth,
    changeWindSouth,
    noBreathing,
    walkSpeed,
    chaseAwayTrouble,
    lureFish,
}
