/*
 * When enabled with a player set, pauses game time and rebuilds the menu's buttons from that
 * player's known magic: old button children are destroyed, one button is made per spell, a cancel
 * button is appended, and all are stacked in a column. On disable, time resumes only if no sibling
 * under the same parent is still active, and the menu's scripts are turned off. Two static helpers
 * expand a wind spell into all four wind directions and total the known magic of every player.
 */
using UnityEngine;

public class MagicMenu : MonoBehaviour
{
    MenuHandler menu;
    public PlayerScript player;
    public GameObject buttonPrefab;
    public GameObject cancelButtonPrefab;

    void OnEnable()
    {
        if (player != null)
        {
            // Time stays frozen until OnDisable finds no other active sibling.
            Game.timeSpeed = 0;
            
            menu = GetComponent<MenuHandler>();
            menu.controller = player.controller;
            menu.controllerId = player.controllerId;
            // Buttons from an earlier opening are removed and the list is cleared, so reopening
            // doesn't stack duplicates.
            foreach (Transform t in transform)
                if (t.GetComponent<WelnoriaButton>() != null)
                    Destroy(t.gameObject);
            menu.buttons.Clear();

            for (int i = 0; i < player.knownMagic.Count; i++)
            {
                // Skipped entries make no button, so there can be fewer buttons than knownMagic
                // entries.
                if (player.knownMagic[i] == Magic.none)
                    continue;
                GameObject newButtonObj = Instantiate(buttonPrefab, transform.position, transform.rotation);
                newButtonObj.transform.SetParent(transform);
                MagicButton magicButton = newButtonObj.AddComponent<MagicButton>();
                magicButton.magic = player.knownMagic[i];

                menu.buttons.Add(newButtonObj.GetComponent<WelnoriaButton>());

                RectTransform rt = newButtonObj.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(24, 4);
            }
            GameObject cancelButtonObj = Instantiate(cancelButtonPrefab, transform.position, transform.rotation);
            cancelButtonObj.transform.SetParent(transform);
            menu.buttons.Add(cancelButtonObj.GetComponent<WelnoriaButton>());
            // Buttons are spaced 32 units downward in list order; with two spells they sit at 0,
            // -32, and the cancel button at -64.
            for (int i = 0; i < menu.buttons.Count; i++)
            {
                menu.buttons[i].transform.localPosition = Vector3.up * i * -32;
                menu.buttons[i].menuButton = true;
            }
            menu.scriptsEnabled(true);
            menu.pointer = -2;
        }
    }
    private void OnDisable()
    {
        bool isOnlyThis = true;
        // Time resumes only when every other child of the parent is inactive, so closing one of
        // several open menus keeps the game paused.
        foreach (Transform t in transform.parent)
        {
            if (t != transform && t.gameObject.activeSelf)
                isOnlyThis = false;
        }
        if (isOnlyThis)
            Game.timeSpeed = 1;
        // menu is set only when OnEnable built the buttons for a player.
        if (menu != null)
            menu.scriptsEnabled(false);
    }
    void Start()
    {
        
        
    }

    void Update()
    {

    }
    public static Magic[] batchOfMagicToLearn(Magic magicToLearn)
    {
        // Learning any one wind direction yields all four as a batch.
        if (magicToLearn == Magic.changeWindEast || magicToLearn == Magic.changeWindNorth ||
            magicToLearn == Magic.changeWindSouth || magicToLearn == Magic.changeWindWest)
            return new Magic[] {Magic.changeWindEast, Magic.changeWindNorth, Magic.changeWindSouth, Magic.changeWindWest};
        return new Magic[] {magicToLearn};
    }
    /// <summary>
    /// Sums the list lengths, so Magic.none entries are counted too.
    /// </summary>
    public static int numberOfKnownMagic()
    {
        int result = 0;
        for (int i = 0; i < Game.instance.players.Length; i++)
            if (Game.instance.players[i] != null)
                result += Game.instance.players[i].knownMagic.Count;
        return result;
    }
}
