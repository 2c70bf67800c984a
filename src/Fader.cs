using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fader : MonoBehaviour
{
    float alpha = 1.0f;
    float fadeTime = 0.05f; //1.0f is quick

    Color newCol;

    float interval;

    bool selected;
    string scene;

	// Update is called once per frame
	void Update ()
    {
		if(Time.time > interval)
        {
		    interval = Time.time + 0.016f;
			
			if(selected == false)
			{
                // Alpha starts at 1 and falls one step per tick until FadeOut is called.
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
				// "menu" loads build index 2, "restart" the game scene 3, once alpha passes 0.95.
				if(alpha>0.95f)
				{
                    if (scene == "menu")
                    {
                        SceneManager.LoadScene(2);
                    }
                    if (scene == "restart")
                    {
                        SceneManager.LoadScene(3);
                    }
				}
			}
		}
	}

    /// <summary>
    /// Fades out at the given step per tick, then loads the scene that the name stands for.
    /// </summary>
    public void FadeOut(string scene, float fadeTime)
    {
        this.scene = scene;
        this.fadeTime = fadeTime;
        selected = true;
    }
}
