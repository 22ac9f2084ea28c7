/*
 * Passes a child collider's trigger contacts to the parent KillerWhale's shared OnTrigger handler.
 */
using UnityEngine;

public class KillerWhaleTrigger : MonoBehaviour {
	public KillerWhale killerWhale;

	void Start () {
		killerWhale = transform.parent.GetComponent<KillerWhale>();
	}

	void OnTriggerEnter2D(Collider2D other){
		killerWhale.OnTrigger(other);
	}

	void OnTriggerStay2D(Collider2D other){
		killerWhale.OnTrigger(other);
	}
}
