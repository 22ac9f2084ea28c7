/*
 * Lets a player look through binoculars: an interaction toggles the overlay and captures the
 * player, and while in use the main camera moves by mouse or movement input. The camera is kept
 * within 40 units of the binoculars in the XY plane. A 0.3 s waitTime, counted in Game.dtPure,
 * stops one press from opening and closing the view at once.
 */
using UnityEngine;

public class Binoculars : MonoBehaviour
{
    /// <summary>
    /// Camera speed in units per second, multiplied by the player's moveVector.
    /// </summary>
    static float ControllerSpeed = 10f;
    /// <summary>
    /// In Everything mode, the mouse has to move on 10 frames with no movement input before mouse
    /// steering takes over; any movement input resets the count.
    /// </summary>
    static int MouseChangeLocationMax = 10;
    static float LocationMax = 40f;//max distance the camera can be from binoculars
    #region if controller is mouse
    int mouseChangeLocationCounter;
    Vector3 mouseLocationOld;
    #endregion

    public bool used;
    Interact interact;
    // Use this for initialization
    void Start()
    {
        interact = GetComponent<Interact>();
    }
    float waitTime;

    // Update is called once per frame
    void Update()
    {
        if (waitTime > 0f)
            waitTime -= Game.dtPure;
        // Opening sets waitTime, so the justPressedInteract close below cannot fire on the same
        // frame.
        if (interact.ed && waitTime <= 0f)
        {
            //Activate Binocular Visualizing
            if (used)
            {
                CameraScript.instance.binocularView.SetActive(false);
                interact.capturePlayer = false;
            }
            else
            { 
                CameraScript.instance.binocularView.SetActive(true);
                interact.capturePlayer = true;
                // Storing the mouse baseline makes the first frame's mouse delta zero, so the
                // camera does not jump.
                mouseLocationOld = Input.mousePosition;
                // On opening, the camera moves 4 units opposite the binoculars' facing angle.
                Camera.main.transform.position += Geometry.createVector3(transform.eulerAngles.z, -4f);
            }
            used = !used;
            waitTime = 0.3f;
        }
        if (used)
        {//Move camera by controls
            if (interact.player.justPressedInteract() && waitTime <= 0f)
            {
                //Close Binocular Visualizing
                CameraScript.instance.binocularView.SetActive(false);
                interact.capturePlayer = false;
                used = false;
                waitTime = 0.3f;
            }
            if (interact.player.controller == PlayerScript.Controller.Mouse)
            {
                // Pixel movement divided by 20: moving the mouse 100 pixels moves the camera 5
                // units.
                Camera.main.transform.position += (Input.mousePosition - mouseLocationOld) / 20f;
                mouseLocationOld = Input.mousePosition;
            }
            else if (interact.player.controller == PlayerScript.Controller.Keyboard || interact.player.controller == PlayerScript.Controller.Controller)
            {
                Camera.main.transform.position += ControllerSpeed * interact.player.moveVector() * Game.dt;
            }
            else if (interact.player.controller == PlayerScript.Controller.Everything)
            {
                // In Everything mode movement input wins; mouse steering starts only after the
                // counter fills.
                if (interact.player.moveVector() != Vector3.zero)
                {
                    Camera.main.transform.position += ControllerSpeed * interact.player.moveVector() * Game.dt;
                    mouseChangeLocationCounter = 0;
                }
                else if (mouseChangeLocationCounter >= MouseChangeLocationMax)
                {
                    Camera.main.transform.position += (Input.mousePosition - mouseLocationOld) / 20f;
                    mouseLocationOld = Input.mousePosition;
                }
                else if (Input.mousePosition != mouseLocationOld)
                {
                    mouseLocationOld = Input.mousePosition;
                    mouseChangeLocationCounter += 1;
                }
            }
            // Distance is measured in XY only, and clamping keeps the camera's z. Example: a
            // camera 50 units out is pulled back to 40 along the same angle.
            Vector3 d = new Vector3(Camera.main.transform.position.x - transform.position.x, Camera.main.transform.position.y - transform.position.y, 0f);
            float l = Geometry.lengthOfVector3(d);
            if (l > LocationMax)
            {
                float ang = Geometry.angleOfVector3(Camera.main.transform.position - transform.position);
                Vector3 clamped = Geometry.createVector3(ang, LocationMax) + transform.position;
                Camera.main.transform.position = new Vector3(clamped.x, clamped.y, Camera.main.transform.position.z);
            }
        }//Close activity of visualizing
    }
}
