/*
 * Holds the object at the world size it had when enabled until startScalingTime, then shrinks it
 * linearly over the rest of period, optionally fading its volume too, and then deactivates it.
 * Disabling restores the original size.
 */
using UnityEngine;

public class ScaleDownAndDisable : MonoBehaviour
{
    public float period = 10f;
    public float timer;
    public float startScalingTime = 6f;
    Vector3 scale;

    public bool affectVolume;
    WelnoriaAudioSource welnoriaAudioSource;
    float firstVolume;

    private void OnEnable()
    {
        timer = 0f;
        scale = transform.lossyScale;

        if (affectVolume)
        {
            welnoriaAudioSource = GetComponent<WelnoriaAudioSource>();
            firstVolume = welnoriaAudioSource.volume;
        }
    }

    private void OnDisable()
    {
        timer = 0f;
        // The world scale is converted to local scale using only the parent's x scale.
        transform.localScale = scale / transform.parent.lossyScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Game.dt;

        if (timer < startScalingTime)
        {
            transform.localScale = scale / transform.parent.lossyScale.x;

            if (affectVolume)
                welnoriaAudioSource.changeVolume(firstVolume);
        }

        else if (timer < period)
        {
            transform.localScale -= scale / transform.parent.lossyScale.x * Game.dt / (period - startScalingTime);

            // Volume falls linearly to zero: with period 10 and startScalingTime 6, at timer 8 it
            // is half of firstVolume.
            if (affectVolume)
                welnoriaAudioSource.changeVolume(firstVolume * (period - timer) / (period - startScalingTime));
        }
        else
            gameObject.SetActive(false);
    }

    public void ResetScaling()
    {
        OnDisable();
    }
}
