/*
 * Forwards contacts from Player-tagged colliders on this child trigger to the FishScript on its
 * parent, on entry and again on every stay; if the parent has no FishScript, contacts are ignored.
 */
using UnityEngine;

public class FishPlayerTrigger : MonoBehaviour {

    private FishScript parent;

	// Use this for initialization
	void Start () {
        parent = transform.parent.GetComponent<FishScript>();		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
       
        if (parent != null)
        {
            if (other.CompareTag("Player"))
            {
                parent.playerTrigger(other);
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (parent != null)
        {
            if (other.CompareTag("Player"))
            {
                parent.playerTrigger(other);
            }
        }
    }
}
