// The menu scene's saved-game browser: a "Saved Games" button on the main menu opens the slot
// browser (slot stepper, Load, Roll Back, Delete, Back); Roll Back opens the roll-back list of the
// chosen slot (stepper, Load, Back). Both lists stay active and hidden (CanvasGroup alpha 0) while
// another menu is shown, as MenuHandler expects, and turn the same preview figures, which are the
// menu scene's Game.players (SaveSlotsButton loads their looks through GameState.LoadAppearances).
using UnityEngine;

public static partial class Scenes
{
    static void SlotBrowser(Transform canvas, Game game, MenuHandler mainHandler)
    {
        // Preview figures: players in look only, so their PlayerScripts stay off.
        GameObject previewRoot = Make.Obj("SavedGamePreview", null, 0f, 1.5f, -1f);
        Person[] persons = new Person[4];
        game.players = new PlayerScript[4];
        for (int i = 0; i < 4; i++)
        {
            Person p = MenuPerson("Preview" + i, previewRoot.transform, 0f, 0f, Gender.male, Clr.blue);
            PlayerScript player = Make.Add<PlayerScript>(p.gameObject);
            player.enabled = false;
            game.players[i] = player;
            persons[i] = p;
            p.gameObject.SetActive(false);
        }

        MenuHandler slots = SubMenu("SaveSlotsMenu", canvas, -60f, 400f);
        MenuHandler rollBacks = SubMenu("RollBackMenu", canvas, -60f, 400f);

        SaveSlotsButton slotList = SlotList("SaveSlots", slots, persons);
        slotList.startButton = LoadButton("Load", slots);
        slotList.rollBackButton = MenuButtonAt(slots, "RollBackButton", "", -100f);
        RollBackSavedGameButton rollBack = Make.Add<RollBackSavedGameButton>(slotList.rollBackButton.gameObject);
        slotList.deleteButton = MenuButtonAt(slots, "DeleteButton", "", -150f);
        Make.Add<DeleteSavedGameButton>(slotList.deleteButton.gameObject).saveSlotsButton = slotList;
        slots.backButton = BackButton(slots, -200f);
        slots.pointer = 2;

        SaveSlotsButton rollBackList = SlotList("RollBackSlots", rollBacks, persons);
        rollBackList.startButton = LoadButton("RollBackLoad", rollBacks);
        rollBacks.backButton = BackButton(rollBacks, -100f);
        rollBacks.pointer = 2;
        rollBack.saveSlotsButton = slotList;
        rollBack.rollBackSaveSlotsButton = rollBackList;
        rollBack.menu = rollBacks.gameObject;

        WelnoriaButton open = Titled(MenuButtonAt(mainHandler, "SavedGamesButton", "", -80f), "Saved Games", "Kayıtlı Oyunlar");
        Opens(mainHandler, open, slots.gameObject);
    }

    /// <summary>The slot stepper with its SaveSlotsButton and the text under it; its arrows are buttons 0 and 1.</summary>
    static SaveSlotsButton SlotList(string name, MenuHandler menu, Person[] persons)
    {
        float y = 100f;
        WelnoriaPosNegButton stepper = Stepper(name, menu, 1, ref y);
        SaveSlotsButton list = Make.Add<SaveSlotsButton>(stepper.gameObject);
        list.shortText = Make.Text(name + "ShortText", menu.transform, "", 0f, 30f);
        list.persons = persons;
        return list;
    }

    static WelnoriaButton LoadButton(string name, MenuHandler menu)
    {
        WelnoriaButton b = MenuButtonAt(menu, name + "Button", "", -50f);
        Make.Add<StartSavedGameButton>(b.gameObject);
        return b;
    }

    static WelnoriaButton BackButton(MenuHandler menu, float y)
    {
        return MenuButtonAt(menu, menu.name + "BackButton", "Back", y);
    }
}
