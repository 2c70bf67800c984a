/*
 * Runs the main menu from the MenuCanvas object. It caches the sound and music flags from the
 * saved GameData, plays a select sound and starts a fade when a level is chosen, and relays the
 * music and sound toggles from the option buttons. It also shows or hides the purchase panel.
 * Level tiles call LoadScene or ToggleIap, and BtnMusic and BtnSound call MusicToggle and
 * SoundToggle.
 */
using UnityEngine;
using UnityEngine.UI;


/***************************************************

>>>SCRIPT TO CONTROL MENU BUTTON FUNCTIONALITY

***************************************************/

[RequireComponent (typeof(AudioSource))] 
public class MenuBtn : MonoBehaviour {

    GameData gD;

    AudioSource sfxMusic;
    AudioSource sfxMenuSelect;
    /// <summary>
    /// Cached at Start and changed only by SoundToggle and MusicToggle, so a change made by other
    /// means is not seen here.
    /// </summary>
    private bool sound;
    private bool music;

    public GameObject iapUiObj;

	// Use this for initialization
	void Start ()
    {
        gD = new GameData(Application.persistentDataPath + "/gD.json");
        
        sound = gD.getSound();
        music = gD.getMusic();

		AudioSource[] sfx = GetComponents<AudioSource>();
		// Uses the first AudioSource as the select sound; RequireComponent ensures there is at
		// least one.
		sfxMenuSelect = sfx[0];

        // Opens the purchase panel at startup when level 6 has state "C" and the unlocked flag is
        // false.
        if (gD.getLevelState(6) == "C" && gD.getUnlockedState() == false)
        {
            ToggleIap();
        }
	}

    public void LoadScene(int level)
    {
        if (sound == true) { sfxMenuSelect.Play(); }

        // Stores the chosen level before starting the Fader's fade-out with the "restart" argument
        // and a 0.05 step.
        gD.setLevel(level);

        GameObject faderObj = GameObject.Find("Fader");
        Fader fader = (Fader)faderObj.GetComponent(typeof(Fader));
        fader.FadeOut("restart", 0.05f);
        
    }

    public void MusicToggle()
    {
        // Flips the cached flag, saves it, and tells the musicManager on the _MusicManager object
        // to turn music on or off to match.
        if (music == true)
        {
            music = false;
            gD.setMusic(false);
            GameObject musicManObj = GameObject.Find("_MusicManager");
            musicManager sfx = musicManObj.GetComponent<musicManager>();
            sfx.ToggleMusic(false);
        }
        else
        {
            music = true;
            gD.setMusic(true);
            GameObject musicManObj = GameObject.Find("_MusicManager");
            musicManager sfx = musicManObj.GetComponent<musicManager>();
            sfx.ToggleMusic(true);
        }
    }
    public void SoundToggle()
    {
        if (sound == true)
        {
            sound = false;
            gD.setSound(false);
        }
        else
        {
            sound = true;
            gD.setSound(true);
        }
    }

    public void ToggleIap()
    {
        // activeInHierarchy is also false when a parent is inactive; in that case this calls
        // SetActive(true).
        if(iapUiObj.activeInHierarchy == true)
        {
            iapUiObj.SetActive(false);
        }
        else
        {
            iapUiObj.SetActive(true);
        }
    }

    public void FBLike()
    {
        //open facebook dlg
        Application.OpenURL("https://www.facebook.com/examplegamepage");
    }

    public void GPlus()
    {
        //open g+ dlg
        Application.OpenURL("https://play.google.com/store/search?q=exampledeveloper");
    }

}
