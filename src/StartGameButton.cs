/*
 * Starts story mode by clearing full boat mode and debugModeGetResources before opening the
 * customization menu. Controllers are left as they are, because with one player the scene gives
 * every handler all input.
 */
using UnityEngine;

public class StartGameButton : MonoBehaviour
{
    private WelnoriaButton button;

    public UnityEngine.UI.Text shortText;
    // Use this for initialization
    void Start()
    {
        button = GetComponent<WelnoriaButton>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.lang == Lang.EN)
        {
            button.text.text = "Story Mode";
        }
        else if (Game.lang == Lang.TR)
        {
            button.text.text = "Hikaye Modu";
        }

        if (button.pressed)
        {
            Game.fullBoatMode = false;
            Game.debugModeGetResources = false;
            MenuSceneHandler.instance.OpenCustomizationMenu();
        }
    }
}
