/*
 * Drives the world map overlay. World positions map to map space by adding a pan offset and
 * dividing by zoom. Offset and zoom are static, so mapPosition and every map island share them.
 * Awake registers the instance and hides the map, and each opening re-centres it on the boat.
 * Update then applies zoom and pan input, places the background sprite and the boat marker, and
 * sets localized control hints. addIsland and removeIsland keep one MapIsland child per tracked
 * world island.
 */
using UnityEngine;
using UnityEngine.UI;


public class Map : MonoBehaviour
{
    public static Map instance;

    public PlayerScript player;
    public Transform mapSprite, centerOfTheWorld, you;
    float firstLossyScale = 20;
    public float mapSpriteScale = 300;
    public GameObject mapIslandPrefab;
    public static float zoom;
    public static float minZoom = 5f, maxZoom = 700;
    public static Vector2 offset;
    public static Vector2 mouseSlide;
    public static Island missionIsland = Island.Graveyard;
    Vector3 mousePos;
    float offsetTimer;

    public Transform canvasParent;
    public Text textTitle, textTutorial;
    void OnEnable()
    {
        // With the offset set to minus the boat's position, mapPosition puts the boat at the map's
        // centre.
        offset = new Vector2(-BoatScript.position.x, -BoatScript.position.y);
        zoom = 200;
        // Mouse panning waits briefly after opening, so the first delta isn't measured against a
        // mousePos left over from an earlier session.
        offsetTimer = 0.3f;
        if (canvasParent != null)
            canvasParent.gameObject.SetActive(true);
    }
    void OnDisable()
    {
        if (canvasParent != null)
            canvasParent.gameObject.SetActive(false);
    }

    void Awake ()
	{
		instance = this;
	    zoom = 80;
        // These values only hold until the map is first opened, because OnEnable overwrites them.
        offset = new Vector2(5, 0) * zoom;
        mousePos = Vector3.zero;
        // Awake has already set the instance, so addIsland works while the map stays hidden.
        gameObject.SetActive(false);
        mouseSlide = Vector2.zero;
    }
    void Start()
    {
    }

    void Update ()
	{
	    // Undoes the parent's scale so the map keeps the same size on screen: localScale = 20 /
	    // parent scale.
	    transform.localScale = Vector3.one * firstLossyScale / transform.parent.localScale.x;
        // Sensitivity grows with zoom, so input feels alike at any zoom level; at zoom 200, a
        // wheel value of 0.1 reduces zoom by 200/20 × 20 × 0.1 = 20.
        float zoomSensitivity = zoom / 20;
	    if (offsetTimer > 0)
	        offsetTimer -= Game.dtPure;

	    if (!Game.debugCameraZoomOff && !Game.paused)
        {
	        if (Input.GetAxisRaw(InputStr.MouseScrollWheel) != 0)
	            zoom -= zoomSensitivity * 20 * Input.GetAxisRaw(InputStr.MouseScrollWheel);
	        float axis = CameraScript.GetZoomJoystickAxis();
            if (Mathf.Abs(axis) > 0.1f)
	            zoom -= zoomSensitivity * 1 * axis;
            if (Input.GetAxis(InputStr.ZoomKeyboard) != 0)
                zoom -= zoomSensitivity * 1 * Input.GetAxis(InputStr.ZoomKeyboard);
        }
        
        if (zoom < minZoom)
            zoom = minZoom;
        else if (zoom > maxZoom)
            zoom = maxZoom;

        for (int i = 0; i < Game.instance.players.Length; i++)
        {
            // Only the map's own player pans it; the movement is scaled by zoom so on-screen pan
            // speed stays constant.
            if (Game.instance.players[i] == player)
                offset -= new Vector2(Game.instance.players[i].horizontalAxis, Game.instance.players[i].verticalAxis) * Game.dtPure * 5 * zoom;
        }
        
        // A new mouse press restarts the slide total; dragging then adds to it.
        if (Game.mouseDown)
            mouseSlide = Vector2.zero;

        if (player.controller == PlayerScript.Controller.Keyboard || player.controller == PlayerScript.Controller.Mouse)
        {
            if (offsetTimer <= 0 && !Game.mouseDown && Game.mouse)
            {
                // The mouse delta is halved and multiplied by zoom to turn it into a world-space
                // offset change.
                Vector2 move = new Vector2(MousePosition.x - mousePos.x, MousePosition.y - mousePos.y) / 2 * zoom;
                offset += move;
                mouseSlide += move;
            }
        }
        mousePos = MousePosition.get;

        // mapPosition gives z −0.1, so the sprite sits at 0 and the boat marker at −0.2, keeping
        // the marker in front.
        mapSprite.position = transform.position + mapPosition(centerOfTheWorld.position) + new Vector3(0, 0, 0.1f);
        // Scale is inversely proportional to zoom: at zoom 300 it is 1, and at zoom 150 it is 2.
        mapSprite.localScale = Vector3.one * mapSpriteScale / zoom;
        you.position = transform.position + mapPosition(BoatScript.position) +new Vector3(0, 0, -0.1f);

        // In single-player or outside full boat mode, the hint follows the globally active
        // controller; otherwise it follows this map's player. Languages other than EN and TR leave
        // the text unchanged.
        if (!Game.fullBoatMode || Game.noOfPlayers < 2)
        {
            if (Game.activeController == PlayerScript.Controller.Controller)
            {
                if (Game.lang == Lang.EN)
                    textTutorial.text = "Move with Thumb Sticks or Dpad\nZoom in/out with Left and Right Triggers\nClose with A";
                else if (Game.lang == Lang.TR)
                    textTutorial.text = "Hareket çubuklarıyla hareket edin\nSağ ve Sol Arka Butonlarıyla yakınlaştırın\nA ile kapatın";
            }
            else
            {
                if (Game.lang == Lang.EN)
                    textTutorial.text = "Move with WASD or Arrow keys or Drag with Mouse\nZoom in/out with O and P or Mouse Wheel\nClose with Space or Mouse Click";
                else if (Game.lang == Lang.TR)
                    textTutorial.text = "WASD ya da Ok tuşlarıyla hareket edin ya da Fare ile Sürükleyin\nO ve P tuşlarıyla ya da Fare Tekerleğiyle yakınlaştırın\nBoşluk ile ya da Fareyle tıklayarak kapatın";
            }
        }
        else if (player != null && player.controller == PlayerScript.Controller.Controller)
        {
            if (Game.lang == Lang.EN)
                textTutorial.text = "Move with Thumb Sticks or Dpad\nZoom in/out with Left and Right Triggers\nClose with A";
            else if (Game.lang == Lang.TR)
                textTutorial.text = "Hareket çubuklarıyla hareket edin\nSağ ve Sol Arka Butonlarıyla yakınlaştırın\nA ile kapatın";
        }
        else
        {
            if (Game.lang == Lang.EN)
                textTutorial.text = "Move with WASD or Arrow keys or Drag with Mouse\nZoom in/out with O and P or Mouse Wheel\nClose with Space or Mouse Click";
            else if (Game.lang == Lang.TR)
                textTutorial.text = "WASD ya da Ok tuşlarıyla hareket edin ya da Fare ile Sürükleyin\nO ve P tuşlarıyla ya da Fare Tekerleğiyle yakınlaştırın\nBoşluk ile ya da Fareyle tıklayarak kapatın";
        }
    }
    public static void addIsland(Transform island, Island islandType = Island.None)
    {
        if (instance == null)
            Debug.Log("instance = null");
        if (island == null)
            Debug.Log("island = null");

        // The marker is placed by the current offset and zoom and is parented to the map.
        MapIsland i = Instantiate(instance.mapIslandPrefab, instance.transform.position + mapPosition(island.position), Quaternion.identity).GetComponent<MapIsland>();
        i.name = "MapIsland";
        i.realWorldIsland = island;
        i.transform.parent = instance.transform;

        // Only generic islands get a random rotation; typed islands keep their orientation.
        if (islandType == Island.None)
            i.transform.Rotate(Vector3.forward * Random.Range(0f, 360f));
        i.islandType = islandType;
    }

    public static void removeIsland(Transform island)
    {
        if (instance == null)
            Debug.Log("instance = null");
        if (island == null)
            Debug.Log("island = null");

        // Every marker linked to the island is destroyed, so duplicates are all removed.
        foreach (Transform t in instance.transform)
        {
            MapIsland i = t.GetComponent<MapIsland>();
            if (i != null)
                if (i.realWorldIsland == island)
                    Destroy(t.gameObject);
        }
    }
    /// <summary>
    /// Example: at offset (−100, −50) and zoom 200, world (300, 50) maps to (1, 0, −0.1).
    /// </summary>
    public static Vector3 mapPosition(Vector3 pos)
    {
        return new Vector3((pos.x + offset.x) / zoom, (pos.y + offset.y) / zoom, -0.1f);
    }

}
