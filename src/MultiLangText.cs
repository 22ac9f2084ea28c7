/*
 * Defines the two languages and a component that shows textEN or textTR on its Text. The text is
 * rewritten only when Game.lang differs from the cached lang.
 */
using UnityEngine;
using UnityEngine.UI;

public enum Lang {
    EN,
    TR,
}

public class MultiLangText : MonoBehaviour
{
    public string textEN;
    public string textTR;

    private Lang lang;

    private Text text;

    void Start()
	{
        text = GetComponent<Text>();
        lang = Game.lang;
        changeText();
	}

    void changeText() {
        switch (lang) {
            case Lang.EN:
                text.text = textEN;
                break;
            case Lang.TR:
                text.text = textTR;
                break;
        }
    }
	
	// Update is called once per frame
	void Update()
	{
        // Comparing against the cached value avoids resetting the text every frame.
        if (lang != Game.lang) {
            lang = Game.lang;
            changeText();
        }
	}
}
