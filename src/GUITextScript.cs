/*
 * Setting line moves the GUIText down 0.035 per line and scales its font with screen height.
 */
using UnityEngine;

public class GUITextScript : MonoBehaviour {
	int _line;
	
	void Start () {
    
	}
	
	void Update () {

	}

	public int line {
		get { return _line; }
		set {
			_line = value;

			this.transform.position = new Vector3(0.01f, 0.98f - _line*0.035f);
			GetComponent<GUIText>().fontSize = Mathf.RoundToInt(6 * Screen.height/320f);
		}
	}
}
