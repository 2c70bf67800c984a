/*
 * Runs the startup screen's image fade. Update lowers the RawImage alpha by 0.05 per 16 ms tick
 * until Fader() sets selected. It then raises the alpha and loads scene index 2 once alpha passes
 * 0.95. StartupBtn calls Fader when the logo button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartupFader : MonoBehaviour
{
    GameData gD;
    float alpha = 1.0f;
    float fadeTime = 0.05f; //1.0f is quick

    Color newCol;

    float interval;

    bool selected;

	// Use this for initialization
	void Start ()
    {
        gD = new GameData(Application.persistentDataPath + "/gD.json");
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(Time.time > interval)
        {
		    interval = Time.time + 0.016f;
			
			if(selected == false)
			{
                if (alpha > 0.0f)
                {
                    alpha -= fadeTime;
                }
				newCol = new Color(1f,1f,1f, alpha);
				GetComponent<RawImage>().color = newCol;

			}
			else
			{
                if (alpha < 1.0f)
                {
                    alpha += fadeTime;
                }
				newCol = new Color(1f,1f,1f, alpha);
				GetComponent<RawImage>().color = newCol;				
				if(alpha>0.95f)
				{
					
                    SceneManager.LoadScene(2);
				
				}
			}
		}
	}

    /// <summary>
    /// A call made during the first fade reverses it from the current alpha rather than waiting for
    /// it to finish.
    /// </summary>
    public void Fader()
    {
        selected = true;
    }
}
