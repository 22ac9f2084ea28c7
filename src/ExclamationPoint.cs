using UnityEngine;

/// <summary>
/// The exclamation mark shown over a character; Game loads its prefab once from Resources.
/// </summary>
public class ExclamationPoint : MonoBehaviour {

    public static GameObject prefab;
}
