/// <summary>
/// A person's gender, also used for the partner choice. Exactly two values, 0 and 1; saved as an int.
/// </summary>
public enum Gender {
    male,
    female,
}
