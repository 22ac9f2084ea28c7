/*
 * Runs the game's ending as a state machine driven from Update and timed with Game.dt. Begin
 * spawns pooled objects as the player moves left toward maxX. TransitionToCredits then fades the
 * background to black, freezes the player and gives the camera a forced zoom and a follow target.
 * Credits swings the zoom and spins the camera while credits0 scrolls. AfterCredits returns
 * control and rights the camera until enableToEndAfterCredits is switched on, which starts
 * SecondCredits; EndScene fades image to black and loads scene 1. The state and skipCredits fields
 * are public static, so other code can read and set them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class FinalIslandManager : MonoBehaviour {

    /// <summary>
    /// The transitions are only those set in Update: Begin, TransitionToCredits, Credits, then
    /// either EndScene on a skip or AfterCredits, SecondCredits and EndScene; none is the default
    /// value and matches no case, so Update does nothing in it.
    /// </summary>
    public enum State
    {
        none,
        Begin,
        TransitionToCredits,
        Credits,
        EndScene,
        AfterCredits,
        SecondCredits,
    }

    /// <summary>
    /// Static, so every FinalIslandManager shares it and it outlives this instance; Start resets it
    /// to Begin.
    /// </summary>
    public static State state;

    /// <summary>
    /// period spaces Begin's position checks and periodEnd is the length of the fade to black, both
    /// in Game.dt time.
    /// </summary>
    float period = 0.25f, periodEnd = 2f;
	ObjectPool objectPool;
    public GameObject minX, maxX;

	// Use this for initialization
	void Start () {
		objectPool = GetComponent<ObjectPool> ();
        // Setting Begin here restarts the sequence even if a previous run left the static state at
        // EndScene.
        state = State.Begin;
	}
    float zoomPeriod = 15f;

    float timer, timerEnd;
    public TintScript bg;
    public GameObject[] enableOnEnd, disableOnEnd;
    float zoomBegin;
    float zoomEnd;
    /// <summary>
    /// The two zoom values the Credits zoom swings between; the first leg instead starts from
    /// whatever zoom the camera had.
    /// </summary>
    private const float ZoomBegin = 5f, ZoomEnd = 3f;
    float zoomTimer;
    public Transform forceCameraObject;
    public Image image;
    public RectTransform credits0, credits1;
    /// <summary>
    /// credits0 starts scrolling creditsBeginingPeriod into Credits and finishes at creditsPeriod,
    /// so it takes 71 units of Game.dt to cross.
    /// </summary>
    float creditsBeginingPeriod = 30f , creditsPeriod = 101f;
    float creditsTimer;

    float afterCreditsCameraEulerPeriod = 1f, afterCreditsCameraEulerBegin, afterCreditsCameraEulerEnd, afterCreditsCameraEulerTimer;
    public GameObject lastScene;
    public GameObject enableToEndAfterCredits;

    float secondCreditsPeriod = 189f;
    /// <summary>
    /// Over SecondCredits the zoom grows by secondCreditsZoomGoal on top of its start, and the
    /// followed object rises by secondCreditsY.
    /// </summary>
    float secondCreditsZoomGoal = 8f, secondCreditsY = 16f;
    float secondCreditsBeginingPeriod = 15f;
    float secondCreditsTimer;
    float secondCreditsZoomBegin;
    Vector3 secondCreditsPosBegin;
    public WelnoriaAudioSource audioDreamBreathe;

    /// <summary>
    /// A one-frame request: Update clears it at its end whether or not the current state used it.
    /// </summary>
    public static bool skipCredits;

    // Update is called once per frame
    void Update () {
        switch (state)
        {
            case State.Begin:
                timer += Game.dt;
                // Checks run once per period of Game.dt time, so the number of spawns does not
                // depend on frame rate.
                if (timer >= period) {
                    timer = 0f;
                    Transform player = Game.instance.players [0].transform;

                    // Passing maxX ends Begin at once with a burst of 20 pooled objects; the else
                    // branch can only run when maxX lies left of minX, giving a spawn count that
                    // grows as the player nears maxX.
                    if (player.position.x < maxX.transform.position.x)
                    {
                        state = State.TransitionToCredits;
                        for (int i = 0; i < 20; i++)
                        {
                            objectPool.get(transform.position);
                        }
                    } else if (player.position.x < minX.transform.position.x) {
                        // f is how far the player has gone from minX toward maxX, 0 at minX and
                        // near 1 at maxX; with minX at 10, maxX at 0 and the player at 5, f is
                        // 0.5.
                        float f = (minX.transform.position.x - player.position.x) / (minX.transform.position.x - maxX.transform.position.x);
                        
                        // The loop runs while i is below 4f+1, so a check spawns 1 object at f =
                        // 0, 3 at f = 0.5 and 5 just before maxX.
                        for (int i = 0; i < (4 * f) + 1; i++)
                        {   
                            objectPool.get(transform.position);
                        }
                    }

                }
                break;
            case State.TransitionToCredits:
                timerEnd += Game.dt;

                // Until periodEnd passes the background fades; on the first frame past it the
                // setup below runs once, because state leaves TransitionToCredits.
                if (timerEnd > periodEnd)
                {
                    state = State.Credits;

                    PlayerScript player = Game.instance.players[0];
                    foreach (GameObject g in enableOnEnd)
                    {
                        g.SetActive(true);
                        // Each object is moved to the player's x and y but keeps its own z, so its
                        // depth is unchanged.
                        g.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, g.transform.position.z);
                    }
                    foreach (GameObject g in disableOnEnd)
                    {
                        g.SetActive(false);
                    }


                    bg.selfColor = new Color(0f, 0f, 0f, 1f);
                    TintScript.blackAndWhiteRatio = 0f;

                    // The player is frozen, posed still and turned upside down; the same steps are
                    // repeated when SecondCredits starts.
                    player.forceDisableControl = true;
                    Rigidbody2D playerRigid = player.GetComponent<Rigidbody2D>();
                    playerRigid.velocity = Vector2.zero;
                    playerRigid.angularVelocity = 0f;
                    player.GetComponent<Animator>().Play("PersonStill");
                    player.transform.eulerAngles = Vector3.forward * 180f;

                    CameraScript.instance.forcingZoom = true;
                    // Seeding the forced zoom with the current zoom avoids a jump, and zoomBegin
                    // reads it back so the first leg starts there and heads to ZoomEnd.
                    CameraScript.instance.zoomForced = CameraScript.instance.zoom;
                    CameraScript.forceCameraObject = forceCameraObject;
                    zoomBegin = CameraScript.instance.zoomForced;
                    zoomEnd = ZoomEnd;

                    GetComponent<WelnoriaAudioSource>().Play();
                    audioDreamBreathe.Stop();
                }
                else
                {
                    // ccRatio falls from 1 to 0 over periodEnd; at timerEnd 0.5 with periodEnd 2
                    // it is 0.75, a light grey.
                    float ccRatio = (periodEnd - timerEnd) / periodEnd;
                    bg.selfColor = new Color(ccRatio, ccRatio, ccRatio, 1f);
                }
                break;
            case State.Credits:
                //zoom shake
                zoomTimer += Game.dt;
                if (zoomTimer > zoomPeriod)
                {
                    zoomTimer = 0f;

                    // Each finished leg flips direction: after the first leg reaches 3 the next
                    // runs 3 to 5, then 5 to 3, and so on; the frame that flips sets no zoom and
                    // keeps the last value.
                    if (zoomEnd == ZoomEnd)
                    {
                        zoomBegin = ZoomEnd;
                        zoomEnd = ZoomBegin;
                    } else
                    {
                        zoomBegin = ZoomBegin;
                        zoomEnd = ZoomEnd;
                    }
                }
                else
                {
                    CameraScript.instance.zoomForced = 
                        Easing.Linear(zoomTimer, zoomBegin, zoomEnd - zoomBegin, zoomPeriod);
                }

                // The camera turns about z at 10 degrees per unit of Game.dt for all of Credits;
                // AfterCredits later eases it back upright.
                Camera.main.transform.eulerAngles += Vector3.forward * 10f * Game.dt;
                
                //credits
                creditsTimer += Game.dt;
                if (creditsTimer > creditsPeriod)
                {
                    state = State.AfterCredits;

                    CameraScript.forceCameraObject = null;
                    // Copying the forced zoom into zoom before forcing is turned off keeps the
                    // camera at its current zoom instead of letting it snap.
                    CameraScript.instance.zoom = CameraScript.instance.zoomForced;
                    CameraScript.instance.forcingZoom = false;
                    PlayerScript player = Game.instance.players[0];
                    player.forceDisableControl = false;
                    float currentz = Camera.main.transform.eulerAngles.z;
                    afterCreditsCameraEulerBegin = currentz;
                    // The end angle is the next multiple of 360 above the current angle, so the
                    // turn keeps going forward: at z = 250 it eases 110 degrees to 360, and at z =
                    // 0 it makes a full turn.
                    afterCreditsCameraEulerEnd = currentz + 360f - (currentz % 360f);
                } else if (creditsTimer > creditsBeginingPeriod)
                {
                    // A skip is honoured only after creditsBeginingPeriod, and it goes straight to
                    // EndScene, bypassing AfterCredits and SecondCredits.
                    if (skipCredits)
                    {
                        state = State.EndScene;
                    } else
                    {
                    float ratio = (creditsTimer - creditsBeginingPeriod) / (creditsPeriod - creditsBeginingPeriod);
                    
                    // The analytics events fire only on a frame where credits0 is still inactive,
                    // so they fire once, when it is first shown.
                    if (!credits0.gameObject.activeSelf)
					{
                        WelnoriaAnalytics.GameAnalyticsEvent("credits0", Game.time);
                        WelnoriaAnalytics.CustomEvent("credits0", new Dictionary<string, object>() { { "time", Game.time }, { "noOfPlayers", Game.noOfPlayers } });
					}

                    credits0.gameObject.SetActive(true);
                    // y runs from -10 at ratio 0 to 10 plus the block's height plus the canvas
                    // height at ratio 1, so the block travels its own height, the canvas height
                    // and a 20-unit margin.
                    credits0.anchoredPosition = new Vector2(0f, -10f + (20f + credits0.sizeDelta.y + UICanvas.rectTransform.sizeDelta.y) * ratio);
                        
                    }
                }
                break;
            case State.EndScene:
                // Alpha rises by 0.1 per unit of Game.dt, so it takes 10 units from 0 but only 1
                // from the 0.9 left by SecondCredits; red, green and blue are forced to 0.
                image.color = new Color(0, 0, 0, image.color.a + Game.dt * 0.1f);
                if (image.color.a >= 1)
                {
                    SceneManager.LoadScene(1);
                }
                break;
            case State.AfterCredits:
                afterCreditsCameraEulerTimer += Game.dt;
                // For afterCreditsCameraEulerPeriod the camera eases out toward the end angle;
                // after that it is pinned there and lastScene is set active every frame.
                if (afterCreditsCameraEulerTimer < afterCreditsCameraEulerPeriod)
                {
                    Camera.main.transform.eulerAngles = Vector3.forward * Easing.CircEaseOut(afterCreditsCameraEulerTimer, afterCreditsCameraEulerBegin,
                        afterCreditsCameraEulerEnd - afterCreditsCameraEulerBegin, afterCreditsCameraEulerPeriod);
                } else
                {
                    Camera.main.transform.eulerAngles = Vector3.forward * afterCreditsCameraEulerEnd;
                    lastScene.SetActive(true);
                }

                // This class never activates enableToEndAfterCredits, so AfterCredits waits for
                // other code to do it; the check also runs while the camera is still turning.
                if (enableToEndAfterCredits.activeSelf)
                {
                    state = State.SecondCredits;

                    PlayerScript player = Game.instance.players[0];
                    player.forceDisableControl = true;
                    Rigidbody2D playerRigid = player.GetComponent<Rigidbody2D>();
                    playerRigid.velocity = Vector2.zero;
                    playerRigid.angularVelocity = 0f;
                    player.GetComponent<Animator>().Play("PersonStill");
                    player.transform.eulerAngles = Vector3.forward * 180f;

                    CameraScript.instance.forcingZoom = true;
                    CameraScript.instance.zoomForced = CameraScript.instance.zoom;
                    // The camera now follows the object that started this state, and that object's
                    // position and the current zoom become the bases of the SecondCredits
                    // animations.
                    CameraScript.forceCameraObject = enableToEndAfterCredits.transform;

                    secondCreditsTimer = 0f;
                    secondCreditsPosBegin = enableToEndAfterCredits.transform.position;
                    secondCreditsZoomBegin = CameraScript.instance.zoom;

                    WelnoriaAnalytics.GameAnalyticsEvent("credits1", Game.time);
                    WelnoriaAnalytics.CustomEvent("credits1", new Dictionary<string, object>() { { "time", Game.time }, { "noOfPlayers", Game.noOfPlayers } });
                }
                break;
            case State.SecondCredits:
                secondCreditsTimer += Game.dt;
                if (secondCreditsTimer < secondCreditsPeriod)
                {
                    // Here a skip counts only after secondCreditsBeginingPeriod; earlier requests
                    // are lost, because skipCredits is cleared at the end of every Update.
                    if (secondCreditsTimer > secondCreditsBeginingPeriod && skipCredits)
                    {
                        state = State.EndScene;
                    } else
                    {
                        // All the animations share one linear timeline over secondCreditsPeriod;
                        // at 94.5, halfway, the zoom is up 4, the object up 8, the overlay alpha
                        // 0.45 and the scroll ratio 0.5.
                        CameraScript.instance.zoomForced = Easing.Linear(secondCreditsTimer, secondCreditsZoomBegin, secondCreditsZoomGoal, secondCreditsPeriod);
                        enableToEndAfterCredits.transform.position = secondCreditsPosBegin + Vector3.up * Easing.Linear(secondCreditsTimer, 0f, secondCreditsY, secondCreditsPeriod);

                        image.color = new Color(0f, 0f, 0f, Easing.Linear(secondCreditsTimer, 0f, 0.9f, secondCreditsPeriod));

                        float ratio = Easing.Linear(secondCreditsTimer, 0f, 1f, secondCreditsPeriod);
                        credits1.gameObject.SetActive(true);
                        credits1.anchoredPosition = new Vector2(0f, -10f + (20f + credits1.sizeDelta.y + UICanvas.rectTransform.sizeDelta.y) * ratio);
                    }

                } else
                {
                    state = State.EndScene;
                }
                break;
        }

        if (skipCredits)
        {
            skipCredits = false;
        }
	}
}
