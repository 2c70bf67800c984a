/*
 * Toggles the saved sound-effects setting from a UI button. Start shows the sprite for the stored
 * flag, and Press flips the flag in GameData, swaps the sprite and passes the change on to the
 * menu's MenuBtn.
 */
using UnityEngine;
using UnityEngine.UI;


/***************************************************

>>>SCRIPT TO CONTROL SFX BUTTON

***************************************************/

public class BtnSound : MonoBehaviour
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
		state = gD.getSound();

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
        // Reads the flag from gD again before flipping, so the stored value decides the new state.
        state = gD.getSound();

        if (state == true)
        {
            gD.setSound(false);
            rend.sprite = texOff;
            state = false;
            
        }
        else
        {
            gD.setSound(true);
            rend.sprite = texOn;
            state = true;
        }

        rend.enabled = false;
        rend.enabled = true;

        // SoundToggle flips MenuBtn's cached sound flag, which gates the select sound in
        // LoadScene, and writes the setting again.
        GameObject menu = GameObject.Find("MenuCanvas");
        MenuBtn mb = (MenuBtn)menu.GetComponent(typeof(MenuBtn));
        mb.SoundToggle();
    }
}
