/*
 * Slides the object between its starting local position and a point 691 units to the right, at
 * 1000 units per second; each slideToggle call flips which end it heads for.
 */
using UnityEngine;

public class BtnSlider : MonoBehaviour {

    Vector3 gotoPos;
    Vector3 startPos;
    Vector3 endPos;
	void Start () {
	
        startPos = this.transform.localPosition;
        endPos = this.transform.localPosition + new Vector3(691, 0, 0);
        gotoPos = startPos;
    }
	
	void Update () {
            this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, gotoPos, 1000 * Time.deltaTime);
	
	}

    public void slideToggle()
    {
        if (gotoPos == startPos)
        {
            gotoPos = endPos;
        }
        else gotoPos = startPos;
    }
}
