// The start: scene 5, the older build's first scene, the text menu (Menu) that picks the mode, the
// number of players, the language and the music, and quits; its start rows load the main menu (scene 1).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void TextMenuScene()
    {
        MainCamera(0f, 0f, 5f);
        PlatformServices();
        Transform canvas = Canvas();
        Text text = Make.Text("MenuText", canvas, "", -200f, 0f);
        Make.Add<Menu>(text.gameObject).infoText = Make.Text("InfoText", canvas, "", 200f, 0f);
    }
}
