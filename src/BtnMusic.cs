/*
 * Toggles the saved music setting from a UI button. Start shows the sprite for the stored flag,
 * and Press flips the flag in GameData, swaps the sprite and passes the change on to the menu's
 * MenuBtn.
 */
using UnityEngine;
using UnityEngine.UI;


/***************************************************

>>>SCRIPT TO CONTROL BGM BUTTON

***************************************************/

public class BtnMusic : MonoBehaviour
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
		state = gD.getMusic();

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
        Debug.Log("Music Press");
        // Reads the flag from gD again before flipping, so the stored value decides the new state.
        state = gD.getMusic();

        if (state == true)
        {
            gD.setMusic(false);
            rend.sprite = texOff;
            state = false;
            
        }
        else
        {
            gD.setMusic(true);
            rend.sprite = texOn;
            state = true;
        }

        rend.enabled = false;
        rend.enabled = true;

        // MusicToggle flips MenuBtn's own cached flag, writes the setting again and switches the
        // music manager, so the two flags must start in step or they end up opposite.
        GameObject menu = GameObject.Find("MenuCanvas");
        MenuBtn mb = (MenuBtn)menu.GetComponent(typeof(MenuBtn));
        mb.MusicToggle();
    }
}
