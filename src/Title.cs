/*
 * Fades the title out while any key is held or any player's raw movement axis is nonzero, and
 * destroys it once alpha reaches zero.
 */
using UnityEngine;

public class Title : MonoBehaviour {

    TintScript tint;

	void Start () {
        tint = GetComponent<TintScript>();
	}
	
	void Update () {
        bool anyInput = Input.anyKey;
        if (!anyInput) {
            for (int i = 0; i < Game.instance.players.Length; i++) {
                if (Game.instance.players[i] != null) {
                    if(Game.instance.players[i].horizontalAxisRaw!=0 || Game.instance.players[i].verticalAxisRaw!=0){
                        anyInput = true;
                        break;
                    }
                }
            }
        }
        if (anyInput) {
            // Alpha drops 1.5 per second, so an opaque title vanishes after about two-thirds of a
            // second of input. Fading pauses when input stops.
            tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, tint.selfColor.a - 1.5f * Game.dt);
            if (tint.selfColor.a <= 0) {
                Destroy(gameObject);
            }
        }
	}
}
