/*
 * Holds references to text, skip and yes/no UI elements, and hides its own object every frame once
 * npc is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCText : MonoBehaviour {
    public NPC npc;
    public GameObject skipText;
    public Text text;
    public Image skipBar;
    public Image imageYes;
    public Text textYes;
    public Image imageNo;
    public Text textNo;

    void Update() {
        if(npc == null)
            gameObject.SetActive(false);
    }
}
