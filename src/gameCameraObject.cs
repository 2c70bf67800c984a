/*
 * Moves the gameplay camera by hand and on its own. In play mode, space plus a mouse drag or a
 * single-finger drag above the bottom fifth of the screen pans it. After a quiet spell it eases
 * toward a view target blended with the player's position. In edit mode only panning applies and
 * rotation is reset. The manager hands in the player object. SetView then sets the target,
 * snapping to the player on its first call and ignoring later calls until a two-second startup
 * coroutine finishes.
 */
using System.Collections;
using UnityEngine;

public class gameCameraObject : MonoBehaviour
{
    public float mouseSensitivity = 10.0F;
    float speed = 0.005f;

    Vector3 offsetPosition = Vector3.zero;
    Vector3 gotoPosition = Vector3.zero;
    bool gotoActive = true;
    bool immediate = true;
    float dampTime = 1f;
    private Vector3 velocity = Vector3.zero;

    private GameData gD;
    bool devMode;
    gameManager gameManagerScript;
    float interval;
    Vector3 lastPosition;
    Vector3 playerPos;
    Vector2 touchPos;
    Vector2 touchOrigPos;
    bool touchActive;
    bool coolOff;
    Quaternion targetRotation;
    GameObject playerObj;

    // Use this for initialization
    void Start()
    {
        gD = new GameData(Application.persistentDataPath + "/gD.json");
        // Dev mode turns off the automatic follow in play mode, leaving only manual panning.
        devMode = gD.getDev();
        GameObject tempObj = GameObject.Find("_Manager");
        gameManagerScript = (gameManager)tempObj.GetComponent(typeof(gameManager));
        targetRotation = Quaternion.Euler(10, -15, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManagerScript.playMode == true)
        {
            if (Input.GetKey("space"))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    lastPosition = Input.mousePosition;
                }
                if (Input.GetMouseButton(0))
                {
                    Vector3 diff = Input.mousePosition - lastPosition;
                    // Pixel movement is scaled down 250 times and inverted, so dragging 100 pixels
                    // right moves the camera 0.4 units left, as if dragging the world.
                    diff /= 250f;
                    transform.Translate(-diff.x, -diff.y, 0);
                    lastPosition = Input.mousePosition;
                }
                // Any manual pan pushes the automatic follow back four seconds.
                interval = Time.time + 4f;
            }

            else
            {
                if ((Input.touchCount == 1) && (Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    touchPos = Input.GetTouch(0).position;
                    touchOrigPos = transform.position;
                    touchActive = false;
                }
                else if ((Input.touchCount == 1) && (Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    // Touches in the bottom 20% of the screen never pan. A drag must travel more
                    // than 5% of screen height before panning starts, and the anchor is then reset
                    // so the camera does not jump by that dead zone.
                    if (Input.GetTouch(0).position.y > (Screen.height * 0.2f))
                    {
                        if ((Vector2.Distance(touchPos, Input.GetTouch(0).position) > (Screen.height * 0.05f)) || (touchActive == true))
                        {
                            if (touchActive == false)
                            {
                                touchPos = Input.GetTouch(0).position;
                                touchOrigPos = transform.position;
                                touchActive = true;
                            }
                            // Position is recomputed from the anchor each frame rather than
                            // accumulated: a 200 pixel drag moves the camera 1 unit.
                            Vector2 newPos = touchOrigPos + ((touchPos - Input.GetTouch(0).position) * 0.005f);
                            transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
                            interval = Time.time + 4f;
                        }
                    }
                }
                else if (devMode == false)
                {
                    // Runs on any play-mode frame that is not a single-touch begin or move, once
                    // the manual-pan delay has passed.
                    if (Time.time > interval)
                    {
                        Vector3 offset = new Vector3(gotoPosition.x, gotoPosition.y, transform.position.z) - new Vector3(transform.position.x, transform.position.y, transform.position.z);
                        Vector3 destination = transform.position + offset;
                        if (playerObj)
                        {
                            Vector3 pOffset = destination - new Vector3(playerObj.transform.position.x, playerObj.transform.position.y, transform.position.z);
                            // Pulls the target 20% toward the player while keeping z: target x 10
                            // and player x 0 give a destination x of 8.
                            destination -= pOffset * 0.2f;
                        }
                        transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
                    }
                }
            }
            transform.rotation = targetRotation;
        }
        else
        {
            if (Input.GetKey("space"))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    lastPosition = Input.mousePosition;
                }
                if (Input.GetMouseButton(0))
                {
                    Vector3 diff = Input.mousePosition - lastPosition;
                    diff /= 250f;
                    transform.Translate(-diff.x, -diff.y, 0);
                    lastPosition = Input.mousePosition;
                }
                interval = Time.time + 1f;
            }

            else
            {
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        Vector2 v = Input.GetTouch(0).deltaPosition;
                        // Edit-mode touch pans by the finger's per-frame delta scaled by frame
                        // time, with no dead zone.
                        transform.Translate(-v.x * Time.deltaTime * 1f, -v.y * Time.deltaTime * 1f, 0f);
                        interval = Time.time + 1f;
                    }
                }
            }
            transform.rotation = Quaternion.identity;
            offsetPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Started by the first SetView. After two seconds it restores slow damping, aims at the
    /// requested view and opens SetView to later calls.
    /// </summary>
    IEnumerator ViewStartup(Vector3 vec)
    {
        yield return new WaitForSeconds(2f);

        dampTime = 1f;
        gotoPosition = vec;
        coolOff = true;
    }

    public void SetView(Vector3 vec)
    {
        if (immediate == true)
        {
            // The first call needs playerObj set already, since it snaps both position and target
            // to the player with fast damping.
            dampTime = 0.1f;

            gotoPosition = playerObj.transform.position;
            transform.position = playerObj.transform.position;
            StartCoroutine(ViewStartup(vec));
        }
        else
        {
            // Until the startup coroutine sets coolOff, later calls are dropped.
            if (coolOff == true)
            {
                gotoPosition = vec;
                gotoActive = true;
            }
        }
        immediate = false;
    }

    public void SetPlayerObj(GameObject obj)
    {
        playerObj = obj;
    }

}
