using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character that talks when a player at it presses interact: its lines show one by one in a
/// text bubble, each press shows the next. A seller then offers its goods with a yes/no choice,
/// and a teacher gives its spell to the players who lack it. While any NPC talks the boat, the
/// needs and the automatic zoom are held (see noOfCurrentlyTalkingNPCs).
/// </summary>
public class NPC : MonoBehaviour {

    public enum TalkState {
        Idle,
        Talking,
        Offering,
        finished,
    }

    /// <summary>
    /// Idle until a talk starts; Talking while lines show, Offering while the yes/no choice shows.
    /// When a talk ends it goes back to Idle, or to finished with talkOnlyOnce, which keeps the NPC
    /// silent until it is given new lines.
    /// </summary>
    public TalkState talkState = TalkState.Idle;
    public bool talkOnlyOnce;

    public string[] linesEN = new string[0];
    public string[] linesTR = new string[0];

    /// <summary>
    /// Turns the NPC to face the player it talks to, or the player standing at it.
    /// </summary>
    public bool looksAtPlayer = true;

    // Selling. The offer follows the lines when the NPC is a seller and has something to sell:
    // its boat while unsold, else its boat items, else its resources. One sale costs costOfItem
    // gold and does not use up the stock.
    public bool isSeller;
    public List<ResourceType> resourceToSell = new List<ResourceType>();
    public List<BoatItem> boatItemToSell = new List<BoatItem>();
    public Transform boatToSell;
    public int costOfItem;
    public bool soldBoat;
    /// <summary>
    /// The seller's index in Game.NPCBoatSellers and its key in the saves.
    /// </summary>
    public int id;
    /// <summary>
    /// The offer line; when empty the NPC asks whether to buy it for costOfItem gold.
    /// </summary>
    public string linesOfferResourceEN;
    public string linesOfferResourceTR;
    /// <summary>
    /// Shown after a sale; with none the talk goes on to its end.
    /// </summary>
    public string[] linesAfterSaleEN;
    public string[] linesAfterSaleTR;

    // Teaching. A talk of an NPC with a spell ends with taughtMagic set; unless dontTeachMagic,
    // the spell is first given to the players who lack it.
    public Magic magicToTeach = Magic.none;
    public bool dontTeachMagic;
    public bool taughtMagic;

    /// <summary>
    /// Set when a talk started by forceTalk has ended, or by forceTalked.
    /// </summary>
    public bool forcedDone;

    public static List<NPC> currentlyTalkingNPCs;
    public static GameObject NPCTextPrefab;
    public static GameObject SellerTextPrefab;

    /// <summary>
    /// A sale fills each resource sold.
    /// </summary>
    const float ResourceAmountPerSale = 100f;
    /// <summary>
    /// Holding interact this long (unscaled seconds) skips the rest of the lines.
    /// </summary>
    const float SkipPeriod = 1f;
    static readonly Vector3 TextOffset = new Vector3(0f, 1.5f, -3f);

    enum Phase {
        Lines,
        Other,
        Teaching,
    }

    Interact interact;
    Person person;
    LoveInterest loveInterest;
    bool isSellerBeforeTalk;

    PlayerScript talkingPlayer;
    bool forced;
    Phase phase;
    string[] shownEN;
    string[] shownTR;
    int lineIndex;
    bool selectedYes;
    float lastMouseXScreen;
    bool linesChanged;

    NPCText bubble;
    bool bubbleFromPool;

    bool captureBefore;
    bool wasPressing;
    bool interactArmed = true;
    float skipTimer;

    void Start() {
        interact = GetComponent<Interact>();
        person = GetComponent<Person>();
        loveInterest = GetComponent<LoveInterest>();
    }

    void Update() {
        if (looksAtPlayer) {
            lookAtPlayer();
        }

        if (!isTalking()) {
            if (interact != null) {
                // ed is true for one frame per press; it must be seen false once after a talk
                // ends, so the press that ended it cannot start it again.
                if (!interact.ed) {
                    interactArmed = true;
                } else if (interactArmed && interact.enabled && talkState == TalkState.Idle && hasSomethingToSay()) {
                    startTalk(interact.player, false);
                }
            }
            return;
        }

        PlayerScript presser = pressingPlayer();
        bool pressed = presser != null && !wasPressing;
        wasPressing = presser != null;

        if (talkState == TalkState.Talking) {
            if (pressed) {
                skipTimer = 0f;
                nextLine();
            } else if (presser != null) {
                skipTimer += Game.dtPure;
                if (skipTimer >= SkipPeriod) {
                    skipTimer = 0f;
                    linesDone();
                }
            } else {
                skipTimer = 0f;
            }
        } else if (talkState == TalkState.Offering) {
            choose();
            if (pressed) {
                answer(selectedYes, presser);
            }
        }

        if (bubble != null) {
            refreshBubble();
        }
    }

    void OnDisable() {
        // A talk cut short leaves nothing behind: no bubble, no capture, no entry that would keep
        // the boat and the needs held.
        if (isTalking()) {
            endTalk(false);
        }
    }

    /// <summary>
    /// Counts the talking NPCs that still exist.
    /// </summary>
    public static int noOfCurrentlyTalkingNPCs() {
        int count = 0;
        for (int i = 0; i < currentlyTalkingNPCs.Count; i++) {
            if (currentlyTalkingNPCs[i] != null) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Starts a talk without an interact press. With a null player no one is bound: any player's
    /// press shows the next line, and the NPC speaks without its voice.
    /// </summary>
    public void forceTalk(PlayerScript player) {
        forcedDone = false;
        if (!isTalking()) {
            startTalk(player, true);
        }
        forced = true;
    }

    /// <summary>
    /// Counts the NPC as having had its forced talk.
    /// </summary>
    public void forceTalked() {
        forcedDone = true;
    }

    /// <summary>
    /// Takes new linesEN/linesTR. A talk in progress goes on from the first new line; otherwise the
    /// NPC can be talked to again.
    /// </summary>
    public void changeLines() {
        linesChanged = true;
        if (isTalking()) {
            showLines(linesEN, linesTR, Phase.Lines);
        } else {
            talkState = TalkState.Idle;
        }
    }

    public void changeResourceSellingLines(string[] linesEN, string[] linesTR, string linesOfferResourceEN, string linesOfferResourceTR, string[] linesAfterSaleEN, string[] linesAfterSaleTR) {
        this.linesEN = linesEN;
        this.linesTR = linesTR;
        this.linesOfferResourceEN = linesOfferResourceEN;
        this.linesOfferResourceTR = linesOfferResourceTR;
        this.linesAfterSaleEN = linesAfterSaleEN;
        this.linesAfterSaleTR = linesAfterSaleTR;
        changeLines();
    }

    /// <summary>
    /// Called for every talking NPC when the game pauses.
    /// </summary>
    public void HideBoxes() {
        if (bubble != null) {
            bubble.gameObject.SetActive(false);
        }
    }

    public void ShowBoxes() {
        if (bubble != null) {
            bubble.gameObject.SetActive(true);
        }
    }

    bool isTalking() {
        return talkState == TalkState.Talking || talkState == TalkState.Offering;
    }

    bool hasSomethingToSay() {
        return linesEN.Length > 0 || (isSeller && hasSomethingToSell());
    }

    bool hasSomethingToSell() {
        return (boatToSell != null && !soldBoat) || boatItemToSell.Count > 0 || resourceToSell.Count > 0;
    }

    void startTalk(PlayerScript player, bool forcedTalk) {
        talkingPlayer = player;
        forced = forcedTalk;
        isSellerBeforeTalk = isSeller;
        skipTimer = 0f;
        // The press that started the talk must be let go before it counts again.
        wasPressing = pressingPlayer() != null || !forcedTalk;

        // The bound player stays at the NPC until the talk ends.
        if (interact != null && player != null) {
            captureBefore = interact.capturePlayer;
            interact.capturePlayer = true;
        }
        if (loveInterest != null) {
            loveInterest.talking = true;
        }

        takeBubble();
        currentlyTalkingNPCs.Add(this);
        showLines(linesEN, linesTR, Phase.Lines);
    }

    void takeBubble() {
        ObjectPool pool = isSeller ? ObjectPool.sellerTextPool : ObjectPool.npcTextPool;
        Vector3 position = transform.position + TextOffset;
        GameObject go;
        if (pool != null) {
            go = pool.get(position);
            bubbleFromPool = true;
        } else {
            go = Instantiate(isSeller ? SellerTextPrefab : NPCTextPrefab, position, Quaternion.identity);
            // Same size as the pooled bubbles.
            go.transform.localScale = new Vector3(5, 5, 1);
            bubbleFromPool = false;
        }
        bubble = go.GetComponent<NPCText>();
        bubble.npc = this;
        if (Game.paused) {
            HideBoxes();
        }
    }

    void releaseBubble() {
        if (bubble == null) {
            return;
        }
        bubble.npc = null;
        bubble.gameObject.SetActive(false);
        if (!bubbleFromPool) {
            Destroy(bubble.gameObject);
        }
        bubble = null;
    }

    void showLines(string[] en, string[] tr, Phase newPhase) {
        phase = newPhase;
        shownEN = en;
        shownTR = tr;
        lineIndex = 0;
        talkState = TalkState.Talking;
        if (shownEN.Length == 0) {
            linesDone();
        } else {
            say();
        }
    }

    void nextLine() {
        lineIndex++;
        if (lineIndex < shownEN.Length) {
            say();
        } else {
            linesDone();
        }
    }

    /// <summary>
    /// After the NPC's own lines comes the offer; after those or any other lines, the teaching;
    /// then the talk ends.
    /// </summary>
    void linesDone() {
        if (phase == Phase.Lines && isSeller && hasSomethingToSell()) {
            talkState = TalkState.Offering;
            selectedYes = true;
            lastMouseXScreen = MousePosition.xScreen;
            say();
            return;
        }
        if (phase != Phase.Teaching && magicToTeach != Magic.none && !taughtMagic && !dontTeachMagic && !Game.instance.doesEveryoneKnowMagic(magicToTeach)) {
            teach();
            return;
        }
        endTalk(true);
    }

    void endTalk(bool completed) {
        releaseBubble();
        currentlyTalkingNPCs.Remove(this);
        if (interact != null && talkingPlayer != null) {
            interact.capturePlayer = captureBefore;
        }
        if (loveInterest != null) {
            loveInterest.talking = false;
        }
        // A seller whose offers were stopped during the talk (LoveInterest sets isSeller false)
        // sells again in the next talk if it still has stock.
        isSeller = isSellerBeforeTalk;
        if (completed) {
            // Set even when nothing was taught (dontTeachMagic, or everyone knew it), so the ones
            // waiting for it (SoulNPC) go on.
            if (magicToTeach != Magic.none) {
                taughtMagic = true;
            }
            if (forced) {
                forcedDone = true;
            }
        }
        forced = false;
        talkingPlayer = null;
        interactArmed = false;
        talkState = completed && talkOnlyOnce ? TalkState.finished : TalkState.Idle;
    }

    /// <summary>
    /// Yes buys (and tells the bartender), no declines; then the after-sale lines, the teaching or
    /// the end. A refused sale shows why and ends the talk.
    /// </summary>
    void answer(bool yes, PlayerScript presser) {
        PlayerScript buyer = talkingPlayer != null ? talkingPlayer : presser;
        phase = Phase.Other;
        linesChanged = false;
        bool sold = yes && sell(buyer);
        if (yes && !sold) {
            return;
        }
        if (loveInterest != null) {
            loveInterest.next(yes);
            // The bartender's answer comes as new lines.
            if (linesChanged) {
                return;
            }
        }
        if (sold && linesAfterSaleEN != null && linesAfterSaleEN.Length > 0) {
            showLines(linesAfterSaleEN, linesAfterSaleTR, Phase.Other);
            return;
        }
        linesDone();
    }

    /// <summary>
    /// Sells what the offer is for: the boat while unsold, else the boat items (if they all fit on
    /// the players' boat), else the resources.
    /// </summary>
    bool sell(PlayerScript buyer) {
        bool sellsBoat = boatToSell != null && !soldBoat;
        if (!sellsBoat && !boatItemsFit()) {
            showMessage("There is no room for it on your boat.", "Salında buna yer yok.");
            return false;
        }
        if (ResourceManager.gold < costOfItem) {
            showMessage("You don't have enough gold.", "Yeterince altının yok.");
            return false;
        }
        if (costOfItem > 0) {
            buyer.resourceManager.add(ResourceType.money, -costOfItem);
        }

        if (sellsBoat) {
            soldBoat = true;
            // The bought boat becomes the players' boat.
            BoatScript.instance = boatToSell.GetComponent<BoatScript>();
        } else if (boatItemToSell.Count > 0) {
            for (int i = 0; i < boatItemToSell.Count; i++) {
                BoatScript.addToItems(boatItemToSell[i], 1);
            }
        } else {
            for (int i = 0; i < resourceToSell.Count; i++) {
                buyer.resourceManager.add(resourceToSell[i], ResourceAmountPerSale);
            }
        }
        return true;
    }

    /// <summary>
    /// Whether the boat has room for every item sold, counting the copies of each item together.
    /// </summary>
    bool boatItemsFit() {
        for (int i = 0; i < boatItemToSell.Count; i++) {
            int count = 0;
            for (int j = 0; j < boatItemToSell.Count; j++) {
                if (boatItemToSell[j] == boatItemToSell[i]) {
                    count++;
                }
            }
            if (!BoatScript.instance.newItemWillFitBoat(boatItemToSell[i], count)) {
                return false;
            }
        }
        return true;
    }

    void showMessage(string en, string tr) {
        showLines(new string[] { en }, new string[] { tr }, Phase.Other);
    }

    /// <summary>
    /// Gives the spell (all four winds for a wind spell) to every living player who lacks it, and
    /// says so.
    /// </summary>
    void teach() {
        bool firstMagic = false;
        Magic[] batch = MagicMenu.batchOfMagicToLearn(magicToTeach);
        PlayerScript[] players = Game.instance.players;
        for (int i = 0; i < players.Length; i++) {
            PlayerScript p = players[i];
            if (p != null && p.gameObject.activeSelf && !p.isDead) {
                if (p.knownMagic.Count == 0) {
                    firstMagic = true;
                }
                for (int j = 0; j < batch.Length; j++) {
                    if (!p.doIKnowMagic(batch[j])) {
                        p.knownMagic.Add(batch[j]);
                        GameState.SaveMagic(p, batch[j]);
                    }
                }
            }
        }
        // The magic tutorial shows once the soul that taught the first spell has faded.
        if (firstMagic) {
            SoulNPC.setMagicTutorialActive = true;
        }

        bool everySpellKnown = true;
        foreach (Magic m in Enum.GetValues(typeof(Magic))) {
            if (m != Magic.none && !Game.instance.doesEveryoneKnowMagic(m)) {
                everySpellKnown = false;
                break;
            }
        }
        if (everySpellKnown) {
            Achievement.Get(Achievement.masterMagician).Achieve(false);
        }

        showLines(
            new string[] { "You learned " + MagicButton.magicName(Lang.EN, magicToTeach, true) + "!" },
            new string[] { MagicButton.magicName(Lang.TR, magicToTeach, true) + " büyüsünü öğrendin!" },
            Phase.Teaching);
    }

    /// <summary>
    /// The bound player's press, or with no bound player the first living player's.
    /// </summary>
    PlayerScript pressingPlayer() {
        if (talkingPlayer != null) {
            return talkingPlayer.pressingInteract() ? talkingPlayer : null;
        }
        PlayerScript[] players = Game.instance.players;
        for (int i = 0; i < players.Length; i++) {
            if (players[i] != null && players[i].gameObject.activeSelf && players[i].pressingInteract()) {
                return players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Left picks yes and right picks no; a moved mouse picks the side of the bubble it is on.
    /// </summary>
    void choose() {
        float axis = 0f;
        if (talkingPlayer != null) {
            axis = talkingPlayer.horizontalAxisRaw;
        } else {
            PlayerScript[] players = Game.instance.players;
            for (int i = 0; i < players.Length && axis == 0f; i++) {
                if (players[i] != null && players[i].gameObject.activeSelf && !players[i].isDead) {
                    axis = players[i].horizontalAxisRaw;
                }
            }
        }
        if (axis < -0.5f) {
            selectedYes = true;
        } else if (axis > 0.5f) {
            selectedYes = false;
        }

        if (Cursor.visible && MousePosition.xScreen != lastMouseXScreen) {
            lastMouseXScreen = MousePosition.xScreen;
            selectedYes = MousePosition.x < bubble.transform.position.x;
        }
    }

    /// <summary>
    /// Plays the talking sound for each line shown; a talk forced without a player is silent.
    /// </summary>
    void say() {
        if (forced && talkingPlayer == null) {
            return;
        }
        WelnoriaAudioSource.PlayInstance(person != null ? AudioResources.instance.npcHuman : AudioResources.instance.npcDragon, AudioType.Effect, transform);
    }

    string currentLine() {
        bool tr = Game.lang == Lang.TR;
        if (talkState == TalkState.Offering) {
            string offer = tr ? linesOfferResourceTR : linesOfferResourceEN;
            if (!string.IsNullOrEmpty(offer)) {
                return offer;
            }
            return tr ? costOfItem + " altına almak ister misin?" : "Would you like to buy it for " + costOfItem + " gold?";
        }
        return tr ? shownTR[lineIndex] : shownEN[lineIndex];
    }

    void refreshBubble() {
        bubble.transform.position = transform.position + TextOffset;
        bubble.text.text = currentLine();

        bool offering = talkState == TalkState.Offering;
        bubble.skipText.SetActive(!offering);
        bubble.skipBar.transform.localScale = new Vector3(offering ? 0f : skipTimer / SkipPeriod, 1f, 1f);

        // Only the seller's bubble has the choice.
        if (bubble.imageYes != null) {
            bubble.imageYes.gameObject.SetActive(offering);
            bubble.imageNo.gameObject.SetActive(offering);
            bubble.textYes.gameObject.SetActive(offering);
            bubble.textNo.gameObject.SetActive(offering);
            bubble.textYes.text = Game.lang == Lang.TR ? "Evet" : "Yes";
            bubble.textNo.text = Game.lang == Lang.TR ? "Hayır" : "No";
            Color yes = bubble.imageYes.color;
            Color no = bubble.imageNo.color;
            bubble.imageYes.color = new Color(yes.r, yes.g, yes.b, selectedYes ? 1f : 0.3f);
            bubble.imageNo.color = new Color(no.r, no.g, no.b, selectedYes ? 0.3f : 1f);
        }
    }

    /// <summary>
    /// Turns toward the talking player, or the player standing at the NPC, at five times the angle
    /// left per second.
    /// </summary>
    void lookAtPlayer() {
        PlayerScript target = isTalking() ? talkingPlayer : null;
        if (target == null && interact != null && interact.playerIsHere) {
            target = interact.player;
        }
        if (target == null) {
            return;
        }
        float angle = Geometry.angleOfVector3(target.transform.position - transform.position);
        float dif = Geometry.differenceOfAnglesNegative(angle, transform.eulerAngles.z);
        transform.eulerAngles = Vector3.forward * (transform.eulerAngles.z + dif * Mathf.Min(1f, Game.dt * 5f));
    }
}
