/// <summary>
/// Body shape of a person; indexes the body sprite arrays and is saved as an int. normal leaves the
/// animator speed unchanged.
/// </summary>
public enum BodyType {
    normal,
    fat,
}
