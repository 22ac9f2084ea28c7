/*
 * Keeps its own resIndex into Screen.resolutions rather than the button's currentValue. It applies
 * a new resolution as soon as an arrow is pressed, keeping the current full-screen setting. Input
 * is read only while the parent MenuHandler has scripts enabled.
 */
using UnityEngine;

/// <summary>
/// Selector cycling through Screen.resolutions, showing the chosen one and applying it.
/// </summary>
public class ResolutionsSetButton : MonoBehaviour
{
    private WelnoriaPosNegButton button;
    private int maxIndex;
    private MenuHandler menu;

    public int resIndex;

    private void Start()
    {
        menu = transform.parent.GetComponent<MenuHandler>();
        button = GetComponent<WelnoriaPosNegButton>();
        button.positiveButton.text.text = ">";
        button.negativeButton.text.text = "<";
        maxIndex = Screen.resolutions.Length - 1;
        button.maxValue = maxIndex;
        // Falls back to the last listed resolution when the current screen size matches none of
        // them.
        resIndex = Screen.resolutions.Length - 1;
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            if (Screen.resolutions[i].width == Screen.width && Screen.resolutions[i].height == Screen.height)
            {
                resIndex = i;
                break;
            }
        }
    }

    private void Update()
    {
        if (menu.scriptEnabled)
        {
            if (button.negativeButton.pressed)
            {
                resIndex--;
                if (resIndex < 0)
                {
                    // Wraps to the end: with five resolutions, pressing < at index 0 gives -1 + 5
                    // = 4.
                    resIndex += Screen.resolutions.Length;
                }
                Screen.SetResolution(Screen.resolutions[resIndex].width, Screen.resolutions[resIndex].height, Screen.fullScreen);
            }
            if (button.positiveButton.pressed)
            {
                resIndex++;
                if (resIndex >= Screen.resolutions.Length)
                {
                    // Wraps past the last entry back to 0.
                    resIndex = 0;
                }
                Screen.SetResolution(Screen.resolutions[resIndex].width, Screen.resolutions[resIndex].height, Screen.fullScreen);
            }
            if (Game.lang == Lang.EN)
            {
                button.text.text = "Resolution:\n" + Screen.resolutions[resIndex].width + "x" + Screen.resolutions[resIndex].height;
            }
            else if (Game.lang == Lang.TR)
            {
                button.text.text = "Çözünürlük:\n" + Screen.resolutions[resIndex].width + "x" + Screen.resolutions[resIndex].height;
            }
        }
    }
}
