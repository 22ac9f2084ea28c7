/*
 * On waking, climbs the parent chain to the nearest ancestor that has an IslandContainer and adds
 * itself to that container's gold list, creating the list if it is still null. With no such
 * ancestor, nothing is registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gold : MonoBehaviour {

    void Awake() {
        Transform t = transform.parent;
        while (t != null) {
            if (t.GetComponent<IslandContainer>() != null) {
                IslandContainer islandContainer = t.GetComponent<IslandContainer>();
                if (islandContainer.golds == null) {
                    islandContainer.golds = new List<Gold>();
                }
                islandContainer.golds.Add(this);
                break;
            }
            t = t.parent;
        }
    }
}
