using UnityEngine;
using UnityEngine.SceneManagement;
public class DemoEnder : MonoBehaviour {
	public int sceneId;
	public GameObject devil;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Once the devil object is destroyed, marks the dream as shown and removes itself.
		if (devil == null){
			GameState.dreamShown3 = true;
			Destroy (gameObject);
		}
	}
}
