using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Each frame rebuilds the list of fish that count as near the rod, while canCatch is true.
/// </summary>
public class FishCatchingCollisionBox : MonoBehaviour {

    public const float FISH_MAX_LENGTH_TO_CATCH = 0.5f;
    public List<FishScript> fishes;
    public bool canCatch;
	
	// Use this for initialization
	void Start () {
        fishes = new List<FishScript>();	
	}
	
	// Update is called once per frame
	void Update () {
	
        if(fishes.Count > 0)
        {
            fishes.Clear();
        }

        if (canCatch)
        {
            foreach(FishScript f in FishScript.allFishes)
            {
                if(f != null && !f.isDead && !f.isFood)
                {
                    // Fish within 0.5 units are marked around the rod; fish farther away still
                    // stay in the list while stuckAroundRod is under stuckAroundRodPeriod.
                    if(Geometry.lengthOfVector3Cheap(f.transform.position - transform.position) < FISH_MAX_LENGTH_TO_CATCH)
                    {
                        fishes.Add(f);
                        f.aroundRod();
                    } else
                    {
                        if (f.stuckAroundRod < FishScript.stuckAroundRodPeriod)
                        {
                            fishes.Add(f);
                        }
                    }
                }
            }
        }       	
	}

    //sometimes I have this code here as I don't want to use a seaEventTrigger to translate ray to world point
    public void triggerEnter(GameObject other)
    {
        // Matches on the object name, so only objects named exactly "Fish" make a ripple.
        if(other.name == "Fish")
        {
            if (canCatch)
            {
                WaterRipple.create(transform.position, 1, 1f, 10f, 10f);
            }
        } else
        {
            if(other.GetComponent<KillerWhaleTrigger>() != null)
            {
                other.GetComponent<KillerWhaleTrigger>().killerWhale.getHit();
            }
        }
    }

    public void triggerExit(GameObject other)
    {
        if (other.name == "Fish")
        {
        }
    }
}
