/*
 * Makes each particle orbit its parent's local origin at the distance it started from, while also
 * spinning about its own axis. Starting distance, angle and a random turn speed are captured once
 * in Start; Update then advances the angles only while game time runs.
 */
using UnityEngine;

public class MagmaAnimator : MonoBehaviour
{
    public Transform[] particles;

    float[] distances;
    float[] angles;
    float[] turnSpeeds;
    // Use this for initialization
    void Start()
    {
        distances = new float[particles.Length];
        turnSpeeds = new float[particles.Length];
        angles = new float[particles.Length];
        for (int i = 0, l = particles.Length; i < l; i++)
        {
            distances[i] = Geometry.lengthOfVector3(particles[i].localPosition);
            angles[i] = Geometry.angleOfVector3(particles[i].localPosition);
            // The speed is divided by the distance, so farther particles turn more slowly.
            turnSpeeds[i] = Random.Range(3f, 5f) / distances[i];
            particles[i].localEulerAngles = new Vector3(0, 0, Random.Range(0, 360f));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // When time is stopped, for example while the magic menu is open, particles freeze in
        // place.
        if (Game.timeSpeed > 0)
        for (int i = 0, l = particles.Length; i < l; i++)
        {
            angles[i] += turnSpeeds[i] * Game.dt;
            
            // Only x and y follow the orbit; the particle's original z is kept.
            particles[i].localPosition = Geometry.createVector3(angles[i], distances[i]) + new Vector3(0, 0, particles[i].localPosition.z);
            particles[i].localEulerAngles += new Vector3(0, 0 ,1.8f * turnSpeeds[i] * Game.dt);
        }
    }
}
