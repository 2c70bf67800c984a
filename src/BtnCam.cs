/*
 * Toggles a saved camera setting from a UI button. Start reads the stored flag from a GameData
 * file in the persistent data folder and shows the matching sprite, and Press flips the stored
 * value and swaps the sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;


/***************************************************

>>>SCRIPT TO CONTROL CAMERA SHAKE BUTTON

***************************************************/

public class BtnCam : MonoBehaviour
{
    public Sprite texOff;
    public Sprite texOn;
    Image rend;

    private bool state;

    GameData gD;

	void Start ()
    {
        gD = new GameData(Application.persistentDataPath + "/gD.json");
        rend = GetComponent<Image>();
		state = gD.getCam();

        if (state == true)
        {
            rend.sprite = texOn;
        }
        else
        {
            rend.sprite = texOff;
        }
	}
	
    public void Press()
    {
        // Reads the flag from gD again before flipping, so the stored value, not the field,
        // decides the new state.
        state = gD.getCam();

        if (state == true)
        {
            gD.setCam(false);
            rend.sprite = texOff;
            state = false;
            
        }
        else
        {
            gD.setCam(true);
            rend.sprite = texOn;
            state = true;
        }

        rend.enabled = false;
        rend.enabled = true;
    }
}
