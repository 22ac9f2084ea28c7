/*
 * Loads the save chosen in SaveSlotsButton, which sets GameState.saveSlot and this button's
 * randomMap while a slot is shown. A random map loads level 3 and any other save loads level 2,
 * matching the new-game mapping.
 */
using UnityEngine;

public class StartSavedGameButton : MonoBehaviour
{
    private WelnoriaButton button;

    public UnityEngine.UI.Text shortText;

    public bool randomMap;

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
            button.text.text = "Load";
        }
        else if (Game.lang == Lang.TR)
        {
            button.text.text = "Yükle";
        }

        if (button.pressed)
        {
            Game.levelToLoad = randomMap ? 3 : 2;
            Game.setupLoadingScreen();
        }
    }
}
