/*
 * Runs a big bird that appears 30 units from the boat facing it, then goes through Begin,
 * CircleAround, Dive, Drag and Leave, each state lasting until timer reaches that state's period.
 * In Drag, FixedUpdate moves the chosen player's rigidbody by the bird's own displacement so the
 * player is carried along. Update sets speed and rotateSpeed per state and applies them, and
 * Animate turns them into wing, tail and body scaling. While the bird exists, Game.timeSpeed is
 * held at or below 1, and a positive Game.magicChaseAwayTrouble sends it to Leave.
 */
using UnityEngine;
using System.Collections.Generic;

public class BigBird : MonoBehaviour
{
    /// <summary>
    /// Set on the bird's first Update only when empty; nothing here clears it when the bird is
    /// destroyed.
    /// </summary>
    public static BigBird instance;
    public State state;

    public Transform tail;
    public Transform wingUp, wingDown;

    /// <summary>
    /// Chosen by the current state each frame, applied at the end of Update except in Dive, and
    /// read by Animate.
    /// </summary>
    private float speed, rotateSpeed;

    public ColorPicker[] colorPickers;

    private Vector3 firstScale;

    private float wingTimer;
    const float wingPeriod = 1f;
    /// <summary>
    /// timer counts Game.dt since the last state change and period is that state's length. While
    /// timerColor is below periodColor (0.2 s) the red flash runs.
    /// </summary>
    private float timer, period, periodColor = 0.2f, timerColor;

    //jump positions
    private Vector3 divePos;
    private PlayerScript player;
    private Vector2 playerPos, myPos;
    private bool playedWingSound;

    public TintScript[] tints;
    // Use this for initialization
    void Start()
    {
        firstScale = transform.localScale;
        // The bird starts at an offset built from a random angle in [0, 360) and length 30, and is
        // turned toward the boat.
        Vector3 near = BoatScript.position + Geometry.createVector3(Random.value * 360f, 30f);
        float angle = Geometry.angleOfVector3(BoatScript.position - near);
        transform.position = new Vector3(near.x, near.y, transform.position.z);
        transform.eulerAngles = new Vector3(0f, 0f, angle);
        state = State.Begin;
        timer = 0f;
        period = 6f;
        // The same cap is repeated every Update, so fast-forward cannot climb back above 1 while
        // the bird lives.
        if (Game.timeSpeed > 1f)
        {
            Game.timeSpeed = 1f;
        }
        playedWingSound = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (Game.timeSpeed > 1f)
        {
            Game.timeSpeed = 1f;
        }

        //Move etc.
        timer += Game.dt;
        // While this stays above zero the timer is reset every frame, so the ten-second Leave
        // countdown starts only once it drops to zero.
        if (Game.magicChaseAwayTrouble > 0f)
        {
            rotateSpeed = 0f;
            state = State.Leave;
            timer = 0f;
            period = 10f;
        }

        if (state == State.Begin) //increase speed by getgoing to direction looking for boat
        {
            speed = 5f;
            rotateSpeed = 0f;
            // Ramps up during the last second. With period 6 at timer 5.5: speed 6 and rotateSpeed
            // 45; at 6 they reach 7 and 90, the CircleAround values.
            if (timer > period - 1f)
            {
                speed = 5f + ((timer - (period - 1f)) * 2f);
                rotateSpeed = ((timer - (period - 1f)) * 90f);
            }
            if (timer >= period)
            {
                state = State.CircleAround;
                timer = 0f;
                period = Random.Range(2f, 10f);
            }
        }
        else if (state == State.CircleAround)
        {
            speed = 7f;
            rotateSpeed = 90f;
            // Adding the boat's velocity keeps the circle moving with the boat. Beyond 5 units the
            // bird is pulled back by (l - 5) * dt, e.g. 2 * dt at distance 7.
            Vector2 dv = Game.dt * BoatScript.instance.body.velocity;
            transform.position += new Vector3(dv.x, dv.y, 0f);
            float l = Geometry.lengthOfVector3(transform.position - BoatScript.instance.transform.position);
            if (l > 5f)
            {
                transform.position += Geometry.normalizeVector3(BoatScript.instance.transform.position - transform.position, (l - 5f) * 1f * Game.dt);
            }
            // After the period, one frame picks a player; later frames wait until the heading is
            // within 15 degrees of that player before diving. The chosen player is kept through
            // Dive and Drag.
            if (timer >= period)
            {
                if (player == null)
                {//choose player
                    // Candidates must be non-null, active and not dead.
                    List<PlayerScript> candidates = new List<PlayerScript>();
                    for (int i = 0; i < Game.instance.players.Length; i++)
                    {
                        if (Game.instance.players[i] != null)
                        {
                            if (Game.instance.players[i].gameObject.activeSelf)
                            {
                                if (!Game.instance.players[i].isDead)
                                    candidates.Add(Game.instance.players[i]);
                            }
                        }
                    }
                    if (candidates.Count == 0)
                    {//if there isn't any player..leave
                        rotateSpeed = 0f;
                        state = State.Leave;
                        timer = 0f;
                        period = 10f;
                    }
                    else//..otherwise choose one random player
                    {
                        // Integer Random.Range excludes the upper bound, giving an index from 0 to
                        // Count - 1.
                        player = candidates[Random.Range(0, candidates.Count)];
                    }
                }
                else//if there is one player..
                {
                    if (Geometry.differenceOfAngles(transform.eulerAngles.z,
                        Geometry.angleOfVector3(player.transform.position - transform.position)) < 15f)
                    {
                        state = State.Dive;
                        timer = 0f;
                        period = 1f;
                        divePos = transform.position;
                        WelnoriaAudioSource.PlayInstance(AudioResources.instance.bigBirdScream, AudioType.Effect, transform);
                    }
                }
            }
        }
        else if (state == State.Dive)
        {
            speed = 10f;
            rotateSpeed = 50f;
            // Position eases from divePos toward the player's current position over one second, so
            // the dive follows a moving player.
            Vector3 goTarget = divePos + (Easing.SineEaseIn(timer, 0f, 1f, period) * (player.transform.position - divePos));
            goTarget.z = transform.position.z;
            Vector3 goEulers = new Vector3(0f, 0f, Geometry.angleOfVector3(goTarget - transform.position));
            // rotateSpeed is derived from the heading change only to drive Animate, e.g. 5 degrees
            // in 0.02 s gives 250. The dt check avoids dividing by zero while paused.
            rotateSpeed = Game.dt > 0f ? Geometry.differenceOfAnglesNegative(goEulers.z, transform.eulerAngles.z) / Game.dt : 0f;
            transform.eulerAngles = goEulers;
            transform.position = goTarget;
            if (timer >= period)
            {
                state = State.Drag;
                timer = 0f;
                period = Random.Range(2f, 3f);
                // These two positions give FixedUpdate its starting point for carrying the player.
                playerPos = player.body.position;
                myPos = new Vector2(transform.position.x, transform.position.y);
                // Starting timerColor at periodColor keeps the flash off when Drag begins.
                timerColor = periodColor;
            }
        }
        else if (state == State.Drag)
        {
            speed = 10f;
            rotateSpeed = 0f;
            if (timerColor < periodColor)
                timerColor += Game.dt;
            else
            {
                // Once a flash ends, any raw input from the carried player starts a new one.
                if (player.horizontalAxisRaw != 0f || player.verticalAxisRaw != 0f)
                    timerColor = 0f;
            }
            if (timer > period - 1f)
            {
                // Slows during the last second, with a floor of 5. With period 2.5 at timer 2: 10
                // - 0.5 * 5 = 7.5.
                speed = Mathf.Max(5f, 10f - ((timer - (period - 1f)) * 5f));
            }
            // Leaving needs both the period to be over and the recorded bird and player positions
            // to be more than 0.5 apart.
            if ((timer >= period) && Geometry.lengthOfVector2(myPos - playerPos) > 0.5f)
            {
                state = State.Leave;
                timer = 0f;
                period = 6f;
                // The splash plays only if the player is swimming when released.
                if (player.swimming)
                    WelnoriaAudioSource.PlayInstance(AudioResources.instance.splash, AudioType.Effect, null, 0.5f, 1f, 0f);
                timerColor = periodColor;
            }
        }
        else if (state == State.Leave)
        {
            speed = 5f;
            rotateSpeed = 0f;
            if (timer >= period)
            {
                Destroy(gameObject);
            }
        }
        if (timerColor < periodColor)
        {
            timerColor += Game.dt;
            for (int i = 0; i < tints.Length; i++)
            {
                // m rises from 0 to 1 over the first half of periodColor, so the tint goes from
                // red (1, 0, 0) to white in 0.1 s.
                float m = Mathf.Min(1f, timerColor / (periodColor * 0.5f));
                tints[i].changingColor = new Color(1f, m, m);
            }
        }
        else
        {
            for (int i = 0; i < tints.Length; i++)
            {
                tints[i].changingColor = new Color(1f, 1f, 1f);
            }
        }
        // Dive has already set position and rotation directly, so the usual movement is skipped
        // there.
        if (state != State.Dive)
        {
            transform.eulerAngles += new Vector3(0f, 0f, rotateSpeed * Game.dt);
            transform.position += Geometry.createVector3(transform.eulerAngles.z, speed * Game.dt);
        }
        Animate();
    }

    /// <summary>
    /// Runs with physics steps and moves the player's body by how far the bird moved since the last
    /// step, then records both positions for the check in Update.
    /// </summary>
    void FixedUpdate()
    {
        if (state == State.Drag)
        {
            Vector2 newMyPos = new Vector2(transform.position.x, transform.position.y);
            player.body.position += (newMyPos - myPos);
            myPos = newMyPos;
            playerPos = player.body.position;
        }
    }

    public enum State
    {
        Begin,
        CircleAround,
        Dive,
        Drag,
        Leave,
    }

    /// <summary>
    /// Two modes: almost straight flight (|rotateSpeed| below 3) flaps on a one-second cycle, and
    /// turning shrinks the inner wing and flattens the body. Flap example: t 0.2 gives wingUpScale
    /// 0.6 and xScale 1.0; t 0.8 gives 0.8 and about 1.017.
    /// </summary>
    void Animate()
    {
        float wingUpScale = 1f;
        float wingDownScale = 1f;
        float xScale = 1f;
        float yScale = 1f;
        float tailAngle = 0f;
        if (Mathf.Abs(rotateSpeed) < 3f)
        {
            wingTimer += Game.dt;
            // Plays once per flap cycle; the flag is cleared when wingTimer wraps.
            if (!playedWingSound)
            {
                WelnoriaAudioSource.PlayInstance(AudioResources.instance.wingFlap, AudioType.Effect, transform, 1f, Random.Range(0.9f, 1.1f), 1f);
                playedWingSound = true;
            }
            if (wingTimer >= wingPeriod)
            {
                wingTimer = 0;
                playedWingSound = false;
            }
            float t = (wingTimer / wingPeriod);
            if (t < 0.4f)
            {
                wingUpScale = 1f - (t * 2f);
                xScale = 1.05f - (t * 0.25f);
            }
            else
            {
                wingUpScale = 0.2f + ((t - 0.4f) * 1.5f);
                // Subtracting the excess sets the value to exactly 1, e.g. 1.1 near t = 1.
                if (wingUpScale > 1f)
                    wingUpScale -= wingUpScale - 1f;
                xScale = 0.95f + ((t - 0.4f) / 6f);
            }
            wingDownScale = wingUpScale;
            // The tail goes from -0.1 at t 0 to 0.1 at t 0.5 and back to -0.1 at t 1.
            tailAngle = ((t < 0.5f) ? (-0.1f + (t * 0.4f)) : (0.1f - ((t - 0.5f) * 0.4f)));
        }
        else
        {
            float rs = Mathf.Abs(rotateSpeed);
            wingDownScale = 1f;
            // At rotateSpeed 90: wingUpScale 0.4 and yScale 0.7. A negative turn moves the shrink
            // to the lower wing.
            wingUpScale = 1f - (rs / 150f);
            yScale = 1f - (rs / 300f);
            if (rotateSpeed < 0)
            {
                wingDownScale = wingUpScale;
                wingUpScale = 1f;
            }
            tailAngle = -0.2f;
            wingTimer = 0f;
        }
        transform.localScale = new Vector3(Approach(transform.localScale.x, xScale * firstScale.x), Approach(transform.localScale.y, yScale * firstScale.y), firstScale.z);
        wingUp.localScale = new Vector3(1f, Approach(wingUp.localScale.y, wingUpScale), 1f);
        // The lower wing's y scale is kept negative, mirroring it.
        wingDown.localScale = new Vector3(1f, Approach(wingDown.localScale.y, -wingDownScale), 1f);
        tail.localScale = new Vector3(Approach(tail.localScale.x, 1f + tailAngle), Approach(tail.localScale.y, 1f - tailAngle), 1f);
    }

    /// <summary>
    /// Covers min(1, dt * 10) of the remaining gap each frame: 20% at dt 0.02, and a dt of 0.1 or
    /// more snaps straight to the goal.
    /// </summary>
    static float Approach(float current, float goal)
    {
        return current + ((goal - current) * Mathf.Min(1f, Game.dt * 10f));//10f = constant animation power
    }
}
