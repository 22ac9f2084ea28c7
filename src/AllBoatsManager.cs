/*
 * Fills the shared BoatScript.boats list from the direct children of a given transform that carry
 * a BoatScript, and mirrors that list into an inspector field.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllBoatsManager : MonoBehaviour
{
    public List<BoatScript> boats;

    public static void initBoats(Transform trans)
    {
        BoatScript.boats = new List<BoatScript>();
        // Only direct children are visited; deeper descendants are not searched.
        foreach (Transform child in trans)
        {
            if (child.GetComponent<BoatScript>() != null)
            {
                BoatScript.boats.Add(child.GetComponent<BoatScript>());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the reference, not the items, so both fields name the same list.
        boats = BoatScript.boats;
    }
}
