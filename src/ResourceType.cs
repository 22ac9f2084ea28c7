/// <summary>
/// A player need or the shared stock that ResourceManager adds to and fades in.
/// </summary>
public enum ResourceType {
    hunger,
    thirst,
    energy,
    breath,
    water,
    money,
}
