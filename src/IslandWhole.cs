/*
 * Randomises one island piece on Init. When both scale bounds are nonzero it applies a random
 * scale and quarter-turn rotation, then scatters fruit around its centre.
 */
using UnityEngine;

public class IslandWhole : MonoBehaviour {

    public int minNumberOfFruits;
    public int maxNumberOfFruits;
    public float minScale;
    public float maxScale;

    public void Init() {
        if (minScale != 0 && maxScale != 0) {
            // The scale is drawn from minScale to maxScale, and rotation is 0, 90, 180 or 270
            // degrees.
            transform.localScale = Random.Range(minScale, maxScale) * Vector3.one;
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
            transform.Rotate(0, 0, Random.Range(0, 4) * 90);
        }
        // Integer Random.Range excludes the upper bound, so bounds of 2 and 5 give 2 to 4 fruits.
        var noOfFruits = Random.Range(minNumberOfFruits, maxNumberOfFruits);
        for (int i = 0; i < noOfFruits; i++) {
            // Each fruit is placed at a random angle, at a distance between 1 and 0.4 times the x
            // scale, at z 0.05, and is registered with this object's IslandContainer.
            var fruit = Fruit.create(new Vector3(transform.position.x, transform.position.y, 0.05f) + Geometry.createVector3(Random.Range(0f, 360f), Random.Range(1f, 0.4f * transform.localScale.x)), GetComponent<IslandContainer>());
            fruit.transform.SetParent(transform);
            fruit.ForceAwake();
        }
    }

}
