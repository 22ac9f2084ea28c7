/*
 * Tracks which player may use this object and exposes per-frame flags: ed for a just-pressed
 * interaction and ing for a held one. Trigger callbacks count overlapping players and steer each
 * player's interactObject to the nearest suitable object. Update settles the count, tints the
 * object while a player or the mouse is over it, and evaluates input. ForceEd and ForceIng inject
 * a one-frame press that Update applies after its own evaluation.
 */
using UnityEngine;

public class Interact : MonoBehaviour {

    public bool doableWhileSleeping;
    public bool doableWhileSwimming = true;
    public bool tutorialOn = true;
    public PlayerScript player;
    public bool capturePlayer;
    public bool ed;
    public bool ing;
    public bool playerIsHere;
    public bool mouseIsHere;
    public bool mouseWasHere;
    public bool mouseWasHereEd;
    public bool edPossible;
    public TintScript tint;
    static Color colorWhenOn = new Color(0.5f, 1f, 0.5f);
    bool isOnColored;
    bool isOnColored2;
    int playerCount;
    int playerPerFrame;
    int playerCountDifferentCounter;
    public bool multiItemInteract;
    Rigidbody2D body;

    void Start() {
        if (tint == null) {
            tint = GetComponent<TintScript>();
        }
        playerCount = 0;
        playerPerFrame = 0;
        body = GetComponent<Rigidbody2D>();
        if (body != null) {
            body.sleepMode = RigidbodySleepMode2D.NeverSleep;
        }
    }

    void Update() {
        // Multi-item objects accept input even when the player targets something else, unless that
        // target captures the player.
        bool forceAblePlayerIInteractWith = multiItemInteract && (player == null || player.interactObject == null || !player.interactObject.capturePlayer);
        // playerPerFrame is counted by OnTriggerStay2D and cleared below. A higher count is taken
        // at once, but a lower one must hold for more than 15 consecutive frames before it
        // replaces playerCount.
        if (playerPerFrame != playerCount) {
            playerCountDifferentCounter++;
            if (playerCountDifferentCounter > 15 || playerPerFrame > playerCount) {
                playerCount = playerPerFrame;
                playerCountDifferentCounter = 0;
                calculatePlayerHere();
            }
        } else {
            playerCountDifferentCounter = 0;
        }
        playerPerFrame = 0;

        if (tint != null) {
            if (playerIsHere) {
                // Multiplying by colorWhenOn on entry and dividing on exit restores the original
                // tint, and the flags stop either step from repeating. Player and mouse highlights
                // stack: a red of 1 becomes 0.25 when both are on.
                if (!isOnColored) tint.selfColor = new Color(tint.selfColor.r * colorWhenOn.r, tint.selfColor.g * colorWhenOn.g, tint.selfColor.b * colorWhenOn.b, tint.selfColor.a * colorWhenOn.a);
                isOnColored = true;
            } else {
                if (isOnColored) tint.selfColor = new Color(tint.selfColor.r / colorWhenOn.r, tint.selfColor.g / colorWhenOn.g, tint.selfColor.b / colorWhenOn.b, tint.selfColor.a / colorWhenOn.a);
                isOnColored = false;
            }

            if (mouseIsHere) {
                if (!isOnColored2) tint.selfColor = new Color(tint.selfColor.r * colorWhenOn.r, tint.selfColor.g * colorWhenOn.g, tint.selfColor.b * colorWhenOn.b, tint.selfColor.a * colorWhenOn.a);
                isOnColored2 = true;
            } else {
                if (isOnColored2) tint.selfColor = new Color(tint.selfColor.r / colorWhenOn.r, tint.selfColor.g / colorWhenOn.g, tint.selfColor.b / colorWhenOn.b, tint.selfColor.a / colorWhenOn.a);
                isOnColored2 = false;
            }
        }
        // If the press is not also reported for a null target, it survives only when edPossible
        // was set by an earlier click on this object. That flag is consumed here; without it, both
        // the press and mouseWasHereEd are cleared.
        ed = player != null && (forceAblePlayerIInteractWith || player.interactObject == this) && player.justPressedInteract(this, false) && playerAble();
        if (ed && !player.justPressedInteract(null, false)) {
            if (edPossible) {
                edPossible = false;
            } else {
                ed = false;
                mouseWasHereEd = false;
            }
        }
        // A click while the cursor is shown records whether it hit this object, either directly or
        // through the player standing here under the mouse. Because the ed check has already run,
        // edPossible takes effect on the next frame.
        if (Cursor.visible && Game.mouseDown) {
            if (mouseIsHere || (playerIsHere && player != null && player.mouseIsHere)) {
                mouseWasHereEd = true;
                edPossible = true;
            } else {
                mouseWasHereEd = false;
            }
        }
        if (Cursor.visible && Game.mouse) {
            if (mouseIsHere || (playerIsHere && player != null && player.mouseIsHere)) {
                mouseWasHere = true;
            } else {
                mouseWasHere = false;
            }
        }
        ing = player != null && (forceAblePlayerIInteractWith || player.interactObject == this) && player.pressingInteract(this, false) && playerAble();
        // Forced flags are applied after normal evaluation, so they override it for exactly one
        // frame and then clear.
        if (forceEd) {
            ed = true;
            forceEd = false;
        }
        if (forceIng) {
            ing = true;
            forceIng = false;
        }
    }

    /// <summary>
    /// Checks the given player, or the stored one when none is passed. Fails if there is no player,
    /// the player is dead, or the player is swimming or sleeping where that is not allowed.
    /// </summary>
    public bool playerAble(PlayerScript p = null) {
        PlayerScript pl = p;
        if (p == null) {
            pl = player;
        }
        if (pl == null || pl.isDead || (pl.swimming && !doableWhileSwimming) || (pl.sleeping && !doableWhileSleeping)) {
            return false;
        }
        return true;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            playerCount++;
            // A capturing object keeps its current player; otherwise the latest entrant becomes
            // the player.
            if (player == null || !capturePlayer) {
                player = other.GetComponent<PlayerScript>();
            }
            calculatePlayerHere();
        }
    }

    void OnTriggerStay2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            playerPerFrame++;
            PlayerScript p = other.GetComponent<PlayerScript>();
            // A player with no target adopts this object. While no hold is in progress, the target
            // switches here if this object is nearer than the current target and that target does
            // not capture the player.
            if (p.interactObject == null) {
                p.interactObject = this;
            }
            if (player == null || !capturePlayer) {
                if (!ing) {
                    player = p;
                    if (player.interactObject != this && !player.interactObject.capturePlayer) {
                        float d1 = Geometry.lengthOfVector3(player.interactObject.transform.position - player.transform.position);
                        float d2 = Geometry.lengthOfVector3(transform.position - player.transform.position);
                        if (d2 < d1) {
                            player.interactObject = this;
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            // Clamped so the count never goes negative.
            playerCount--;
            if (playerCount < 0) {
                playerCount = 0;
            }
            PlayerScript p = other.GetComponent<PlayerScript>();
            // Only a non-capturing object clears the player's target on exit.
            if (p != null && p.interactObject == this && !capturePlayer) {
                p.interactObject = null;
            }
            calculatePlayerHere();
        }
    }

    void calculatePlayerHere() {
        playerIsHere = playerCount > 0;
    }

    void OnMouseEnter() {
        mouseIsHere = true;
    }

    void OnMouseStay() {
        mouseIsHere = true;
    }

    void OnMouseExit() {
        mouseIsHere = false;
    }

    public void Reset() {
        mouseWasHere = false;
        mouseWasHereEd = false;
    }

    bool forceEd;
    bool forceIng;

    /// <summary>
    /// Sets the player and queues ed for the next Update, bypassing both input and playerAble.
    /// </summary>
    public void ForceEd(PlayerScript p) {
        player = p;
        forceEd = true;
    }

    public void ForceIng(PlayerScript p) {
        player = p;
        forceIng = true;
    }
}
