using UnityEngine;
using UnityEngine.UI;

public class screadTxt : MonoBehaviour
{
    // One text asset a level; line n is the text of story sensor n.
    public TextAsset[] txt;
    gameManager gameManagerScript;
    Text rend;
    string line = "";
    int count;
    float interval;

	void Start ()
    {
        rend = GetComponent<Text>();
        GameObject tempObj = GameObject.Find("_Manager");
        gameManagerScript = (gameManager)tempObj.GetComponent(typeof(gameManager));
	}

	// Update is called once per frame
	void Update ()
    {
		if(Time.time > interval)
        {
		    interval = Time.time + 0.016f;

            // One more letter of the line per tick, each with its sound.
            if (count < line.Length)
            {
                count++;
                rend.text = line.Substring(0, count);
                gameManagerScript.SfxPlay("scread", 1f);
            }
		}
	}

    public void startText(int level, int sensorNo)
    {
        string[] lines = txt[level - 1].ToString().Split('\n');
        line = lines[sensorNo - 1].TrimEnd('\r');
        count = 0;
        rend.text = "";
        gameManagerScript.SfxPlay("screadStart", 1f);
    }
}
