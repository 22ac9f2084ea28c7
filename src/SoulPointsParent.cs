/*
 * Tracks soul points kept as children of one registered instance and, once at least 25 are picked
 * up, trades 25 of them for a soul island spawned at the boat. Every static method reads instance,
 * so Awake must have run first, and soulIsland must hold a prefab before checkForSoulIsland
 * instantiates it.
 */
using UnityEngine;

public class SoulPointsParent : MonoBehaviour {
	public static GameObject soulIsland;
	public static SoulPointsParent instance;

	void Awake() {
		instance = this;
	}

	public static int countPickedUpSoulPoints() {
		int counter = 0;
		// Only active children count, and each child is expected to carry a SoulPoint.
		foreach(Transform child in instance.transform) {
			if(child.gameObject.activeSelf) {
				if(child.GetComponent<SoulPoint>().pickedUp) counter++;
			}
		}
		return counter;
	}

	/// <summary>
	/// Deactivates, rather than destroys, up to noOfSoulPoints active picked-up points in child
	/// order; with fewer available it stops at the end.
	/// </summary>
	public static void destroyPickedUpSoulPoints(int noOfSoulPoints) {
		int counter = 0;
		foreach(Transform child in instance.transform) {
			if(counter >= noOfSoulPoints) break;
			if(child.gameObject.activeSelf) {
				if(child.GetComponent<SoulPoint>().pickedUp) {
					child.gameObject.SetActive(false);
					counter++;
				}
			}
		}
	}

	public static void checkForSoulIsland() {
		if(countPickedUpSoulPoints() >= 25) {
			destroyPickedUpSoulPoints(25);

			Achievement.Get("soulIsland").Achieve(false);

			// x and y follow the boat, while the final z is taken from the prefab, replacing the
			// forward offset.
			GameObject island = Instantiate(soulIsland, BoatScript.position + Vector3.forward * 2f, Quaternion.identity);
			island.transform.position = new Vector3(island.transform.position.x, island.transform.position.y, soulIsland.transform.position.z);
		}
	}

	public static void destroyAllSoulPoints() {
		foreach(Transform child in instance.transform) {
			child.gameObject.SetActive(false);
		}
	}
}
