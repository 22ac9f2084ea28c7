/*
 * Drifts a box with the wind and, when a player stands on it, eases its cap open away from that
 * player. The box destroys itself once no player is on it and it is more than 10 units farther
 * from the camera than it was at Start.
 */
using UnityEngine;

[RequireComponent(typeof(OnIslandScript))]
public class SeaBox : MonoBehaviour
{
    OnIslandScript onIslandScript;
    public Transform cap;
    public Rigidbody2D bodyy;
    float maxDistance;

    public float capOpenLength = 0.2f;
    public float capOpenRot = 35f;
    public float capOpenDir;
    public float periodCap = 1f;

    public bool capOpened;
    public float timerCap;
    // Use this for initialization
    void Start()
    {
        onIslandScript = GetComponent<OnIslandScript>();

        // Each box gets a slightly different cap angle (±5 degrees) and opening distance (±0.1).
        capOpenRot += Random.Range(-5f, 5f);
        capOpenLength += Random.Range(-0.1f, 0.1f);

        maxDistance = Geometry.lengthOfVector3(transform.position - Camera.main.transform.position) + 10f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!capOpened)
        {
            if (onIslandScript.playersOnBoat.Count > 0)
            {
                capOpened = true;
                timerCap = 0f;
                // The direction points from the first player on board toward the cap, so the cap
                // slides away from them. capOpened never resets, so the cap opens only once.
                capOpenDir = Geometry.angleOfVector3(cap.position - onIslandScript.playersOnBoat[0].transform.position);
            }
        }
        else
        {
            if (timerCap < periodCap)
            {
                timerCap += Game.dt;
                if (timerCap < periodCap)
                {
                    cap.position = transform.position + Geometry.createVector3(capOpenDir, Easing.CircEaseOut(timerCap, 0f, capOpenLength, periodCap)) - Vector3.forward * 0.4f;
                    cap.localEulerAngles = Vector3.forward * Easing.CircEaseIn(timerCap, 0f, capOpenRot, periodCap);
                }
                else
                {
                    // On the last step the final offset and angle are set exactly, because the
                    // eased values stop short of them.
                    cap.position = transform.position + Geometry.createVector3(capOpenDir, capOpenLength) - Vector3.forward * 0.4f;
                    cap.localEulerAngles = Vector3.forward * capOpenRot;
                }

            }
        }

        if (onIslandScript.playersOnBoat.Count <= 0 && Geometry.lengthOfVector3(transform.position - Camera.main.transform.position) > maxDistance)
            Destroy(gameObject);
    }

    private void FixedUpdate()
    {
        Vector3 v = Game.instance.windVector * Game.dtPhysics;
        // Each physics step moves the body by the wind vector times the physics step time.
        bodyy.MovePosition(bodyy.position + new Vector2(v.x, v.y));
    }
}
