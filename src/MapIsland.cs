/*
 * Draws one island's icon and label on the map, following a real island in the game world. Start
 * finds the island's IslandContainer, creates a label from the static mapTextPrefab under
 * Map.instance.canvasParent, and picks a sprite and base scale from islandType. Every frame Update
 * places the icon through Map.mapPosition, scales it against Map.zoom, and moves the label on
 * screen. The label text is rebuilt only when Game.lang or the visited flag changes.
 * islandPriority decides whether the label blinks and at which zoom it hides. mapTextPrefab must
 * be assigned before any Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapIsland : MonoBehaviour {

    //variables

    public Island islandType;
    [HideInInspector] private string islandName;
    private Text mapText;
    public Transform realWorldIsland; //not the icon Island in the map, but the actual Island in the game
    private IslandContainer islandContainer; //the island set on the map
    /// <summary>
    /// Base scale before zoom: 0.5, doubled to 1.0 for Island.None. Update divides it by Map.zoom.
    /// </summary>
    private float firstScale;
    const float firstScaleNormal = 0.5f;

    public Sprite spriteNone;
    public Sprite spriteHome;
    public Sprite spriteLonelyman;
    public Sprite spriteBusy;
    public Sprite spriteWhite;
    public Sprite spriteGreen;
    public Sprite spriteVolcano;
    public Sprite spriteCave;
    public Sprite spriteFinal;
    public Sprite spriteCoopHome;

    /// <summary>
    /// The language the label was last built for. Start never sets it, so it begins as Lang.EN;
    /// with Turkish active, the first Update rebuilds the label once.
    /// </summary>
    private Lang lang;

    /// <summary>
    /// Cached playerSteppedOnThisIsland, compared each frame to spot when the island becomes
    /// visited.
    /// </summary>
    bool visited;

    public bool isNew; //so it'll blink if it's newly created
    Color color;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Game.time when Start ran. OnEnable reads it to end the new-island state.
    /// </summary>
    float time;

    public static GameObject mapTextPrefab;

    //functions

    void OnEnable() {
        // Clears isNew once more than 120 seconds of game time have passed since Start, checked
        // only when the object is enabled again. On the first enable this runs before Start, and
        // Start then sets isNew back to true.
        if (isNew && Game.time > time + 120f) {
            isNew = false;
        }
    }

    void Start() {
        islandContainer = realWorldIsland.GetComponent<IslandContainer>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        mapText = Instantiate(mapTextPrefab).GetComponent<Text>();
        // worldPositionStays is false, so the label keeps the prefab's local layout under the
        // canvas.
        mapText.transform.SetParent(Map.instance.canvasParent, false);
        mapText.name = "MapText";

        firstScale = MapIsland.firstScaleNormal;

        // Seeding visited here stops Update from rebuilding the label on the first frame for an
        // island already stepped on.
        visited = islandContainer.playerSteppedOnThisIsland;

        //changing sprite, name & scale according to the island we're setting on the map
        switch (islandType) {
            case Island.Home:
                // Home and CoopHome swap sprites when GameState.randomMap is set: Home gets
                // spriteCoopHome, and CoopHome gets spriteHome.
                if (GameState.randomMap != null) {
                    spriteRenderer.sprite = spriteCoopHome;
                } else {
                    spriteRenderer.sprite = spriteHome;
                }
                break;
            case Island.Graveyard:
                spriteRenderer.sprite = spriteLonelyman;
                break;
            case Island.Lonelyman:
                spriteRenderer.sprite = spriteLonelyman;
                break;
            case Island.Busy:
                spriteRenderer.sprite = spriteBusy;
                break;
            case Island.White:
                spriteRenderer.sprite = spriteWhite;
                break;
            case Island.Green:
                spriteRenderer.sprite = spriteGreen;
                break;
            case Island.Volcano:
                spriteRenderer.sprite = spriteVolcano;
                break;
            case Island.Cave:
                spriteRenderer.sprite = spriteCave;
                break;
            case Island.Final:
                spriteRenderer.sprite = spriteFinal;
                break;
            case Island.CoopHome:
                if (GameState.randomMap != null) {
                    spriteRenderer.sprite = spriteHome;
                } else {
                    spriteRenderer.sprite = spriteCoopHome;
                }
                break;
            case Island.None:
                firstScale = MapIsland.firstScaleNormal * 2f;
                spriteRenderer.sprite = spriteNone;
                break;
        }

        // Sets the label text and position now, so they are correct before the first Update.
        changeMapText();
        int p = islandPriority(islandType);
        positionMapText(p);

        // Set here with no condition, overriding whatever OnEnable decided before Start.
        isNew = true;
        time = Game.time;

        transform.localEulerAngles = realWorldIsland.eulerAngles;
    }

    void changeMapText() {
        //adding text FirstIsland on the map above islands
        mapText.text = islandToString(Game.lang, islandType, Game.fullBoatMode);

        // Home never gets the visited suffix. The rich-text colour tag keeps the suffix white,
        // whatever colour Update gives the label.
        if (islandType != Island.Home && islandContainer.playerSteppedOnThisIsland) {
            mapText.text += "\n<color=#ffffffff>" + (Game.lang == Lang.TR ? "(gidildi)" : "(visited)") + "</color>";
        }
    }
		
    void Update() {
        int p = islandPriority(islandType);

        // Rebuilds the text only on a change, not every frame.
        if (lang != Game.lang || visited != islandContainer.playerSteppedOnThisIsland) {
            visited = islandContainer.playerSteppedOnThisIsland;
            lang = Game.lang;
            changeMapText();
        }

        // Priority above 1 (Home, Final) blinks as a triangle wave. At Game.time 3.2, d = 0.2; at
        // 3.8, d = 0.8, folded to 0.2. The grey therefore swings between black and 0.5 grey each
        // second. Alpha comes from the sprite renderer.
        if (p > 1) {
            float d = Game.time % 1f;
            if (d > 0.5f) {
                d = 1f - d;
            }
            color = new Color(d, d, d, spriteRenderer.color.a);
        } else {
            color = new Color(0f, 0f, 0f, spriteRenderer.color.a);
        }

        // Only the RGB goes to the label, which keeps its own alpha; the sprite itself is not
        // recoloured.
        mapText.color = new Color(color.r, color.g, color.b, mapText.color.a);

        //setting position
        transform.position = transform.parent.position + Map.mapPosition(realWorldIsland.position);

        //changing icon size a bit according to zoom
        float size = Map.zoom > 50f ? (Map.zoom / 50f) : 1f; //don't scale less
        transform.localScale = Vector3.one * size * firstScale / Map.zoom;

        //positioning map text
        positionMapText(p);
    }

    /// <summary>
    /// Priority 2 and above always shows the label. Priority 1 shows it below zoom 300. Priority 0
    /// (None) and -1 show it only below zoom 100.
    /// </summary>
    void positionMapText(int priority) {
        //hide mapText if zoom far away
        if (mapText != null) {
            if (priority > 1) {
                mapText.gameObject.SetActive(true);
            } else if (priority == 1) {
                mapText.gameObject.SetActive(Map.zoom < 300f);
            } else {
                mapText.gameObject.SetActive(Map.zoom < 100f);
            }


            // The label sits 0.6 world units above the icon, or below for Home outside full boat
            // mode. That point goes to screen space, then moves a further 50 × lossyScale.x in the
            // same direction, so larger icons push the label farther out.
            if (mapText.gameObject.activeSelf) {
                mapText.transform.position =
                Camera.main.WorldToScreenPoint(
                    transform.position + new Vector3(0f,
                        (!Game.fullBoatMode && islandType == Island.Home ? -1f : 1f
                        ) * 0.6f, 0f
                    )
                );
                mapText.transform.position +=
                    Vector3.up * (!Game.fullBoatMode && islandType == Island.Home ? -1f : 1f)
                        * transform.lossyScale.x * 50f; //changing the position according to Island's scale
            }
        }


    }

    /// <summary>
    /// Static, so it needs no instance. Any Lang other than TR gets the English name. CoopHome's
    /// name depends on fullBoatMode. An island value without a case returns string.Empty.
    /// </summary>
    public static string islandToString(Lang lang, Island island, bool fullBoatMode) {
        string nameOfIsland = string.Empty;

        switch (island) {
            case Island.Home:
                if (lang == Lang.TR) {
                    nameOfIsland = "Anayurt";
                } else {
                    nameOfIsland = "Homeland";
                }
                break;
            case Island.CoopHome:
                if (fullBoatMode) {
                    if (lang == Lang.TR) {
                        nameOfIsland = "Neşeli Ada";
                    } else {
                        nameOfIsland = "Joyous Island";
                    }
                } else {
                    if (lang == Lang.TR) {
                        nameOfIsland = "Kayıp Ada";
                    } else {
                        nameOfIsland = "Lost Island";
                    }
                }
                break;
            case Island.Graveyard:
                if (lang == Lang.TR) {
                    nameOfIsland = "Mezarlık";
                } else {
                    nameOfIsland = "Graveyard";
                }
                break;
            case Island.Lonelyman:
                if (lang == Lang.TR) {
                    nameOfIsland = "Yalnız Adamın Adası";
                } else {
                    nameOfIsland = "Lonely Man's Island";
                }
                break;
            case Island.Busy:
                if (lang == Lang.TR) {
                    nameOfIsland = "Meşgul Ada";
                } else {
                    nameOfIsland = "Busy Island";
                }
                break;
            case Island.Green:
                if (lang == Lang.TR) {
                    nameOfIsland = "Yeşil Ada";
                } else {
                    nameOfIsland = "Green Island";
                }
                break;
            case Island.White:
                if (lang == Lang.TR) {
                    nameOfIsland = "Beyaz Ada";
                } else {
                    nameOfIsland = "White Island";
                }
                break;
            case Island.Volcano:
                if (lang == Lang.TR) {
                    nameOfIsland = "Volkan Adası";
                } else {
                    nameOfIsland = "Volcano Island";
                }
                break;
            case Island.Cave:
                if (lang == Lang.TR) {
                    nameOfIsland = "Mağara Adası";
                } else {
                    nameOfIsland = "Cave Island";
                }
                break;
            case Island.Final:
                if (lang == Lang.TR) {
                    nameOfIsland = "???";
                } else {
                    nameOfIsland = "???";
                }
                break;
            case Island.None:
                if (lang == Lang.TR) {
                    nameOfIsland = "küçük ada";
                } else {
                    nameOfIsland = "small island";
                }
                break;
        }

        return nameOfIsland;
    }

    /// <summary>
    /// Returns 3 for Home and Final, 1 for CoopHome and the named islands, 0 for None, and -1 for
    /// any other value. Update and positionMapText use it for blinking and for the zoom limits.
    /// </summary>
    public int islandPriority(Island island) {
        switch (island) {
            case Island.Home:
                return 3;
            case Island.CoopHome:
                return 1;

            case Island.Graveyard:
                return 1;
            case Island.Lonelyman:
                return 1;
            case Island.Busy:
                return 1;
            case Island.Green:
                return 1;
            case Island.White:
                return 1;
            case Island.Volcano:
                return 1;
            case Island.Cave:
                return 1;
            case Island.Final:
                return 3;

            case Island.None:
                return 0;
        }

        return -1;
    }
}
