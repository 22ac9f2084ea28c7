using UnityEngine;
using UnityEngine.UI;

public class BuildText : MonoBehaviour
{

    static string s = string.Empty;

    /// <summary>
    /// Also runs in the editor so the label shows the stored text without entering play mode.
    /// </summary>
    void OnValidate()
    {
        GetComponent<Text>().text = s;
    }

    void Start()
    {
        GetComponent<Text>().text = s;
    }
}
