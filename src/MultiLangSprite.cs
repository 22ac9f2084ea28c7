/*
 * Each frame, shows the tr or en sprite on this object's SpriteRenderer to match Game.lang.
 */
using UnityEngine;

public class MultiLangSprite : MonoBehaviour
{
    private SpriteRenderer sprite;

    public Sprite tr;
    public Sprite en;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Any language other than Lang.TR gets the en sprite.
        if(Game.lang == Lang.TR)
        {
            sprite.sprite = tr;
        }
        else
        {
            sprite.sprite = en;
        }
    }
}
