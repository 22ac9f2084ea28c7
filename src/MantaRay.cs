/*
 * Runs a scripted event in which a ray rises under the boat, holds it, and then carries it to the
 * nearest island. FixedUpdate steps through three states in order. BeingBorn grows and fades the
 * ray in while it follows the boat. Waiting pulses its size and pins the boat until the soul NPC
 * is destroyed. Moving pushes ray, boat and living players toward the island until arrival, when
 * Finish snaps everyone into place and destroys the ray. Finish can also be triggered by
 * MantaRayCollision when the ray touches an island.
 */
using System.Collections.Generic;
using UnityEngine;

public class MantaRay : MonoBehaviour
{
    public TintScript tint;
    public Transform transformm;
    public Rigidbody2D bodyy;
    public SoulNPC soulNPC;
    public Transform island;

    /// <summary>
    /// The scale grows from minScale to maxScale at birth and then pulses by fluctuatingScale over
    /// each fluctuatingTime period.
    /// </summary>
    const float minScale = 10, maxScale = 15, fluctuatingScale = 1, fluctuatingTime = 4;
    public enum State
    {
        BeingBorn,
        Waiting,
        Moving
    }
    public State state;
    float scaleTimer;
    Rigidbody2D body, boatBody;
    public Vector3[] soulPointLocalPositions;
    public Transform sparklesParent;
    List<SpriteRenderer> sparkles;
    List<Vector3> sparklePositions;
    float splashTimer;
    // Use this for initialization
    void Start()
    {
        body = transformm.GetComponent<Rigidbody2D>();
        boatBody = BoatScript.instance.transform.GetComponent<Rigidbody2D>();
        tint.inWater = true;
        tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 0);
        soulNPC.gameObject.SetActive(false);
        state = State.BeingBorn;
        transformm.localScale = new Vector3(minScale, minScale, 1);
        island = IslandsControl.GetClosestIsland(true, maxScale);
        transformm.eulerAngles = Vector3.forward * Geometry.angleOfVector3(island.position - transformm.position);
        GetComponent<OnIslandScript>().enabled = false;
        sparkles = new List<SpriteRenderer>();
        sparklePositions = new List<Vector3>();
        foreach (Transform t in sparklesParent)
        {
            sparkles.Add(t.GetComponent<SpriteRenderer>());
            sparklePositions.Add(t.localPosition);
        }
        for (int i = 0; i < sparkles.Count; i++)
        {
            sparkles[i].color = new Color(1, 1, 1, Random.value);
        }
    }

    void FixedUpdate()
    {
        switch (state)
        {
            case State.BeingBorn:
                transformm.localScale += new Vector3(1, 1, 0) * Game.dtPhysics * 0.4f;
                // Alpha tracks growth: (scale − 10) / 5, so at scale 12.5 the ray is half visible.
                // At 0.4 per unit of dtPhysics, growing from 10 to 15 takes 12.5 units.
                tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, (transformm.localScale.x - minScale) / (maxScale - minScale));
                if (transformm.localScale.x >= maxScale)
                {
                    state = State.Waiting;
                    tint.inWater = false;
                    tint.selfColor = new Color(tint.selfColor.r, tint.selfColor.g, tint.selfColor.b, 1);
                    BoatScript.instance.objectThatDisablesBoatControl = transformm;
                    GetComponent<OnIslandScript>().enabled = true;
                    // Each local point is converted to world space so the soul points spawn on the
                    // ray's body wherever it lies.
                    foreach (var t in soulPointLocalPositions)
                    {
                        ObjectPool.soulPointPool.get(transformm.TransformPoint(t));
                        soulNPC.gameObject.SetActive(true);
                    }
                }
                // While being born, the ray stays under the boat.
                bodyy.position = new Vector2(BoatScript.instance.transform.position.x, BoatScript.instance.transform.position.y);
                break;
            case State.Waiting:
                CameraScript.AddScreenShake(0.1f, 0.1f);
                scaleTimer += Game.dtPhysics;
                scaleTimer = scaleTimer % fluctuatingTime;
                // Triangle wave over a 4-unit period: at timer 0 the scale is 15, at 1 it is 15.5,
                // at 2 it is 16, and at 3 it is back to 15.5.
                float scale = maxScale + fluctuatingScale * (scaleTimer > fluctuatingTime / 2 ? fluctuatingTime - scaleTimer : scaleTimer) / fluctuatingTime * 2;
                transformm.localScale = new Vector3(scale, scale, 1);
                BoatScript.instance.body.MovePosition(new Vector2(transformm.position.x, transformm.position.y));
                // A destroyed Unity object compares equal to null, so destroying the soul NPC
                // starts the journey.
                if (soulNPC == null)
                    state = State.Moving;
                break;
            case State.Moving:
                CameraScript.AddScreenShake(0.4f, 0.4f);
                // Each step moves Game.dtPhysics × 100 toward the island.
                Vector3 diff = Geometry.normalizeVector3(island.position - transformm.position, Game.dtPhysics * 100);
                bodyy.position += new Vector2(diff.x, diff.y);
                BoatScript.instance.body.MovePosition(bodyy.position);
                for (int i = 0, l = Game.instance.players.Length; i < l; i++)
                    if (Game.instance.players[i] != null && Game.instance.players[i].gameObject.activeSelf && !Game.instance.players[i].isDead)
                        Game.instance.players[i].body.MovePosition(bodyy.position);
                Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
                // Clearing the boat's velocity keeps physics from drifting it away from the
                // position forced above.
                boatBody.velocity = Vector2.zero;
                boatBody.angularVelocity = 0;
                splashTimer += Game.dtPhysics;
                // About every 0.03 time units, 50 splashes appear at random angles up to 2 units
                // around the ray.
                if (splashTimer > 0.03f)
                {
                    splashTimer = 0;
                    for (int i = 0; i < 50; i++)
                    {
                        BoatSplashPool.get(transform.position + Vector3.forward * 0.1f + Geometry.createVector3(Random.value * 360, Random.value * 2));
                    }
                }
                // Arrival is detected when the step length exceeds the remaining distance to the
                // island.
                if (Geometry.lengthOfVector3(diff) > Geometry.lengthOfVector3(island.position - transformm.position))
                    Finish();
                break;
        }
        // Every physics step, each sparkle jitters up to 0.1 from its rest position and gets a
        // random alpha, giving a flicker.
        for (int i = 0; i < sparkles.Count; i++)
        {
            sparkles[i].transform.localPosition = sparklePositions[i] + Geometry.createVector3(Random.value * 360f, Random.value * 0.1f);
            sparkles[i].color = new Color(1, 1, 1, Random.value);
        }
        transformm.eulerAngles = Vector3.forward * Geometry.angleOfVector3(island.position - transformm.position);
        // The ray moves only by direct position writes, so its own velocity is zeroed to stop
        // collisions from moving it.
        body.velocity = Vector2.zero;
        body.angularVelocity = 0;
    }
    /// <summary>
    /// Puts boat and living players on the ray's final position, then shakes and flashes the camera
    /// before destroying the ray's root object.
    /// </summary>
    public void Finish()
    {
        BoatScript.instance.body.MovePosition(bodyy.position);
        for (int i = 0, l = Game.instance.players.Length; i < l; i++)
            if (Game.instance.players[i] != null && Game.instance.players[i].gameObject.activeSelf && !Game.instance.players[i].isDead)
                Game.instance.players[i].body.MovePosition(bodyy.position);
        CameraScript.AddScreenShake(1, 1);
        CameraScript.flashColor(Color.white);
        Destroy(transformm.gameObject);
    }

  
}

public class MantaRayCollision : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Touching any collider whose parent carries an IslandScript ends the journey early;
    /// GetComponentInChildren also searches this object itself.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.parent != null && other.transform.parent.GetComponent<IslandScript>())
        {
            GetComponentInChildren<MantaRay>().Finish();
        }
    }
}
