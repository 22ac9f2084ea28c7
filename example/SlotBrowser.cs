// The menu scene's saved-game browser: a "Saved Games" button on the main menu opens the slot
// browser (slot stepper, Load, Roll Back, Delete, Back); Roll Back opens the roll-back list of the
// chosen slot (stepper, Load, Back). Both lists stay active and hidden (CanvasGroup alpha 0) while
// another menu is shown, as MenuHandler expects, and turn the same preview figures, which are the
// menu scene's Game.players (SaveSlotsButton loads their looks through GameState.LoadAppearances).
using UnityEngine;
using UnityEngine.UI;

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

        mainHandler.gameObject.AddComponent<CanvasGroup>();
        MenuHandler slots = SubMenu("SaveSlotsMenu", canvas);
        MenuHandler rollBacks = SubMenu("RollBackMenu", canvas);

        SaveSlotsButton slotList = SlotList("SaveSlots", slots, persons);
        slotList.startButton = LoadButton("Load", slots);
        RollBackSavedGameButton rollBack = Make.Add<RollBackSavedGameButton>(MenuButtonIn(slots, "RollBack", -100f).gameObject);
        slotList.rollBackButton = rollBack.GetComponent<WelnoriaButton>();
        DeleteSavedGameButton delete = Make.Add<DeleteSavedGameButton>(MenuButtonIn(slots, "Delete", -150f).gameObject);
        delete.saveSlotsButton = slotList;
        slotList.deleteButton = delete.GetComponent<WelnoriaButton>();
        slots.backButton = BackButton(slots, -200f);
        slots.pointer = 2;

        SaveSlotsButton rollBackList = SlotList("RollBackSlots", rollBacks, persons);
        rollBackList.startButton = LoadButton("RollBackLoad", rollBacks);
        rollBacks.backButton = BackButton(rollBacks, -100f);
        rollBacks.pointer = 2;
        rollBack.saveSlotsButton = slotList;
        rollBack.rollBackSaveSlotsButton = rollBackList;
        rollBack.menu = rollBacks.gameObject;

        WelnoriaButton open = Make.Button("SavedGamesButton", mainHandler.transform, "", true, 0f, -80f);
        open.useTheseStrings = true;
        open.titleEN = "Saved Games";
        open.titleTR = "Kayıtlı Oyunlar";
        mainHandler.buttons.Add(open);
        System.Array.Resize(ref mainHandler.buttonMenus, mainHandler.buttons.Count);
        mainHandler.buttonMenus[mainHandler.buttons.Count - 1] = slots.gameObject;
    }

    /// <summary>A hidden menu that takes no input until another menu opens it.</summary>
    static MenuHandler SubMenu(string name, Transform canvas)
    {
        GameObject go = Make.Ui(name, canvas, 0f, -60f, 400f, 400f);
        go.AddComponent<CanvasGroup>().alpha = 0f;
        MenuHandler handler = Make.Add<MenuHandler>(go);
        handler.scriptsEnabled(false);
        return handler;
    }

    /// <summary>The slot stepper with its SaveSlotsButton and the text under it; its arrows are buttons 0 and 1.</summary>
    static SaveSlotsButton SlotList(string name, MenuHandler menu, Person[] persons)
    {
        float y = 100f;
        WelnoriaPosNegButton stepper = Stepper(name, menu.transform, menu, 1, ref y);
        SaveSlotsButton list = Make.Add<SaveSlotsButton>(stepper.gameObject);
        list.shortText = Make.Text(name + "ShortText", menu.transform, "", 0f, 30f);
        list.persons = persons;
        return list;
    }

    static WelnoriaButton LoadButton(string name, MenuHandler menu)
    {
        WelnoriaButton b = MenuButtonIn(menu, name, -50f);
        Make.Add<StartSavedGameButton>(b.gameObject);
        return b;
    }

    static WelnoriaButton BackButton(MenuHandler menu, float y)
    {
        WelnoriaButton b = MenuButtonIn(menu, menu.name + "Back", y);
        b.text.text = "Back";
        return b;
    }

    static WelnoriaButton MenuButtonIn(MenuHandler menu, string name, float y)
    {
        WelnoriaButton b = Make.Button(name + "Button", menu.transform, "", true, 0f, y);
        menu.buttons.Add(b);
        return b;
    }
}
