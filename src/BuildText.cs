/*
 * Writes the static text into the attached UI Text both when the component is validated in the
 * editor and on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildText : MonoBehaviour
{

    static string text = string.Empty;

    void OnValidate()
    {
        GetComponent<Text>().text = text;
    }

    void Start()
    {
        GetComponent<Text>().text = text;
    }
}
