/*
 * Runs a two-phase strike effect. While lit, colour cycling and animation run and the sprite turns
 * toward the camera. After period seconds it stops them, may spawn fire, then fades out over
 * another period and deactivates itself.
 */
using UnityEngine;


public class Thunder : MonoBehaviour {

    private float timer;
    private bool fadeOut;
    public float period;
    public TintScript tint;
    
    /// <summary>
    /// Resets to the lit phase at full opacity each time the object is enabled.
    /// </summary>
    void OnEnable () {
        GetComponent<WelnoriaColorChanger>().enabled = true;
        GetComponent<WelnoriaAnimation>().enabled = true;
        timer = 0;
        fadeOut = false;
        tint.selfColor = Color.white;
    }
	
	void Update () {
        transform.eulerAngles = Vector3.forward * Geometry.angleOfVector3(Camera.main.transform.position-transform.position);
        timer += Game.dt;
        if (!fadeOut) {
            if (timer >= period) {
                fadeOut = true;
                timer = 0;
                GetComponent<WelnoriaColorChanger>().enabled = false;
                GetComponent<WelnoriaAnimation>().enabled = false;
                tint.changingColor = Color.white;
                // Half of all strikes spawn fire. The integer Random.Range excludes its upper
                // bound, so n is 1 or 2, and each fire is placed one unit away at a random angle.
                if (Random.value<0.5f) {
                    for (int i=0, n=Random.Range(1,3); i<n; i++) {
                        Vector3 p = transform.position + Geometry.createVector3(Random.value*360, 1);
                        p.z = -2;
                        ObjectPool.firePool.get(p).GetComponent<Collider2D>().enabled=true;
                    }
                }
            }
        } else {
            if (timer >= period) {
                gameObject.SetActive(false);
            } else {
                tint.selfColor = new Color(1,1,1,(period-timer)/period);
            }
        }
	}
}
