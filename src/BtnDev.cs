/*
 * Toggles a saved dev-commands setting from a UI button. Start reads the stored flag from a
 * GameData file in the persistent data folder and shows the matching sprite, and Press flips the
 * stored value and swaps the sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;


/***************************************************

>>>SCRIPT TO CONTROL DEV COMMANDS BUTTON

***************************************************/

public class BtnDev : MonoBehaviour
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
		state = gD.getDev();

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
        state = gD.getDev();

        if (state == true)
        {
            gD.setDev(false);
            rend.sprite = texOff;
            state = false;
            
        }
        else
        {
            gD.setDev(true);
            rend.sprite = texOn;
            state = true;
        }

        rend.enabled = false;
        rend.enabled = true;
    }
}
