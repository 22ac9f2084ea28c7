/*
 * Moves one 2D player boat at a time and keeps the crew and the boat's items in step with it.
 * Boats are kept in a static list, and whichever boat a player stands on becomes the static
 * instance; every other boat in the list is disabled and made kinematic. Each frame Update spawns
 * wake splashes and animates the outline rings, refreshes which item models are visible from the
 * shared static counters, and then calls MoveControl. MoveControl applies speed, wind and drag,
 * turns collision contacts into a position freeze, and shifts every player aboard by the boat's
 * own motion. The trigger and collision callbacks feed the player lists and the hitObjects timers
 * that MoveControl reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoatScript : MonoBehaviour
{
    public static Vector3 position;
    /// <summary>
    /// Written each frame by the instance boat in MoveControl, using getAngle().
    /// </summary>
    public static float angle;

    static BoatScript _instance;
    /// <summary>
    /// The setter walks boats and enables only the chosen boat with a dynamic body. Every other
    /// non-null entry gets a disabled component and a kinematic body, so only one boat runs Update
    /// and is simulated.
    /// </summary>
    public static BoatScript instance
    {
        get { return _instance; }
        set
        {
            for (int i = 0, n = boats.Count; i < n; i++)
            {
                if (boats[i] == value)
                {
                    boats[i].enabled = true;
                    boats[i].GetComponent<Rigidbody2D>().isKinematic = false;
                }
                else if (boats[i] != null)
                {
                    boats[i].enabled = false;
                    boats[i].GetComponent<Rigidbody2D>().isKinematic = true;
                }
            }
            _instance = value;
        }
    }

    /// <summary>
    /// Rings that grow from OutlineMinScale up to OutlineMaxScale, wrap back, and fade as they
    /// grow.
    /// </summary>
    public TintScript[] outlines;
    /// <summary>
    /// Unlike the constants below, this can be changed at runtime; OutlineMaxScaleNormally keeps
    /// its default value.
    /// </summary>
    public static float OutlineMaxScale = 1.1f;
    public const float OutlineMaxScaleNormally = 1.1f;
    const float OutlineMinScale = 0.8f;
    const float OutlineSpeed = 0.2f;
    const float OutlinePositionCirclingOffset = 0.003f;
    const float OutlinePositionMovingVectorOffset = 0.1f;
    const float OutlineMaxAlpha = 1f;

    public float speed;
    public float maxSpeed;
    /// <summary>
    /// Captured in Awake so resetMaxSpeed can undo any temporary change to maxSpeed.
    /// </summary>
    float MaxSpeedInitial;
    float speedAddMultiplier;

    public float drag;
    public float rotateDrag;
    float rotateSpeed;
    public float maxRotate;
    float rotateAddMultiplier;

    public bool stopped;

    /// <summary>
    /// Maps each static or kinematic object the boat touches to the seconds since its last contact.
    /// While it has any entry, the body's position is frozen.
    /// </summary>
    public Dictionary<GameObject, float> hitObjects;
    /// <summary>
    /// Snapshot of the hitObjects keys, so entries can be removed without editing the dictionary
    /// while enumerating it.
    /// </summary>
    public HashSet<GameObject> hitObjectsTemp;

    public GameObject collisionBox;

    /// <summary>
    /// The item counts are static, so every boat shares them. Element i of each array below is
    /// shown while i is below its count.
    /// </summary>
    public static int noOfOars;
    public GameObject[] oars;
    public static int noOfBinoculars;
    public GameObject[] binoculars;
    public static int noOfBuckets;
    public GameObject[] buckets;
    public static int noOfLadders;
    public GameObject[] ladders;
    public static int noOfWindroses;
    public GameObject[] windroses;
    public static int noOfEngines;
    public GameObject[] engines;
    public static int noOfFishingRods;
    public GameObject[] fishingRods;
    public static int noOfMaps;
    public GameObject[] maps;
    public static int noOfSleeps;
    public GameObject[] sleeps;
    public static int noOfAutoControls;
    public GameObject[] autoControls;

    float lastAngle;

    public Rigidbody2D body;

    float splashTimer;
    const float splashPeriod = 0.01f;

    public int id;
    public static List<BoatScript> boats;

    [HideInInspector]
    public int fruitCount;
    [HideInInspector]
    public int fishCount;

    public bool moveAtStart;

    /// <summary>
    /// Adds up Game.dtPure while the boat is stopped or an NPC is talking; at StoppedNoTriggerMax
    /// (1) MoveControl calls move().
    /// </summary>
    public float stoppedNoTriggerTimer;
    const float StoppedNoTriggerMax = 1f;

    /// <summary>
    /// The three player lists are index-aligned: entry i of each describes the same player.
    /// </summary>
    public List<PlayerScript> playersOnBoat;
    public List<Vector3> playersLastPosition;
    public List<Vector3> playersLastLocalPosition;

    /// <summary>
    /// While this is non-null, the boat neither moves nor rotates and MoveControl stops it.
    /// </summary>
    public Transform objectThatDisablesBoatControl;

    /// <summary>
    /// The last position the boat had while it was steerable; MoveControl pins the boat here
    /// otherwise.
    /// </summary>
    Vector3 positionToFreezeWhenNotInstance;

    public Transform foodSpot;

    /// <summary>
    /// calculatePlayerHere sees empty lists here, so it only zeroes the count and leaves instance
    /// alone. The multipliers are square roots: for example, maxSpeed 8 gives sqrt(4) = 2.
    /// </summary>
    void Awake()
    {
        playersOnBoat = new List<PlayerScript>();
        playersLastPosition = new List<Vector3>();
        playersLastLocalPosition = new List<Vector3>();
        calculatePlayerHere();
        body = GetComponent<Rigidbody2D>();
        MaxSpeedInitial = maxSpeed;
        speedAddMultiplier = Mathf.Sqrt(maxSpeed / 2f);
        rotateAddMultiplier = Mathf.Sqrt(maxRotate / 30f);
        hitObjects = new Dictionary<GameObject, float>();
        hitObjectsTemp = new HashSet<GameObject>();
    }

    /// <summary>
    /// Unless moveAtStart is set, the boat starts stopped, with its position frozen and its
    /// outlines hidden.
    /// </summary>
    void Start()
    {
        if (!moveAtStart)
            stop();

        positionToFreezeWhenNotInstance = transform.position;
    }

    void Update()
    {
        if (instance == this && !stopped && NPC.noOfCurrentlyTalkingNPCs() == 0)
        {
            // Heading vector of length speed, negated, plus the global wind. MoveControl rebuilds
            // the same vector.
            Vector3 moveVector = -Geometry.createVector3(transform.eulerAngles.z, speed);
            moveVector += Game.instance.windVector;
            if (!DreamsControl.isDreamActive)
            {
                // splashPeriod (0.01 s) is shorter than a typical frame, so this makes at most one
                // splash per frame.
                splashTimer -= Game.dt;
                if (splashTimer <= 0)
                {
                    splashTimer = splashPeriod;
                    float splashAngle = Random.value * 360;
                    // The splash is offset by a Geometry vector built from a random angle and a
                    // random length below 1, and pushed 1.1 along z.
                    SplashScript splash = BoatSplashPool.get(transform.position + Vector3.forward * 1.1f + Geometry.createVector3(splashAngle, Random.value)).GetComponent<SplashScript>();
                    float vectorLength = Geometry.lengthOfVector3(moveVector);
                    // Opacity follows the move speed: for example, a length of 1.5 gives 0.495,
                    // and anything above 3 gives full opacity.
                    splash.maxAlpha = vectorLength > 3 ? 1 : vectorLength * 0.33f;
                    // The splash is aimed along whichever side normal (z+90 or z-90) is closer to
                    // where it spawned, with ±15° of jitter.
                    if (Geometry.differenceOfAngles(splashAngle, transform.eulerAngles.z + 90) <
                        Geometry.differenceOfAngles(splashAngle, transform.eulerAngles.z - 90))
                    {
                        splash.boatSplashAngle = transform.eulerAngles.z + 90 + Random.Range(-15f, 15f);
                    }
                    else
                    {
                        splash.boatSplashAngle = transform.eulerAngles.z - 90 + Random.Range(-15f, 15f);
                    }
                }
            }
            // Each ring grows 0.2 per second and drops by 0.3 once it reaches 1.1, back to about
            // 0.8. Its circling angle is (i+1)·360·scale/0.3 with alternating sign, so over one
            // growth cycle ring 0 circles once, ring 1 twice the other way, and so on.
            for (int i = 0; i < outlines.Length; i++)
            {
                outlines[i].transform.localScale += Vector3.one * Game.dt * OutlineSpeed;
                if (outlines[i].transform.localScale.x >= OutlineMaxScale)
                    outlines[i].transform.localScale -= Vector3.one * (OutlineMaxScale - OutlineMinScale);
                outlines[i].transform.localPosition = Geometry.createVector3(
                    (i % 2 == 0 ? 1 : -1) * (i + 1) * 360f * outlines[i].transform.localScale.x / (OutlineMaxScale - OutlineMinScale), OutlinePositionCirclingOffset) + Vector3.forward * outlines[i].transform.localPosition.z;
                // Shifting each ring by a tenth of the move vector pushes it ahead in the travel
                // direction.
                outlines[i].transform.position += moveVector * OutlinePositionMovingVectorOffset;
                // Alpha fades through Easing.Linear over the 0.3 scale range and is multiplied by
                // a random 0.5–1 flicker.
                outlines[i].selfColor = new Color(1, 1, 1, Easing.Linear(outlines[i].transform.localScale.x - OutlineMinScale, 1, -1, 1 * (OutlineMaxScale - OutlineMinScale)) * Random.Range(0.5f, 1f));
            }
        }
        // This runs for every enabled boat, not only for the instance.
        setBoatItems();

        // In developer mode, holding F or H lets the arrow keys jump the instance boat 3 units per
        // key press.
        if (instance == this && Game.developerMode)
            if (Input.GetKey(KeyCode.F) || Input.GetKey(KeyCode.H))
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                    body.position += 3 * Vector2.left;
                if (Input.GetKeyDown(KeyCode.RightArrow))
                    body.position += 3 * Vector2.right;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                    body.position += 3 * Vector2.up;
                if (Input.GetKeyDown(KeyCode.DownArrow))
                    body.position += 3 * Vector2.down;
            }

        MoveControl();
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// The instance boat moves only when there is no dream. Outside a dream, the boat is steered
    /// with wind while it is moving and no NPC is talking; otherwise it coasts without wind. Both
    /// paths clamp speed and rotation, then shared rotation, drag and crew-carrying steps follow.
    /// In every other case the boat is held at its last position.
    /// </summary>
    void MoveControl()
    {
        if (instance == this && !DreamsControl.isDreamActive)
        {
            if (!stopped && NPC.noOfCurrentlyTalkingNPCs() == 0)
            {
                // Each contact's timer grows by dt. OnCollisionStay2D resets it to 0, so an entry
                // is dropped 0.5 s after contact ends.
                hitObjectsTemp.Clear();
                foreach (KeyValuePair<GameObject, float> pair in hitObjects)
                    hitObjectsTemp.Add(pair.Key);
                foreach (GameObject go in hitObjectsTemp)
                {
                    hitObjects[go] += Game.dt;
                    if (hitObjects[go] >= 0.5f)
                        hitObjects.Remove(go);
                }
                // The constraint is only written when it changes.
                RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;
                if (hitObjects.Count > 0)
                    constraints = RigidbodyConstraints2D.FreezePosition;
                if (body.constraints != constraints)
                    body.constraints = constraints;
                // Only the upper bound is clamped; negative speed is zeroed by the drag step
                // below.
                if (maxSpeed < speed)
                    speed = maxSpeed;
                Vector3 moveVector = -Geometry.createVector3(transform.eulerAngles.z, speed);
                moveVector += Game.instance.windVector;
                Vector3 moveStep = moveVector * Game.dt;
                // addToBodyPosition collects nudges from addBodyPosition. It is cleared every
                // moving frame, even when control is disabled and the nudge is not applied.
                if (objectThatDisablesBoatControl == null)
                    body.MovePosition(body.position + new Vector2(moveStep.x, moveStep.y) + addToBodyPosition);
                addToBodyPosition = new Vector2(0, 0);

                if (maxRotate < rotateSpeed)
                    rotateSpeed = maxRotate;
                else if (- maxRotate > rotateSpeed)
                    rotateSpeed = - maxRotate;

                // This frame's movement was already skipped; stop() now also freezes the body.
                if (objectThatDisablesBoatControl != null)
                    stop();
            }
            else
            {
                if (maxSpeed < speed)
                    speed = maxSpeed;
                Vector2 moveVector = -Geometry.createVector2(transform.eulerAngles.z, speed);
                Vector2 moveStep = moveVector * Game.dt;
                if (objectThatDisablesBoatControl == null)
                    body.MovePosition(body.position + moveStep);

                if (maxRotate < rotateSpeed)
                    rotateSpeed = maxRotate;
                else if (-maxRotate > rotateSpeed)
                    rotateSpeed = -maxRotate;

                // Once the timer reaches 1, move() runs and resumes the boat, unless control is
                // disabled.
                stoppedNoTriggerTimer += Game.dtPure;
                if (stoppedNoTriggerTimer >= StoppedNoTriggerMax)
                    if (objectThatDisablesBoatControl == null)
                        move();
            }

            // When stopped or blocked by contacts, the transform is also rotated directly by
            // 2·rotateSpeed·dt. In all uncontrolled-off cases, angularVelocity follows rotateSpeed
            // scaled by Game.timeSpeed.
            if (objectThatDisablesBoatControl == null)
            {
                if (stopped)
                {
                    if (rotateSpeed != 0)
                        transform.eulerAngles += new Vector3(0, 0, 2 * rotateSpeed * Game.dt);
                }
                else if (hitObjects.Count > 0)
                {
                    if (rotateSpeed != 0)
                        transform.eulerAngles += new Vector3(0, 0, 2 * rotateSpeed * Game.dt);
                }
                body.angularVelocity = rotateSpeed * Game.timeSpeed;
            }
            else
            {
                body.angularVelocity = 0;
            }

            // Drag is linear per second and snaps to 0 once it would overshoot. For example, with
            // speed 0.05, drag 2 and dt 0.02 the step is 0.04, leaving 0.01; the next frame sets
            // speed to 0. A negative speed falls straight to the else branch and becomes 0.
            float tempDrag = drag;
            float tempRotateDrag = rotateDrag;
            if (stopped)
            {
                tempDrag *= 1f;
                tempRotateDrag *= 1f;
            }
            if (speed > tempDrag * Game.dt)
                speed -= tempDrag * Game.dt;
            else if (tempDrag * Game.dt > 0)
                speed = 0;
            // Rotation decays the same way in both directions and snaps to 0 inside ±drag·dt.
            if (rotateSpeed > tempRotateDrag * Game.dt)
                rotateSpeed -= tempRotateDrag * Game.dt;
            else if (rotateSpeed < -tempRotateDrag * Game.dt)
                rotateSpeed += tempRotateDrag * Game.dt;
            else if (tempRotateDrag * Game.dt > 0)
                rotateSpeed = 0;

            positionToFreezeWhenNotInstance = transform.position;
        }
        else
        {
            transform.position = positionToFreezeWhenNotInstance;
            body.velocity = Vector2.zero;
        }

        if (instance == this)
        {
            angle = getAngle();

            if (objectThatDisablesBoatControl == null)
            {
                for (int i = 0; i < playersOnBoat.Count; i++)
                    if (playersOnBoat[i] != null)
                    {
                        // A player's last local position, mapped through the boat's current
                        // transform, minus their last world position gives how far the boat
                        // carried that spot. For example, a boat that slid 1 unit right moves the
                        // player 1 right, and turning swings them around the centre.
                        Vector3 toChange = transform.TransformPoint(playersLastLocalPosition[i]) - playersLastPosition[i];
                        playersOnBoat[i].body.position += new Vector2(toChange.x, toChange.y);
                    }
            }

            lastAngle = transform.eulerAngles.z;

            // Positions are sampled again after the shift, so the next frame measures only new
            // boat motion.
            updatePlayerPositions();

            // The collision box is off while the boat is stopped or BigBird is diving or dragging.
            collisionBox.SetActive(!(stopped || BigBird.instance != null && (BigBird.instance.state == BigBird.State.Dive || BigBird.instance.state == BigBird.State.Drag)));
        }
    }

    /// <summary>
    /// For example, with noOfOars 2 and four oar models, models 0 and 1 show on the instance boat.
    /// Non-instance boats show every model.
    /// </summary>
    public void setBoatItems()
    {
        for (int i = 0; i < oars.Length; i++)
            oars[i].gameObject.SetActive(i < noOfOars || instance != this);
        for (int i = 0; i < binoculars.Length; i++)
            binoculars[i].gameObject.SetActive(i < noOfBinoculars || instance != this);
        for (int i = 0; i < buckets.Length; i++)
            buckets[i].gameObject.SetActive(i < noOfBuckets || instance != this);
        for (int i = 0; i < ladders.Length; i++)
            ladders[i].gameObject.SetActive(i < noOfLadders || instance != this);
        for (int i = 0; i < windroses.Length; i++)
            windroses[i].gameObject.SetActive(i < noOfWindroses || instance != this);
        for (int i = 0; i < engines.Length; i++)
            engines[i].gameObject.SetActive(i < noOfEngines || instance != this);
        for (int i = 0; i < fishingRods.Length; i++)
            fishingRods[i].gameObject.SetActive(i < noOfFishingRods || instance != this);
        for (int i = 0; i < maps.Length; i++)
            maps[i].gameObject.SetActive(i < noOfMaps || instance != this);
        for (int i = 0; i < sleeps.Length; i++)
            sleeps[i].gameObject.SetActive(i < noOfSleeps || instance != this);
        for (int i = 0; i < autoControls.Length; i++)
            autoControls[i].gameObject.SetActive(i < noOfAutoControls || instance != this);
    }

    /// <summary>
    /// This is the direction opposite to the transform's z angle: for example, 270 gives 90 and 90
    /// gives 270.
    /// </summary>
    public float getAngle()
    {
        return (transform.eulerAngles.z + 180) % 360;
    }

    /// <summary>
    /// This has no clamp; MoveControl limits speed to maxSpeed on its next steering frame.
    /// </summary>
    public void addSpeed(float value)
    {
        speed += value;
    }

    public void addRotateSpeed(float value)
    {
        rotateSpeed += value;
    }

    Vector2 addToBodyPosition;
    /// <summary>
    /// Nudges add up until the next moving MoveControl frame applies and clears them.
    /// </summary>
    public void addBodyPosition(Vector2 bodyPosition)
    {
        addToBodyPosition += bodyPosition;
    }

    /// <summary>
    /// stop() clears contacts, hides the rings by scaling them to zero, restores maxSpeed and
    /// freezes the body's position.
    /// </summary>
    public void stop()
    {
        hitObjects.Clear();
        stopped = true;
        for (int i = 0; i < outlines.Length; i++)
            outlines[i].transform.localScale = Vector3.zero;
        resetMaxSpeed();
        body.constraints = RigidbodyConstraints2D.FreezePosition;
    }

    /// <summary>
    /// The rings are staggered at 0.9 − i·0.1 (the 0.3 range divided by 3), so their growth cycles
    /// are out of phase.
    /// </summary>
    public void move()
    {
        hitObjects.Clear();
        body.constraints = RigidbodyConstraints2D.None;
        stopped = false;
        for (int i = 0; i < outlines.Length; i++)
            outlines[i].transform.localScale = Vector3.one * (0.9f - i * (OutlineMaxScale - OutlineMinScale) / 3f);
        resetMaxSpeed();
        addToBodyPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// BoatTrigger calls this. A player is added at most once, and their onBoat counter goes up by
    /// one. calculatePlayerHere then makes this boat the instance if anyone is aboard.
    /// </summary>
    public void TriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerScript player = other.GetComponent<PlayerScript>();
            if (!playersOnBoat.Contains(player))
            {
                player.onBoat++;
                addPlayer(player);
                player.onBoatOrLandHandler();
            }
            player = null;
            calculatePlayerHere();
        }
    }

    /// <summary>
    /// This repeats the enter logic every contact frame, so a player missing from the list is
    /// picked up again.
    /// </summary>
    public void TriggerStay2D(Collider2D other)
    {
        TriggerEnter2D(other);
    }

    /// <summary>
    /// This removes the player only if they were listed, keeping onBoat balanced with the matching
    /// TriggerEnter2D.
    /// </summary>
    public void TriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerScript player = other.GetComponent<PlayerScript>();
            if (playersOnBoat.Contains(player))
            {
                player.onBoat--;
                removePlayer(player);
                player.onBoatOrLandHandler();
            }
            player = null;
            calculatePlayerHere();
        }
    }

    int playerCount;
    bool playerIsHere;
    /// <summary>
    /// Only non-null entries count. Assigning instance reruns the setter's enable/kinematic loop
    /// each time this finds a player.
    /// </summary>
    void calculatePlayerHere()
    {
        playerCount = 0;
        for (int i = 0; i < playersOnBoat.Count; i++)
            if (playersOnBoat[i] != null)
                playerCount++;
        playerIsHere = playerCount > 0;
        if (playerIsHere)
            instance = this;
    }

    /// <summary>
    /// add may be negative; the counts are not bounded here, and unlisted items are ignored.
    /// </summary>
    public static void addToItems(BoatItem boatItem, int add)
    {
        switch (boatItem)
        {
            case BoatItem.binocular:
                noOfBinoculars += add;
                break;
            case BoatItem.bucket:
                noOfBuckets += add;
                break;
            case BoatItem.engine:
                noOfEngines += add;
                break;
            case BoatItem.fishingRod:
                noOfFishingRods += add;
                break;
            case BoatItem.ladder:
                noOfLadders += add;
                break;
            case BoatItem.map:
                noOfMaps += add;
                break;
            case BoatItem.oar:
                noOfOars += add;
                break;
            case BoatItem.sleep:
                noOfSleeps += add;
                break;
            case BoatItem.windrose:
                noOfWindroses += add;
                break;
            case BoatItem.autoControl:
                noOfAutoControls += add;
                break;
        }
    }

    /// <summary>
    /// Hitting something while players are aboard drops fast-forward back to normal speed. Only
    /// contacts with no rigidbody or a kinematic one are tracked.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (playerCount > 0 && Game.timeSpeed > 1)
            Game.timeSpeed = 1;
        if (other.rigidbody == null || other.rigidbody.isKinematic)
            if (!hitObjects.ContainsKey(other.gameObject))
                hitObjects.Add(other.gameObject, 0);
    }

    /// <summary>
    /// Resetting the timer keeps the entry alive for as long as contact lasts.
    /// </summary>
    void OnCollisionStay2D(Collision2D other)
    {
        if (other.rigidbody == null || other.rigidbody.isKinematic)
            if (hitObjects.ContainsKey(other.gameObject))
                hitObjects[other.gameObject] = 0;
            else
                hitObjects.Add(other.gameObject, 0);
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (other.rigidbody == null || other.rigidbody.isKinematic)
            if (hitObjects.ContainsKey(other.gameObject))
                hitObjects.Remove(other.gameObject);
    }

    /// <summary>
    /// Capacity is the length of this boat's model array. For example, with 2 bucket models and
    /// noOfBuckets 1, add 1 fits (2 ≥ 2) but add 2 does not. Unknown items always fit.
    /// </summary>
    public bool newItemWillFitBoat(BoatItem boatItem, int add)
    {
        switch (boatItem)
        {
            case BoatItem.binocular:
                return binoculars.Length >= noOfBinoculars + add;
            case BoatItem.bucket:
                return buckets.Length >= noOfBuckets + add;
            case BoatItem.engine:
                return engines.Length >= noOfEngines + add;
            case BoatItem.fishingRod:
                return fishingRods.Length >= noOfFishingRods + add;
            case BoatItem.ladder:
                return ladders.Length >= noOfLadders + add;
            case BoatItem.map:
                return maps.Length >= noOfMaps + add;
            case BoatItem.oar:
                return oars.Length >= noOfOars + add;
            case BoatItem.sleep:
                return sleeps.Length >= noOfSleeps + add;
            case BoatItem.windrose:
                return windroses.Length >= noOfWindroses + add;
            case BoatItem.autoControl:
                return autoControls.Length >= noOfAutoControls + add;
            default:
                return true;
        }
    }

    /// <summary>
    /// Counts direct children tagged Food and refreshes fishCount and fruitCount. FishScript is
    /// checked first, and food with neither component adds only to the total.
    /// </summary>
    public int foodCount()
    {
        fruitCount = 0;
        fishCount = 0;
        int result = 0;
        foreach (Transform child in transform)
            if (child.CompareTag("Food"))
            {
                result++;

                if (child.GetComponent<FishScript>() != null)
                    fishCount++;
                else if (child.GetComponent<Fruit>() != null)
                    fruitCount++;
            }

        return result;
    }

    public List<Transform> getFood()
    {
        List<Transform> result = new List<Transform>();
        foreach (Transform child in transform)
            if (child.CompareTag("Food"))
                result.Add(child);
        return result;
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so counts taken later in the same
    /// frame still include this food.
    /// </summary>
    public void resetFood()
    {
        foreach (Transform child in transform)
            if (child.CompareTag("Food"))
                Destroy(child.gameObject);
    }

    /// <summary>
    /// The count is decremented before it is checked, so noOfFood of 0 or less still destroys one
    /// food item.
    /// </summary>
    public void destroyFood(int noOfFood)
    {
        foreach (Transform child in transform)
            if (child.CompareTag("Food"))
            {
                Destroy(child.gameObject);
                noOfFood--;
                if (noOfFood <= 0)
                    break;
            }
    }

    public Vector3 foodPlace()
    {
        return foodSpot.position;
    }

    /// <summary>
    /// Random angle with a length up to 0.5.
    /// </summary>
    public static Vector3 randomFoodPosOffset()
    {
        return Geometry.createVector3(Random.Range(0f, 360f), Random.Range(0f, 0.5f));
    }

    public void resetMaxSpeed()
    {
        maxSpeed = MaxSpeedInitial;
    }

    /// <summary>
    /// Positions are added at the same index as the player so the three lists stay aligned.
    /// </summary>
    void addPlayer(PlayerScript player)
    {
        playersOnBoat.Add(player);
        playersLastLocalPosition.Add(transform.InverseTransformPoint(player.body.position));
        playersLastPosition.Add(player.body.position);
    }

    float playerPosLength(PlayerScript player)
    {
        return Geometry.lengthOfVector3(player.transform.position - transform.position);
    }

    float playerPosAngle(PlayerScript player)
    {
        return Geometry.differenceOfAnglesNegative(transform.eulerAngles.z,
                Geometry.angleOfVector3(player.transform.position - transform.position));
    }

    /// <summary>
    /// When no non-null player is left, the lists are replaced with empty ones, which also drops
    /// stale null entries.
    /// </summary>
    void updatePlayerPositions()
    {
        bool playersAvailable = false;
        for (int i = 0; i < playersOnBoat.Count; i++)
            if (playersOnBoat[i] != null)
            {
                playersAvailable = true;
                playersLastLocalPosition[i] = transform.InverseTransformPoint(playersOnBoat[i].body.position);
                playersLastPosition[i] = playersOnBoat[i].body.position;
            }
        if (!playersAvailable)
        {
            playersOnBoat = new List<PlayerScript>();
            playersLastPosition = new List<Vector3>();
            playersLastLocalPosition = new List<Vector3>();
        }
    }

    void removePlayer(PlayerScript player)
    {
        // The three lists are trimmed at the same index so they stay aligned.
        int index = playersOnBoat.IndexOf(player);
        playersOnBoat.RemoveAt(index);
        playersLastPosition.RemoveAt(index);
        playersLastLocalPosition.RemoveAt(index);
        updatePlayerPositions();
    }

    /// <summary>
    /// With chance probability, roll picks one of eight equal bands (roll 0.3 &lt; 3/8 selects
    /// engines), and that item loses one. Ladders, buckets-only aside, and fishing rods are not in
    /// the table. Oars never drop below 1, go from 2 to 1 only if an engine exists, and the last
    /// engine burns only with two or more oars, so the boat keeps two oars or an engine.
    /// </summary>
    public static void burn(float probability)
    {
        if (probability > Random.value)
        {
            float roll = Random.value;
            float divider = 8f;
            if (roll < 1 / divider)
            {
                if (noOfOars > 1)
                {
                    if (noOfOars != 2 || noOfEngines > 0)
                        noOfOars--;
                }
            }
            else if (roll < 2 / divider)
            {
                if (noOfMaps > 0)
                    noOfMaps--;
            }
            else if (roll < 3 / divider)
            {
                if (noOfEngines > 0)
                {
                    if (noOfEngines != 1 || noOfOars > 1)
                        noOfEngines--;
                }
            }
            else if (roll < 4 / divider)
            {
                if (noOfBuckets > 0)
                    noOfBuckets--;
            }
            else if (roll < 5 / divider)
            {
                if (noOfBinoculars > 0)
                    noOfBinoculars--;
            }
            else if (roll < 6 / divider)
            {
                if (noOfWindroses > 0)
                    noOfWindroses--;
            }
            else if (roll < 7 / divider)
            {
                if (noOfSleeps > 0)
                    noOfSleeps--;
            }
            else if (roll < 8 / divider)
            {
                if (noOfAutoControls > 0)
                    noOfAutoControls--;
            }
        }
    }

}
