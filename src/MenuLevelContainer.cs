/*
 * Turns the object about Y from 315 to 360 degrees, 0.5 degrees per 16 ms tick (90 ticks). It then
 * sways X and Y between 0 and 5 degrees as the sine phase wraps at 3.14.
 */
using UnityEngine;

public class MenuLevelContainer : MonoBehaviour 
{
	float rotPause = 315f;
	float c;
	float interval;

	// Use this for initialization
	void Start ()	
	{
	
	}
	
	// Update is called once per frame
	void Update ()	
	{
		if(Time.time > interval)
		{	
			interval = Time.time + 0.016f;
		
			Quaternion newRot = Quaternion.Euler(0,rotPause,0);
			transform.rotation = newRot;
			if(rotPause < 360)
			{
				rotPause += 0.5f;
			}

			if(rotPause == 360)
			{
				c += 0.01f;
				if(c > 3.14f){c -= 3.14f;}
		
				Quaternion swayRot = Quaternion.Euler(Mathf.Sin(c)*5,Mathf.Sin(c)*5,0);
				transform.rotation = swayRot;
			}
		}
	}
}
