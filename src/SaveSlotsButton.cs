/*
 * Browses saved games stored in PlayerPrefs under keys built from saveSlot, rollBackString, an
 * index and a colon. The value exists marks a playable slot, deleted marks a removed one, and a
 * missing key ends the list. With rollBackString empty it lists the main saves; after InitRollBack
 * it lists one save's rollback entries. Init counts the slots, Update hides the buttons that have
 * nothing to act on and fills the labels, and updateTexts skips deleted slots, publishes the
 * selection to GameState and reads the slot's details for the preview figures.
 */
using UnityEngine;

public class SaveSlotsButton : MonoBehaviour
{
    public string rollBackString;
    private int saveSlotIndexForRollBack;

    private WelnoriaPosNegButton button;

    public UnityEngine.UI.Text shortText;
    public WelnoriaButton startButton;
    private StartSavedGameButton startSavedGameButton;
    public WelnoriaButton deleteButton;
    private DeleteSavedGameButton deleteSavedGameButton;
    public WelnoriaButton rollBackButton;
    public int maxSlot;
    private MenuHandler menu;

    private Island lastIsland;
    private int noOfPlayers;
    private bool fullBoatMode;
    private int dayCount;
    private TimeOfDay timeOfDay;

    public Person[] persons;

    /// <summary>
    /// Static, so every instance shares it; its effect is described at the end of Update.
    /// </summary>
    private static bool personsVisible;
    // Use this for initialization
    void Awake()
    {
        rollBackString = string.Empty;
    }

    void Start()
    {
        menu = transform.parent.GetComponent<MenuHandler>();
        button = GetComponent<WelnoriaPosNegButton>();
        button.positiveButton.text.text = ">";
        button.negativeButton.text.text = "<";
        startSavedGameButton = startButton.GetComponent<StartSavedGameButton>();
        if (deleteButton != null)
        {
            deleteSavedGameButton = deleteButton.GetComponent<DeleteSavedGameButton>();
        }
        Init();
    }

    public void Init()
    {
        // Counts keys from index 0 up to the first missing one. With slot 0 exists, slot 1 deleted
        // and slot 2 missing, maxSlot ends at 1. If none of the counted slots reads exists,
        // maxSlot is -1 and the selector's range is left unchanged.
        maxSlot = -1;
        bool noSlot = true;
        while (PlayerPrefs.GetString("saveSlot" + rollBackString + (maxSlot + 1) + ":", "empty") != "empty")
        {
            if (PlayerPrefs.GetString("saveSlot" + rollBackString + (maxSlot + 1) + ":", "empty") == "exists")
            {
                noSlot = false;
            }
            maxSlot++;
        }
        if (noSlot)
        {
            maxSlot = -1;
        }
        if (maxSlot >= 0)
        {
            button.maxValue = maxSlot;
        }
    }

    public void InitRollBack(int saveSlotIndex)
    {
        // Parent slot 2 gives rollBackString 2:, so the keys read become saveSlot2:0:,
        // saveSlot2:1: and so on.
        rollBackString = saveSlotIndex + ":";
        saveSlotIndexForRollBack = saveSlotIndex;
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (menu.scriptEnabled)
        {
            // Start, and with it delete, is hidden when there are no slots or the current one is
            // not marked exists.
            startButton.hideButton = maxSlot == -1 || PlayerPrefs.GetString("saveSlot" + rollBackString + button.currentValue + ":", "empty") != "exists";
            if (deleteButton != null)
            {
                deleteButton.hideButton = startButton.hideButton;
            }
            if (rollBackButton != null)
            {
                // Roll Back also needs the save's first rollback entry, saveSlot<n>:0:, to exist.
                rollBackButton.hideButton = startButton.hideButton || PlayerPrefs.GetString("saveSlot" + rollBackString + button.currentValue + ":" + 0 + ":", "empty") != "exists";
            }
            if (maxSlot > -1)
            {
                updateTexts();
                if (Game.lang == Lang.EN)
                {
                    string saveOrRollBack = "Save Slot: ";
                    if (rollBackString != string.Empty)
                    {
                        saveOrRollBack = "Roll Back Slot: ";
                    }
                    // Slots are shown 1-based, so index 0 reads as slot 1.
                    button.text.text = saveOrRollBack + (button.currentValue + 1);
                    shortText.text = saveOrRollBack + (button.currentValue + 1) + "\n" +
                    (fullBoatMode ? ("Random Mode   " + noOfPlayers + " Player" + (noOfPlayers > 1 ? "s" : string.Empty)) : "Story Mode") + "\n" +
                        MapIsland.islandToString(Game.lang, lastIsland, fullBoatMode) + "\n" +
                    "Day " + dayCount + "   " + Game.getTimeOfDayString(timeOfDay);
                }
                else if (Game.lang == Lang.TR)
                {
                    string saveOrRollBack = "Kayıtlı Oyun: ";
                    if (rollBackString != string.Empty)
                    {
                        saveOrRollBack = "Geri Sarılacak Oyun: ";
                    }
                    button.text.text = saveOrRollBack + (button.currentValue + 1);
                    shortText.text = saveOrRollBack + (button.currentValue + 1) + "\n" +
                    (fullBoatMode ? ("Rastgele Mod   " + noOfPlayers + " Oyuncu") : "Hikaye Modu") + "\n" +
                        MapIsland.islandToString(Game.lang, lastIsland, fullBoatMode) + "\n" +
                    dayCount + ". Gün   " + Game.getTimeOfDayString(timeOfDay);
                }
            }
            else
            {
                if (Game.lang == Lang.EN)
                {
                    button.text.text = "No Saved Games";
                    shortText.text = "You don't have a saved game";
                }
                else if (Game.lang == Lang.TR)
                {
                    button.text.text = "Kayıtlı Oyun Yok";
                    shortText.text = "Önceden kaydedilmiş bir oyununuz yok.";
                }
                for (int i = 0; i < persons.Length; i++)
                {
                    persons[i].gameObject.SetActive(false);
                }
            }
            // While the menu's scripts are disabled, the figures are hidden only if personsVisible
            // is already false. The first disabled frame after an enabled one leaves them in
            // place, and the next frame hides them. Because the flag is static, any instance still
            // enabled keeps setting it back to true.
            personsVisible = true;
        }
        else
        {
            if (!personsVisible)
            {
                for (int i = 0; i < persons.Length; i++)
                {
                    persons[i].gameObject.SetActive(false);
                }
            }
            personsVisible = false;
        }
    }

    private void updateTexts()
    {
        // Steps past deleted slots in the direction of the last press, wrapping at both ends. This
        // runs only when maxSlot is at least 0, which Init allows only if some slot up to maxSlot
        // reads exists, so the loop always has a slot to stop at.
        while (deleteButton != null && PlayerPrefs.GetString("saveSlot" + rollBackString + button.currentValue + ":", "empty") == "deleted")
        {

            if (button.lastPressedIncrease)
            {
                button.currentValue++;
                if (button.currentValue > maxSlot)
                {
                    button.currentValue = 0;
                }
            }
            else
            {
                button.currentValue--;
                if (button.currentValue < 0)
                {
                    button.currentValue = maxSlot;
                }
            }
        }
        string slotKey = "saveSlot" + rollBackString + button.currentValue + ":";
        // In the main list, the selected key is the save itself. In rollback mode, GameState keeps
        // the parent save's key plus the chosen rollback index; for example, parent 2 and entry 1
        // give saveSlot2: with index 1.
        if (rollBackString == string.Empty)
        {
            GameState.saveSlot = slotKey;
            GameState.saveRollBackIndex = -1;
        }
        else
        {
            GameState.saveSlot = "saveSlot" + saveSlotIndexForRollBack + ":";
            GameState.saveRollBackIndex = button.currentValue;
        }

        // Details come from the selected entry's own key, which in rollback mode is the rollback
        // entry rather than the parent save.
        noOfPlayers = PlayerPrefs.GetInt(slotKey + "noOfPlayers", 1);
        fullBoatMode = PlayerPrefs.GetInt(slotKey + "fullBoatMode", 0) == 1;
        startSavedGameButton.randomMap = PlayerPrefs.GetInt(slotKey + "randomMap", 0) == 1;
        if (deleteSavedGameButton != null)
        {
            deleteSavedGameButton.saveSlot = button.currentValue;
        }

        if (fullBoatMode)
        {
            // The fallback island depends on the mode: None in full boat mode, FakeMainland in
            // story mode.
            lastIsland = (Island)PlayerPrefs.GetInt(slotKey + "lastIslandPlayerWasOn", (int)Island.None);
        }
        else
        {
            lastIsland = (Island)PlayerPrefs.GetInt(slotKey + "lastIslandPlayerWasOn", (int)Island.FakeMainland);
        }
        float timePassed = PlayerPrefs.GetFloat(slotKey + "time", 0);
        // Time is rounded to whole days and then made 1-based, so 2.6 day lengths round to 3 and
        // show as day 4.
        dayCount = Mathf.RoundToInt(timePassed / Game.dayLength) + 1;
        timeOfDay = Game.getTimeOfDay(timePassed);

        // Centres the figures 2 units apart: three players give left = -2 and positions -2, 0 and
        // 2.
        float left = -2f * (noOfPlayers - 1) / 2f;
        for (int i = 0; i < persons.Length; i++)
        {
            if (noOfPlayers > i)
            {
                persons[i].gameObject.SetActive(true);
                persons[i].transform.localPosition = new Vector3(left + 2f * i, persons[i].transform.localPosition.y, persons[i].transform.localPosition.z);
                GameState.LoadAppearances();
            }
            else
            {
                persons[i].gameObject.SetActive(false);
            }
            // Every figure, shown or hidden, turns 20 degrees per unit of Game.dt about its z
            // axis.
            persons[i].transform.eulerAngles -= Vector3.forward * 20 * Game.dt;
        }
    }
}
