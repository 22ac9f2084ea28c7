/// <summary>
/// Kind of an island container. Saved as an int (lastIslandPlayerWasOn). None is a small unnamed
/// island; randomNotDone marks random-map islands that are never stored as the last island.
/// </summary>
public enum Island {
    Home,
    Graveyard,
    Lonelyman,
    Busy,
    White,
    Green,
    Volcano,
    Cave,
    Final,
    CoopHome,
    None,
    FakeMainland,
    randomNotDone,
}
