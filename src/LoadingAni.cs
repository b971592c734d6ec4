/*
 * Every 0.4 s moves the object 10 units along x and reverses after three steps, so from x 0 it
 * goes to -10, -20, -30, then back to 0.
 */
using UnityEngine;

public class LoadingAni : MonoBehaviour 
{
	const float updateTimeInterval = 0.4f;

	Transform myTrans;
	
	float dir = -1;
	Vector3 moveDistance = new Vector3(10.0f, 0.0f, 0.0f);
	int turnCount;
	float timeSpan;
	
	void Start() 
	{
		myTrans = transform;
	}

	void FixedUpdate () 
	{
		timeSpan += Time.fixedDeltaTime;
		if (timeSpan >= updateTimeInterval)
		{
			timeSpan -= updateTimeInterval;			
			
			myTrans.localPosition += moveDistance * dir;
			turnCount++;
			if (turnCount == 3)
			{
				dir = dir * -1;
				turnCount = 0;
			}				
		}
	}
}
