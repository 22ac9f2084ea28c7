using UnityEngine;

public class WelnoriaRandomSprite : MonoBehaviour {

    public Sprite[] sprites;

	SpriteRenderer spriteRenderer;
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Max is exclusive, so any index can be picked. An empty array throws.
		spriteRenderer.sprite = sprites[Random.Range(0, sprites.Length)];
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
