/*
 * Handles clicks on the startup screen. Only the object named LOGO-BTN responds: it plays the
 * first AudioSource when the saved sound flag is on and tells the StartupFader on the Fader object
 * to start its fade.
 */
using UnityEngine;
using UnityEngine.UI;


/***************************************************

>>>SCRIPT TO CONTROL LOD BUTTON FUNCTIONALITY

***************************************************/

[RequireComponent (typeof(AudioSource))] 
public class StartupBtn : MonoBehaviour {

    GameData gD;
	float interval;

    AudioSource sfxMusic;
    AudioSource sfxMenuSelect;
    private bool sound;

	// Use this for initialization
	void Start ()
    {
        gD = new GameData(Application.persistentDataPath + "/gD.json");
        // Read once at Start, so later changes to the setting are not seen.
        sound = gD.getSound();

		AudioSource[] sfx = GetComponents<AudioSource>();
		sfxMenuSelect = sfx[0];
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Time.time > interval)
        {
		    interval = Time.time + 0.016f;
			
		}
	}

    void OnMouseDown()
    {
        // Any object carrying this script can be clicked, but only LOGO-BTN does anything.
        if(gameObject.name == "LOGO-BTN")
        {
            if (sound == true) { sfxMenuSelect.Play(); }
            GameObject faderObj = GameObject.Find("Fader");
            StartupFader fader = (StartupFader)faderObj.GetComponent(typeof(StartupFader));
            fader.Fader();
        }
    }

}
