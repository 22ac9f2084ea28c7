/*
 * Answers distance and lookup queries over the islands, which are the children of the single
 * registered instance. Awake stores that instance, and every static query except initIslands needs
 * it set. The nearest-island queries measure from BoatScript.instance, skip islands within dIgnore
 * units, and start from 999999 as the best distance.
 */
using System.Collections.Generic;

using UnityEngine;

public class IslandsControl : MonoBehaviour {
	public static IslandsControl instance;

	void Awake () {
		instance = this;
	}

	public static void initIslands(Transform trans){
		// Rebuilds the shared container list from scratch, so a second call drops earlier entries;
		// children without an IslandContainer are left out.
		IslandContainer.islandContainers = new List<IslandContainer>();
		for (int i = 0; i < trans.childCount; i++){
			if (trans.GetChild(i).GetComponent<IslandContainer>() != null){
				IslandContainer.islandContainers.Add(trans.GetChild(i).GetComponent<IslandContainer>());
			}
			if (trans.GetChild(i).GetComponent<IslandWhole>() != null){
				trans.GetChild(i).GetComponent<IslandWhole>().Init();
			}
		}
	}

	public static float AngleToClosestIsland(float dIgnore = 15){
		float closestDistance = 999999;
		// If every island lies within dIgnore, this random angle in the range 0–360 is returned.
		float closestAngle = Random.value*360;
		for (int i = 0; i < instance.transform.childCount; i++){
			float d = Geometry.lengthOfVector3(instance.transform.GetChild(i).transform.position-BoatScript.instance.transform.position);
			if (d>dIgnore){
				if (d<closestDistance){
					closestDistance = d;
					closestAngle = Geometry.angleOfVector3(instance.transform.GetChild(i).transform.position-BoatScript.instance.transform.position);
				}
			}
		}
		return closestAngle;
	}

	public static Transform GetClosestIsland(bool playerNotStepped = false, float dIgnore = 15){
		float closestDistance = 999999;
		float closestUnsteppedDistance = 999999;
		Transform closestIsland = null;
		Transform closestUnsteppedIsland = null;
		for (int i = 0; i < instance.transform.childCount; i++){
			float d = Geometry.lengthOfVector3(instance.transform.GetChild(i).transform.position-BoatScript.instance.transform.position);
			if (d>dIgnore){
				if (d<closestDistance){
					closestDistance = d;
					closestIsland = instance.transform.GetChild(i);
				}
				// Every child beyond dIgnore must carry an IslandContainer here. One pass tracks
				// both the nearest island overall and the nearest one not yet stepped on.
				if (d<closestUnsteppedDistance && !instance.transform.GetChild(i).GetComponent<IslandContainer>().playerSteppedOnThisIsland){
					closestUnsteppedDistance = d;
					closestUnsteppedIsland = instance.transform.GetChild(i);
				}
			}
		}
		// With playerNotStepped, this falls back to the nearest island overall when all have been
		// visited; the result is null when no island lies beyond dIgnore.
		if (playerNotStepped && closestUnsteppedIsland!=null){
			return closestUnsteppedIsland;
		} else {
			return closestIsland;
		}
	}

	public static float LengthOfClosestIsland(Vector3 pos){
		float closestDistance = 999999;
		for (int i = 0; i < instance.transform.childCount; i++){
			// There is no ignore radius here, and with no children the result stays 999999.
			float d = Geometry.lengthOfVector3(instance.transform.GetChild(i).transform.position-pos);
			if (d<closestDistance){
				closestDistance = d;
			}
		}
		return closestDistance;
	}

	public static IslandContainer Get(Island type){
		if (instance!=null){
			for (int i = 0; i < instance.transform.childCount; i++){
				if (instance.transform.GetChild(i).GetComponent<IslandContainer>().islandType==type){
					return instance.transform.GetChild(i).GetComponent<IslandContainer>();
				}
			}
		}
		// Reached both when no instance is set and when no child has the requested type.
		Debug.Log("IslandsControl.instance is null, boss.");
		return null;
	}

}
