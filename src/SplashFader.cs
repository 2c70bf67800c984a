/*
 * Fades a splash image and then loads scene index 1. On each 16 ms tick, Update lowers the
 * RawImage alpha by 0.05 until the coroutine sets selected after 3 seconds. After that, Update
 * raises the alpha again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashFader : MonoBehaviour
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
        StartCoroutine(Fader());
    }

    IEnumerator Fader()
    {
        yield return new WaitForSeconds(3f);
        selected = true;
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
				// Rising from about 0, alpha passes 0.95 after roughly 20 ticks; LoadScene is then
				// called on each tick until the scene changes.
				if(alpha>0.95f)
				{
					
                    SceneManager.LoadScene(1);
				
				}
			}
		}
	}
}
