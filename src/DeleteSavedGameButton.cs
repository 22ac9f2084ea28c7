using UnityEngine;

/// <summary>
/// Marks the save slot chosen in the slot browser as "deleted". The slot number is never reused
/// (GameState.getNextAvailableSaveSlot takes only "empty" slots), and the browser skips it.
/// </summary>
public class DeleteSavedGameButton : MonoBehaviour
{
    private WelnoriaButton button;

    /// <summary>
    /// Set by SaveSlotsButton to the slot it shows.
    /// </summary>
    public int saveSlot;
    /// <summary>
    /// The browser that shows the slot; it is counted again after a delete, so with no slot left
    /// it shows "No Saved Games" instead of looking for a slot that is not deleted.
    /// </summary>
    public SaveSlotsButton saveSlotsButton;

    void Start()
    {
        button = GetComponent<WelnoriaButton>();
    }

    void Update()
    {
        if (Game.lang == Lang.EN)
        {
            button.text.text = "Delete";
        }
        else if (Game.lang == Lang.TR)
        {
            button.text.text = "Sil";
        }

        if (button.pressed)
        {
            PlayerPrefs.SetString("saveSlot" + saveSlot + ":", "deleted");
            PlayerPrefs.Save();
            saveSlotsButton.Init();
        }
    }
}
