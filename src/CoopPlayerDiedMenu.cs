using UnityEngine;

/// <summary>
/// Shown by PlayerScript.die when a player dies while others still live; the game goes on and the
/// pause menu is held off until it is closed with its button. The object must start active in the
/// scene so that instance is set; it hides itself right away.
/// </summary>
public class CoopPlayerDiedMenu : MonoBehaviour
{
    public static CoopPlayerDiedMenu instance;

    public static bool isActive
    {
        get
        {
            return instance != null && instance.gameObject.activeSelf;
        }
    }

    public WelnoriaButton okButton;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (okButton.pressed)
        {
            gameObject.SetActive(false);
        }
    }
}
