/*
 * Sets up and drives a camera that switches between perspective and orthographic views. At start
 * it derives the field of view from the screen aspect and picks background and fog colours from
 * the saved level number. Each frame it follows the manager's playMode flag, applies arrow and z
 * key zoom, and eases toward a fixed target that moves from z -5 to z -15 after two seconds. The
 * static helpers convert between Color32 and hex text, and Start uses hexToColor for every level
 * colour.
 */
using System.Globalization;
using UnityEngine;

public class gameCamera : MonoBehaviour
{
    public float mouseSensitivity = 10.0F;
    float speed = 5f;

    Vector3 offsetPosition = Vector3.zero;
    Vector3 gotoPosition = new Vector3(0, 0, -5f);
    float dampTime = 0.8f;
    private Vector3 velocity = Vector3.zero;

    gameManager gameManagerScript;
    private Camera cam;
    bool follow;
    float interval;
    GameData gD;
    Vector3 lastPosition;
    float zoomOldDistance;
    float zoomOldZ;
    float fov;
    float time;

    // Use this for initialization
    void Start()
    {
        // Deadline for the opening pull-back; Update moves the target z to -15 once Time.time
        // passes it.
        time = Time.time + 2f;
        cam = GetComponent<Camera>();
        GameObject tempObj = GameObject.Find("_Manager");
        gameManagerScript = (gameManager)tempObj.GetComponent(typeof(gameManager));
        // Field of view shrinks as the screen widens: aspect 0.5 gives 50 degrees, aspect 2 gives
        // 12.5.
        fov = ((1f / cam.aspect) * 25f);
        cam.fieldOfView = fov;

        // Only levels 1 to 13 set colours; any other level keeps the existing background and fog.
        gD = new GameData(Application.persistentDataPath + "/gD.json");
        int level = gD.getLevel();
        if (level == 1)
        {
            cam.backgroundColor = hexToColor("963960FF");
            RenderSettings.fogColor = hexToColor("8C1C4BFF");
        }
        if (level == 2)
        {
            cam.backgroundColor = hexToColor("1AAC85FF");
            RenderSettings.fogColor = hexToColor("00b383");
        }
        if (level == 3)
        {
            cam.backgroundColor = hexToColor("B75327FF");
            RenderSettings.fogColor = hexToColor("b03f0d");
        }
        if (level == 4)
        {
            cam.backgroundColor = hexToColor("572a74");
            RenderSettings.fogColor = hexToColor("401F56FF");
        }
        if (level == 5)
        {
            cam.backgroundColor = hexToColor("323C52FF");
            RenderSettings.fogColor = hexToColor("1f2d4b");
        }

        if (level == 6)
        {
            cam.backgroundColor = hexToColor("424447FF");
            RenderSettings.fogColor = hexToColor("36393f");
        }
        if (level == 7)
        {
            cam.backgroundColor = hexToColor("5A7074FF");
            RenderSettings.fogColor = hexToColor("3e676d");
        }
        if (level == 8)
        {
            cam.backgroundColor = hexToColor("654F6CFF");
            RenderSettings.fogColor = hexToColor("61416CFF");
        }
        if (level == 9)
        {
            cam.backgroundColor = hexToColor("813847FF");
            RenderSettings.fogColor = hexToColor("81172DFF");
        }
        if (level == 10)
        {
            cam.backgroundColor = hexToColor("2C4C17FF");
            RenderSettings.fogColor = hexToColor("23450CFF");
        }
        if (level == 11)
        {
            cam.backgroundColor = hexToColor("59899DFF");
            RenderSettings.fogColor = hexToColor("3f7991");
        }
        if (level == 12)
        {
            cam.backgroundColor = hexToColor("728739FF");
            RenderSettings.fogColor = hexToColor("657D23FF");
        }
        if (level == 13)
        {
            cam.backgroundColor = hexToColor("2F2454FF");
            RenderSettings.fogColor = hexToColor("241949");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so toggling the manager's flag changes the projection at once.
        if (gameManagerScript.playMode == true)
        {
            cam.orthographic = false;
        }
        else
        {
            cam.orthographic = true;
        }

        // Key zoom moves z and orthographic size together, but the SmoothDamp at the end eases the
        // position back toward gotoPosition, so only the size change lasts.
        if (Input.GetKeyDown("up"))
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.position.z + 1f);
            cam.orthographicSize = cam.orthographicSize - 0.2f;
        }
        if (Input.GetKeyDown("down"))
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.position.z - 1f);
            cam.orthographicSize = cam.orthographicSize + 0.2f;
        }
        if (Input.GetKeyDown("z"))
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -15f);
            cam.orthographicSize = 1;
        }

        if (Time.time > time)
        {
            gotoPosition.z = -15f;
        }

        // offset plus the current position is just gotoPosition, so the camera eases to (0,0,-5)
        // for two seconds and then to (0,0,-15), with dampTime 0.8 as the smoothing time.
        Vector3 offset = gotoPosition - transform.localPosition;
        Vector3 destination = transform.localPosition + offset;
        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, destination, ref velocity, dampTime);
    }

    public static string colorToHex(Color32 color)
    {
        // Two uppercase hex digits per channel, alpha dropped: Color32(255, 0, 16) gives "FF0010".
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", "");//in case the string is formatted 0xFFFFFF
        hex = hex.Replace("#", "");//in case the string is formatted #FFFFFF
        byte a = 255;//assume fully visible unless specified in hex
        // Channels come from fixed offsets after the prefixes are removed: "#80FF00" becomes
        // "80FF00", giving r 128, g 255, b 0 and alpha 255. Fewer than six characters throws from
        // Substring, and non-hex digits throw from byte.Parse.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        //Only use alpha if the string has enough characters
        if (hex.Length == 8)
        {
            // Exactly eight characters are needed; a seven-character string ignores its last
            // digit.
            a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        }
        // Color32 converts implicitly to Color, mapping each byte to the 0..1 range.
        return new Color32(r, g, b, a);
    }
}
