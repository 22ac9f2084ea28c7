/// <summary>
/// Arm shape of a person; indexes the arm sprite arrays and is saved as an int. normal leaves the
/// animator speed unchanged.
/// </summary>
public enum ArmType {
    normal,
    fat,
    longg,
    dot,
}
