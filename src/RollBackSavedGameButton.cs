/*
 * Labels itself in English or Turkish. When pressed, it points the rollback slot selector at the
 * save chosen in saveSlotsButton, then opens the given menu through the parent MenuHandler.
 */
using UnityEngine;

public class RollBackSavedGameButton : MonoBehaviour
{
    private WelnoriaButton button;
    public SaveSlotsButton saveSlotsButton;
    public SaveSlotsButton rollBackSaveSlotsButton;

    public UnityEngine.UI.Text shortText;
    public GameObject menu;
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
            button.text.text = "Roll Back";
        }
        else if (Game.lang == Lang.TR)
        {
            button.text.text = "Geri Sar";
        }
        if (button.pressed)
        {
            // The rollback selector then reads keys of the form saveSlot<slot>:<n>: beneath that
            // save.
            rollBackSaveSlotsButton.InitRollBack(saveSlotsButton.GetComponent<WelnoriaPosNegButton>().currentValue);
            transform.parent.GetComponent<MenuHandler>().OpenMenu(menu);
        }
    }
}
