/// <summary>
/// How GameState.Load restores after a death: the last save (None) or the "dead" slot with a
/// wake-up twist.
/// </summary>
public enum LoadType {
    None,
    WakeUpNearIsland,
    WakeUpWithGhostOnBoat,
    WakeUpOnBoatAfterRedDragons,
}
