/*
 * Shows a localised closing message that stays invisible for 5 s, fades in over the next 10 s,
 * then waits for any key to load scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoEndTextAppear : MonoBehaviour {
	private Text text;
	private float timer=0;
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		// Any language other than EN gets the Turkish text.
		if (Game.lang == Lang.EN){
			text.text = "Thanks for playing."
			+"\n\nSoul Searching is being developed by Evrazo."
			+"\n\nFull version coming sometime next year."
			+"\n\nHope to see you again!";
		}else{
			text.text = "Oynadığınız için teşekkürler."
			+"\n\nSoul Searching Evrazo tarafından geliştirilmekte."
			+"\n\nTam sürümü gelecek sene çıkacak."
			+"\n\nTekrar görüşmek üzere!";
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (timer <= 15){
			// initial phase
			timer += Time.deltaTime;
			if (timer>5){
				// For example, at timer 10 the alpha is 0.5.
				text.color = new Color(text.color.r,text.color.g,text.color.b,(timer-5)/10);
			}else{
				text.color = new Color(text.color.r,text.color.g,text.color.b,0);
			}
		}else{
			// waiting
			text.color = new Color(text.color.r,text.color.g,text.color.b,1);
			// Key presses are accepted only after the fade-in completes.
			if (Input.anyKeyDown){
				UnityEngine.SceneManagement.SceneManager.LoadScene(0);
			}
		}
	}
}
