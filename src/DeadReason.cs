/// <summary>
/// Why a player died; Game.deadScreen picks the text and the load type from it.
/// </summary>
public enum DeadReason {
    None,
    Hunger,
    Thirst,
    Breath,
    Fire,
    KillerWhale,
    Nap,
}
