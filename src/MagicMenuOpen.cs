using UnityEngine;

public class MagicMenuOpen : MonoBehaviour
{
    public static MagicMenuOpen instance;

    WelnoriaButton button;
    PlayerScript player;
    // Use this for initialization
    void Start()
    {
        instance = this;
        button = GetComponent<WelnoriaButton>();
    }

    // Update is called once per frame
	void Update ()
	{
	    // Picks the first living keyboard or mouse player; the field is null if none is found this
	    // frame.
	    player = null;
	    for (int i = 0; i < Game.instance.players.Length; i++)
	        if (Game.instance.players[i] != null && !Game.instance.players[i].isDead)
	            if (Game.instance.players[i].controller == PlayerScript.Controller.Keyboard || Game.instance.players[i].controller == PlayerScript.Controller.Mouse)
	            {
	                player = Game.instance.players[i];
	                break;
	            }

	    // The button hides while UI alpha is forced to zero, with no such player, with no known
	    // magic, or during a dream.
	    button.hideButton = Game.makeUiAlphaZero || player == null || player.knownMagic.Count == 0 || DreamsControl.isDreamActive;

        if (!button.hideButton && button.pressed)
	        player.handleMagicButton();
	}
}
