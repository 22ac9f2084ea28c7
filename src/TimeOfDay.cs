/// <summary>
/// Part of the day, in the order Game.getTimeOfDay passes through them.
/// </summary>
public enum TimeOfDay {
    Morning,
    Noon,
    Afternoon,
    Evening,
    Night,
}
