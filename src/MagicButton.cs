/*
 * Drives one spell button in the magic menu, repainting its label and tint every frame and, when
 * pressed, recording analytics, paying one picked-up soul point and casting the spell. The static
 * methods are shared lookups: callMagic applies a spell's effect, magicName gives its display
 * text, and magicColor and magicColorDark give its palette colors. Start must run before Update so
 * the button field is set. The object also needs a parent carrying MagicMenu, because a press
 * reads the player from that menu and then hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MagicButton : MonoBehaviour {
	public Magic magic;
	/// <summary>
	/// Found in Start on the same GameObject and used in Update without a null check, so that
	/// component must be present.
	/// </summary>
	WelnoriaButton button;

	/// <summary>
	/// Length of the wind vector set by the four wind spells; east, for example, gives (1, 0, 0).
	/// </summary>
	const float WindLength = 1f;
	
	void Start() {
		button = GetComponent<WelnoriaButton>();
	}

	/// <summary>
	/// Re-reads the name and color every frame, so changes to magic or Game.lang show at once. The
	/// image keeps its current alpha, so only its RGB is replaced.
	/// </summary>
	void Update() {
		Color c = magicColorDark(magic);
		button.text.text = magicName( Game.lang, magic );
		button.image.color = new Color( c.r, c.g, c.b, button.image.color.a );

		if (button.pressed) {
			// Assumes the button is a direct child of an object with a MagicMenu component.
			var menu = transform.parent.GetComponent<MagicMenu>();
			var player = menu.player;

			if (player == null) {
				Debug.LogWarning( "this is weird" );
			}

            // Both events use the English name, so event keys stay the same in every language.
            // They fire before the soul point check, so a press with no points is still recorded.
            WelnoriaAnalytics.CustomEvent("magicCasted", new Dictionary<string, object> {
                { "magicType", magicName( Lang.EN, magic ) },
                { "saveSlot", GameState.saveSlot },
                { "time", Game.time },
                { "fullBoatMode", Game.fullBoatMode },
                { "noOfPlayers", Game.noOfPlayers }
            });
            WelnoriaAnalytics.GameAnalyticsEvent("magicCasted:" + magicName( Lang.EN, magic ), Game.time);

            // Each cast costs exactly one picked-up soul point. With none, no spell runs and the
            // no-soul-points alert timer is filled to its maximum instead.
            if (SoulPointsParent.countPickedUpSoulPoints() > 0) {
                SoulPointsParent.destroyPickedUpSoulPoints(1);
                GameState.numSoulPointsSpentOnMagic++;

                // The counter is not reset here, so Achieve is called on the 10th paid cast and on
                // every later one.
                if (GameState.numSoulPointsSpentOnMagic >= 10) {
                    Achievement.Get(Achievement.noviceMagician).Achieve(false);
                }

                callMagic(magic, player);
            } else {
                ResourceManager.alertNoSoulPointsTimer = ResourceManager.AlertNoSoulPointsMax;
            }

            // The menu closes whether or not the spell was paid for.
            menu.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Magic.none and any value without a case do nothing, with no flash or shake. Every other case
	/// ends with the same white flash and a 0.5/0.5 screen shake.
	/// </summary>
	public static void callMagic( Magic magic, PlayerScript player ) {
		switch(magic) {
		case( Magic.none ): {
			break;
		}
		case( Magic.callBoat ): {
			if (BoatScript.instance != null) {
				// The boat moves to the player unless the player is closer to the nearest island
				// than a random 15 to 20 units. In that case it is pushed out along the
				// island-to-player direction to exactly that distance. For example, with the
				// player 8 units east of the island and dist 17, the boat lands 17 units east of
				// the island. The flash and shake still happen when no boat exists.
				var island = IslandsControl.GetClosestIsland( false, 15f );
				float dist = Random.Range( 15f, 20f );

				if (Geometry.lengthOfVector3( player.transform.position - island.position ) < dist) {
					var pos = island.position + Geometry.normalizeVector3( player.transform.position - island.position, dist );
					// Only x and y reach the 2D rigidbody; z is dropped.
					BoatScript.instance.body.position = new Vector2( pos.x, pos.y );
				} else {
					BoatScript.instance.body.position = new Vector2( player.transform.position.x, player.transform.position.y );
				}
			}
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
		case( Magic.callDolphins ): {
			SeaEvent.randomInstance.callEvent( SeaEvent.SeaEventType.dolphins );
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
		case( Magic.changeWindEast ): {
			Game.instance.windVector = Vector3.right * MagicButton.WindLength;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
		case( Magic.changeWindWest ): {
			Game.instance.windVector = Vector3.left * MagicButton.WindLength;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
		case( Magic.changeWindNorth ): {
			Game.instance.windVector = Vector3.up * MagicButton.WindLength;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
		case( Magic.changeWindSouth ): {
			Game.instance.windVector = Vector3.down * MagicButton.WindLength;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
		case( Magic.noBreathing ): {
			// Writes 0f into a field on this player, whereas the two Game-wide spells below store
			// 15f in static fields.
			player.noBreathingMagic = 0f;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
		case( Magic.walkSpeed ): {
			player.moveFasterMagic = 0f;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
			break;
		}
        case (Magic.chaseAwayTrouble): {
            // A static field, so the value is shared game-wide rather than held per player.
            Game.magicChaseAwayTrouble = 15f;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
            break;
        }
        case (Magic.lureFish): {
            Game.magicLureFish = 15f;
			CameraScript.flashColor( Color.white );
			CameraScript.AddScreenShake( 0.5f, 0.5f ); 
            break;
        }
		}
	}

	/// <summary>
	/// Only EN and TR have text, so any other language, and any unlisted spell, returns
	/// string.Empty. generalName changes only the four wind spells, giving them one shared name
	/// without a direction.
	/// </summary>
	public static string magicName( Lang lang, Magic magic, bool generalName = false ) {
		string text = string.Empty;

		switch(magic) {
		case( Magic.none ): {
			if (lang == Lang.EN) text = "ERROR";
			else if (lang == Lang.TR) text = "HATA";
			break;
		}
		case( Magic.callBoat ): {
			if (lang == Lang.EN) text = "Call Boat";
			else if (lang == Lang.TR) text = "Salı Çağırma";
			break;
		}
		case( Magic.callDolphins ): {
			if (lang == Lang.EN) text = "Call Dolphins";
			else if (lang == Lang.TR) text = "Yunus Çağırma";
			break;
		}
		case( Magic.changeWindEast ): {
			if (lang == Lang.EN) {
				if (generalName) text = "Create Breeze";
				else text = "Create Breeze To East";
			}
			else if (lang == Lang.TR) {
				if (generalName) text = "Rüzgar Yaratma";
				else text = "Doğuya Rüzgar Yaratma";
			}
			break;
		}
		case( Magic.changeWindWest ): {
			if (lang == Lang.EN) {
				if (generalName) text = "Create Breeze";
				else text = "Create Breeze To West";
			}
			else if (lang == Lang.TR) {
				if (generalName) text = "Rüzgar Yaratma";
				else text = "Batıya Rüzgar Yaratma";
			}
			break;
		}
		case( Magic.changeWindNorth ): {
			if (lang == Lang.EN) {
				if (generalName) text = "Create Breeze";
				else text = "Create Breeze To North";
			}
			else if (lang == Lang.TR) {
				if (generalName) text = "Rüzgar Yaratma";
				else text = "Kuzeye Rüzgar Yaratma";
			}
			break;
		}
		case( Magic.changeWindSouth ): {
			if (lang == Lang.EN) {
				if (generalName) text = "Create Breeze";
				else text = "Create Breeze To South";
			}
			else if (lang == Lang.TR) {
				if (generalName) text = "Rüzgar Yaratma";
				else text = "Güneye Rüzgar Yaratma";
			}
			break;
		}
		case( Magic.noBreathing ): {
			if (lang == Lang.EN) text = "No Breathing";
			else if (lang == Lang.TR) text = "Nefessiz Olma";
			break;
		}
		case( Magic.walkSpeed ): {
			if (lang == Lang.EN) text = "Run Faster";
			else if (lang == Lang.TR) text = "Hızlı Koşma";
			break;
		}
        case (Magic.chaseAwayTrouble): {
			if (lang == Lang.EN) text = "Chase Away Trouble";
			else if (lang == Lang.TR) text = "Belayı Kovma";
            break;
        }
        case (Magic.lureFish): {
			if (lang == Lang.EN) text = "Lure Fish";
			else if (lang == Lang.TR) text = "Balık Çağır";
            break;
        }
		}

		return text;
	}

	/// <summary>
	/// All four wind directions share one color, and none or unlisted values fall through to black.
	/// magicColorDark below uses the same mapping with dark variants, and only the dark one is used
	/// by Update.
	/// </summary>
	public static Color magicColor( Magic magic ) {
		switch(magic) {
		case( Magic.callBoat ): {
			return Colorr.read( Clr.orange );
		}
		case( Magic.callDolphins ): {
			return Colorr.read( Clr.grey );
		}
		case( Magic.changeWindEast ):
		case( Magic.changeWindWest ):
		case( Magic.changeWindNorth ):
		case( Magic.changeWindSouth ): {
			return Colorr.read( Clr.yavruagzi );
		}
		case( Magic.noBreathing ): {
			return Colorr.read( Clr.red );
		}
		case( Magic.walkSpeed ): {
			return Colorr.read( Clr.yellow );
		}
        case (Magic.chaseAwayTrouble): {
            return Colorr.read( Clr.turquoise );
        }
        case (Magic.lureFish): {
            return Colorr.read( Clr.nightBlue );
        }
		}
		
		return Color.black;
	}

	public static Color magicColorDark( Magic magic ) {
		switch(magic) {
		case( Magic.callBoat ): {
			return Colorr.read( Clr.orangeDark );
		}
		case( Magic.callDolphins ): {
			return Colorr.read( Clr.greyDark );
		}
		case( Magic.changeWindEast ):
		case( Magic.changeWindWest ):
		case( Magic.changeWindNorth ):
		case( Magic.changeWindSouth ): {
			return Colorr.read( Clr.yavruagziDark );
		}
		case( Magic.noBreathing ): {
			return Colorr.read( Clr.redDark );
		}
		case( Magic.walkSpeed ): {
			return Colorr.read( Clr.yellowDark );
		}
        case (Magic.chaseAwayTrouble): {
            return Colorr.read( Clr.turquoiseDark );
        }
        case (Magic.lureFish): {
            return Colorr.read( Clr.nightBlueDark );
        }
		}
		
		return Color.black;
	}
}
