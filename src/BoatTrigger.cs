/*
 * Forwards this child collider's trigger events to the BoatScript on its parent, which must have
 * one.
 */
using UnityEngine;

public class BoatTrigger : MonoBehaviour
{
    BoatScript boat;

    void Awake()
    {
        boat = transform.parent.GetComponent<BoatScript>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        boat.TriggerEnter2D(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        boat.TriggerStay2D(other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        boat.TriggerExit2D(other);
    }
}
