/*
 * Drives one level tile in the menu. Start picks the tile's texture from the saved level state and
 * sets a start delay from its object name. Update then slides the tile toward the local origin
 * once that delay has passed. A click either asks MenuBtn to load the level or opens the purchase
 * panel.
 */
using UnityEngine;

public class MenuSegment : MonoBehaviour {

    public Texture texA;
    public Texture texC;
    public Texture texL;
    public Texture texU;
    public int lvl;
    GameData gD;

    float interval;

    int count;
    int pause;

	// Use this for initialization
	void Start ()
    {
        gD = new GameData(Application.persistentDataPath + "/gD.json");

        // Each LEVEL-SELECTn gets a delay of 5*(n-1) ticks; for example, LEVEL-SELECT3 waits 10
        // ticks. Any other name keeps 0.
        int inc = 5;
        int toggle = 0;

        string lvlState = gD.getLevelState(lvl);

        Renderer rend = GetComponent<Renderer>();

        // A state other than A, C, L or U leaves the material's texture unchanged.
        if (lvlState == "A")
            rend.material.mainTexture = texA;

        if (lvlState == "C")
            rend.material.mainTexture = texC;

        if (lvlState == "L")
            rend.material.mainTexture = texL;

        if (lvlState == "U")
            rend.material.mainTexture = texU;

        if (gameObject.name == "LEVEL-SELECT1") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT2") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT3") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT4") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT5") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT6") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT7") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT8") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT9") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT10") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT11") { pause = toggle; };
        toggle += inc;
        if (gameObject.name == "LEVEL-SELECT12") { pause = toggle; };
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.time > interval)
        {
            interval = Time.time + 0.016f;

            count++;
            // LEVEL-SELECT13 never moves.
            if (gameObject.name != "LEVEL-SELECT13")
            {
                // count rises once per 16 ms tick, so pause is a tick count; MoveTowards moves the
                // tile at most 1 unit per tick and stops exactly at zero.
                if (count > pause)
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, 1f);
                }
            }
        }
	}

    void OnMouseDown()
    {
        // Reads the state again on click instead of using the value read in Start.
        string lvlState = gD.getLevelState(lvl);

        // States A and C load the level and U opens the purchase panel; L or any other state does
        // nothing.
        if (lvlState == "A" || lvlState == "C")
        {
            GameObject menuSaveObj = GameObject.Find("MenuCanvas");
            MenuBtn menu = (MenuBtn)menuSaveObj.GetComponent(typeof(MenuBtn));
            menu.LoadScene(lvl);
        }
        else if (lvlState == "U")
        {
            GameObject menuSaveObj = GameObject.Find("MenuCanvas");
            MenuBtn menu = (MenuBtn)menuSaveObj.GetComponent(typeof(MenuBtn));
            menu.ToggleIap();
        }
    }
}
