/*
 * Assembles the startup logo. At Start, each named piece is moved 12 units away from its scene
 * position and given a staggered delay. Update then slides the piece back toward that position
 * and, after 3.4 seconds, eases its rotation toward identity.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))] 
public class StartupLogo : MonoBehaviour {
	
	float interval;

	int count;	
	float pause;
	bool rotate;
	float waitTime;
	Vector3 startPos;

	// Use this for initialization
	void Start ()	
	{
		// Saved before any offset is applied, so it is the spot the piece returns to.
		startPos = transform.position;
		waitTime = Time.time + 3.4f;
		
	 	// LOGO-1 to LOGO-5 and LOGO-BTN get delays of 0, 0.3, 0.6, 0.9, 1.2 and 1.5 seconds. Any
	 	// other name keeps a delay of 0 and gets no offset.
	 	float inc = 0.3f;
		float toggle = 0;
		
		if(gameObject.name == "LOGO-1")
		{
			pause = toggle;
			transform.position = new Vector3(transform.position.x-12, transform.position.y, transform.position.z);
		}
		toggle += inc;
	 	if(gameObject.name == "LOGO-2")	
	 	{
			pause = toggle;
			transform.position = new Vector3(transform.position.x, transform.position.y+12, transform.position.z);
		}
    	toggle += inc;
    	if(gameObject.name == "LOGO-3")	
	 	{
			pause = toggle;
			transform.position = new Vector3(transform.position.x, transform.position.y-12, transform.position.z);
		}
		toggle += inc;
    	if(gameObject.name == "LOGO-4")	
	 	{
			pause = toggle;
			transform.position = new Vector3(transform.position.x, transform.position.y+12, transform.position.z);
		}    
		toggle += inc;
    	if(gameObject.name == "LOGO-5")	
	 	{
			pause = toggle;
			transform.position = new Vector3(transform.position.x+12, transform.position.y, transform.position.z);
		}
		toggle += inc;
    	if(gameObject.name == "LOGO-BTN")
	 	{
			pause = toggle;
			transform.position = new Vector3(transform.position.x, transform.position.y-12, transform.position.z);
		}
		
		// Turns the relative delay into an absolute time compared against Time.time.
		pause +=Time.time;
	}

	
	// Update is called once per frame
	void Update ()	
	{
		if(Time.time > interval)
		{	
			interval = Time.time + 0.016f;			
		
			count ++;
			if(Time.time > pause)
			{
				// Each applied tick moves the piece 15*deltaTime units and never overshoots
				// startPos.
				transform.position = Vector3.MoveTowards(transform.position, startPos,15*Time.deltaTime);
			}

			if(Time.time > waitTime)
			{
				// Slerp by a fraction of deltaTime per tick closes part of the remaining angle
				// each time, so the turn slows as it nears identity.
				transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.identity,Time.deltaTime*1f);
			}

		}
	}
}
