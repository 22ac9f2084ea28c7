/*
 * Drives one piece of the survival HUD: a text, its shadow, or a bar front or back for one
 * resource. In Awake each instance registers itself by type and resource, putting hunger, thirst,
 * energy and breath into fields of the assigned WelnoriaUIManager and water, sleep and money into
 * static fields here. Start then hides player-resource elements whose manager is missing or
 * inactive. Update turns selfColor into the drawn color, moves text along a triangle wave and
 * swells some bar backs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelnoriaUI : MonoBehaviour {
	public enum Type {none, text, barBack, barFront, textShadow}
	public Type type;
	public enum Resource {none, hunger, thirst, energy, breath, water, sleep, money}
	public Resource resource;

    /// <summary>
    /// Half cycle of the text wobble: with 2, each axis takes 4 seconds to go out and back.
    /// </summary>
    public static float shadowPeriod = 2;

	public Color selfColor;

	public Text text;
	public Image image;

	public WelnoriaUIManager player;

    public static WelnoriaUI waterText;
    public static WelnoriaUI waterTextShadow;
    public static WelnoriaUI waterFront;
    public static WelnoriaUI waterBack;

    public static WelnoriaUI sleepText;
    public static WelnoriaUI sleepTextShadow;
    public static WelnoriaUI sleepFront;
    public static WelnoriaUI sleepBack;

    public static WelnoriaUI moneyText;
    public static WelnoriaUI moneyTextShadow;

    public static bool drawMoney;
    public static bool drawTimeSpeed;
    public static bool drawLang;

    /// <summary>
    /// Sets all three draw flags to true; nothing in this class sets them back to false.
    /// </summary>
    public static void Draw() {
        drawMoney = true;
        drawTimeSpeed = true;
        drawLang = true;
    }

	/// <summary>
	/// For objects loaded with the scene, Awake runs before any Start, so every registration exists
	/// before other scripts start reading the slots.
	/// </summary>
	void Awake() {
		if (type == Type.text) {
			if (resource == Resource.hunger) {
				text = GetComponent<Text> ();
				player.hungerText = this;
			}
			else if (resource == Resource.thirst) {
				text = GetComponent<Text> ();
				player.thirstText = this;
			}
			else if (resource == Resource.energy) {
				text = GetComponent<Text> ();
				player.energyText = this;
			}
			else if (resource == Resource.breath) {
				text = GetComponent<Text> ();
				player.breathText = this;
			}
			else if (resource == Resource.water) {
				text = GetComponent<Text> ();
				waterText = this;
			}
            else if (resource == Resource.sleep) {
                text = GetComponent<Text>();
                sleepText = this;
            }
            else if (resource == Resource.money) {
                text = GetComponent<Text>();
                moneyText = this;
            }

        }

		else if (type == Type.textShadow) {
			if (resource == Resource.hunger) {
				text = GetComponent<Text> ();
				player.hungerTextShadow = this;
			}
			else if (resource == Resource.thirst) {
				text = GetComponent<Text> ();
				player.thirstTextShadow = this;
			}
			else if (resource == Resource.energy) {
				text = GetComponent<Text> ();
				player.energyTextShadow = this;
			}
			else if (resource == Resource.breath) {
				text = GetComponent<Text> ();
				player.breathTextShadow = this;
			}
			else if (resource == Resource.water) {
				text = GetComponent<Text> ();
				waterTextShadow = this;
			}
            else if (resource == Resource.sleep) {
                text = GetComponent<Text>();
                sleepTextShadow = this;
            }
            else if (resource == Resource.money) {
                text = GetComponent<Text>();
                moneyTextShadow = this;
            }
        }

		else if (type == Type.barFront) {
			if (resource == Resource.hunger) {
				image = GetComponent<Image>();
				player.hungerFront = this;
			}
			else if (resource == Resource.thirst) {
				image = GetComponent<Image>();
				player.thirstFront = this;
			}
			else if (resource == Resource.energy) {
				image = GetComponent<Image>();
				player.energyFront = this;
			}
			else if (resource == Resource.breath) {
				image = GetComponent<Image>();
				player.breathFront = this;
			}
			else if (resource == Resource.water) {
				image = GetComponent<Image>();
				waterFront = this;
			}
            else if (resource == Resource.sleep) {
                image = GetComponent<Image>();
                sleepFront = this;
            }
        }

		else if (type == Type.barBack) {
			if (resource == Resource.hunger) {
				image = GetComponent<Image>();
				player.hungerBack = this;
			}
			else if (resource == Resource.thirst) {
				image = GetComponent<Image>();
				player.thirstBack = this;
			}
			else if (resource == Resource.energy) {
				image = GetComponent<Image>();
				player.energyBack = this;
			}
			else if (resource == Resource.breath) {
				image = GetComponent<Image>();
				player.breathBack = this;
			}
			else if (resource == Resource.water) {
				image = GetComponent<Image>();
				waterBack = this;
			}
            else if (resource == Resource.sleep) {
                image = GetComponent<Image>();
                sleepBack = this;
            }
        }
	}

	void Start () {
        if (resource == Resource.hunger || resource == Resource.thirst || resource == Resource.energy || resource == Resource.breath) {
            // Only the four manager-owned resources are hidden this way; water, sleep and money
            // stay active without a manager.
            if (player == null || !player.gameObject.activeSelf) {
                gameObject.SetActive(false);
            }
        }
	}
            
		


	void Update () {
		if (type == Type.text || type == Type.textShadow) {
			// Alpha is doubled, so a selfColor alpha of 0.5 already draws fully opaque.
			text.color = new Color (selfColor.r, selfColor.g, selfColor.b, selfColor.a * 2);
			if (type == Type.text) {
				// Triangle wave with period 2: t mod 4 rises from 0 to 4 and values above 2 fold
				// back, so x runs 0→2→0, and y does the same shifted by 1 second. At Game.time 3,
				// x = 4 − 3 = 1 and y = 0, giving (−2, 1). Only the text moves, so it wobbles
				// against its unmoving shadow.
				float x = Game.time % (shadowPeriod * 2) > shadowPeriod ? shadowPeriod * 2 - Game.time % (shadowPeriod * 2) : Game.time % (shadowPeriod * 2);
				float y = (Game.time + shadowPeriod / 2) % (shadowPeriod * 2) > shadowPeriod ? shadowPeriod * 2 - (Game.time + shadowPeriod / 2) % (shadowPeriod * 2) : (Game.time + shadowPeriod / 2) % (shadowPeriod * 2);
				transform.localPosition = new Vector3 (-1 - x, 1 + y, 0);
			}
		}

		else if (type == Type.barFront || type == Type.barBack) {
			image.color = new Color (selfColor.r, selfColor.g, selfColor.b, selfColor.a * 2);
			if (type == Type.barBack) {
				
				// Above alpha 0.3 the back grows with alpha: at 0.5 the scale is 1.1 for hunger,
				// thirst or energy and 1.2 for money.
				if (resource == Resource.thirst || resource == Resource.hunger || resource == Resource.energy || resource == Resource.money) {
					if (selfColor.a <= 0.3f) {
						transform.localScale = Vector3.one;
					}

					else {
						transform.localScale = Vector3.one * (1 + ((selfColor.a - 0.3f) * (resource == Resource.money ? 1 : 0.5f)));
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives the same offset as the text wobble, but for any period passed in; the parameter hides
	/// the static field.
	/// </summary>
	public static Vector2 shadowDeltaPos(float shadowPeriod) {
	float x = Game.time % (shadowPeriod * 2) > shadowPeriod ? shadowPeriod * 2 - Game.time % (shadowPeriod * 2) : Game.time % (shadowPeriod * 2);
	float y = (Game.time + shadowPeriod / 2) % (shadowPeriod * 2) > shadowPeriod ? shadowPeriod * 2 - (Game.time + shadowPeriod / 2) % (shadowPeriod * 2) : (Game.time + shadowPeriod / 2) % (shadowPeriod * 2);
	return new Vector2 (-1 - x, 1 + y);
	}
}
