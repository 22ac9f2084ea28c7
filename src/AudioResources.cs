/*
 * Holds the clips the game plays, in one component reached through a static instance. Awake
 * registers it, and if instance is read first, the getter looks up a GameObject named
 * "audioResources" instead.
 */
using UnityEngine;

public class AudioResources : MonoBehaviour
{
    private static AudioResources _instance;

    public static AudioResources instance
    {
        get
        {
            // If no object has that name, Find returns null and GetComponent throws.
            if (_instance == null)
                _instance = GameObject.Find("audioResources").GetComponent<AudioResources>();
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Once set here, later reads skip the Find lookup.
        instance = this;
    }

    /// <summary>
    /// Array fields hold several variants and are passed whole to WelnoriaAudioSource.PlayInstance,
    /// as BigBird does with splash.
    /// </summary>
    public AudioClip[] splash;
    public AudioClip[] drinkBottles;
    public AudioClip[] boatHit;
    public AudioClip[] eatFood;
    public AudioClip pickUpGold;
    public AudioClip spendGold;
    public AudioClip pickUpFood;
    public AudioClip pickUpBoatObject;
    public AudioClip waterGulp;
    public AudioClip[] collectWater;
    public AudioClip dragonLandOnBoat;
    public AudioClip[] carHorn;
    public AudioClip npcHuman;
    public AudioClip npcDragon;
    public AudioClip[] thunder;
    public AudioClip[] buttonPress;
    public AudioClip[] buttonPressLight;
    public AudioClip[] buttonPressDark;
    public AudioClip[] whip;
    public AudioClip[] rowIn;
    public AudioClip[] rowOut;
    public AudioClip wingFlap;
    public AudioClip bigBirdScream;
    public AudioClip[] crow;
}
