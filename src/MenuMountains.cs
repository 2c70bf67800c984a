using UnityEngine;

public class MenuMountains : MonoBehaviour 
{
	float interval;	
	float yRot;
	
	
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
		
			Quaternion mRot = Quaternion.Euler(0,yRot,0);
			transform.localRotation = mRot;
			// At most one 0.02 degree step per 16 ms, about 1.25 degrees a second; wrapping keeps
			// the angle below 360.
			yRot += 0.02f;
			if(yRot > 360){yRot -= 360;}

		}
	}
}
