/*
 * Sets the attached Rigidbody2D's centre of mass to com once, at Start.
 */
using UnityEngine;

public class RigidbodyCenterOfMass : MonoBehaviour
{
    public Vector2 com;

    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        rb.centerOfMass = com;
    }
}
