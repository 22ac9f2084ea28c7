/*
 * Spawns a school of 25 to 34 jumping fish, releasing one every 0.3 of Game.dt time from a point
 * offset from Game.instance against their heading, then removes its own component.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishJumpyGenerator : MonoBehaviour {
    private float timer, period, _angle, _speed;
    private int fishCount;
    private List<FishScript> fishes;
	// Use this for initialization
	void Start () {
        timer = 0f;
        period = 0.3f;
        // The school heads at right angles to the boat, toward one side or the other with equal
        // chance.
        _angle = BoatScript.instance.transform.eulerAngles.z + 90f;
        if (Random.value < 0.5f)
        {
            _angle -= 180f;
        }
        _speed = 2f;
        // Random.Range with ints excludes the maximum, so 25 to 34 fish are made up front and kept
        // inactive.
        fishCount = Random.Range(25, 35);

        fishes = new List<FishScript>();
        for(int i = 0; i < fishCount; i++)
        {
            FishScript f = Instantiate(SeaEvent.fishJumpy).GetComponent<FishScript>();
            f.gameObject.SetActive(false);
            fishes.Add(f);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    timer+=Game.dt;
        if(timer >= period)
        {
            // Decrementing before indexing releases fish from the last entry down to index 0, and
            // the release of index 0 ends the run.
            fishCount--;
            timer = 0f;
            FishScript f = fishes[fishCount];
            f.gameObject.SetActive(true);
            f.transform.parent = EffectsParent.instance.transform;
            f.transform.position = Game.instance.transform.position + Geometry.createVector3(_angle + 180, 10f) + (Vector3.forward * 12f);
            f.transform.position = f.transform.position + Geometry.createVector3(Random.Range(0f, 360f), Random.Range(0f, _speed / 4f));
            f.setType(Random.Range(0, 5));
            // Each fish is scaled to between 4 and 7 times unit size.
            f.transform.localScale = new Vector3(1, 1, 1) * Random.Range(2f, 3.5f) * 2f;
            f.angle = _angle + Random.Range(-10f, 10f);
            f.speed = _speed;
            f.Init();
            if(fishCount == 0)
            {
                // Only this component is destroyed; the released fish stay active under
                // EffectsParent.
                Destroy(this);
            }
        }
	}
}
