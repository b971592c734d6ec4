/*
 * Counts down from totalMin minutes by adding frame time into whole seconds. The needle turns 6
 * degrees per second, and each time second passes 59 the minute label drops by one, so a start of
 * 5 stops the timer at 0 after five minutes.
 */
using UnityEngine;

public class InGameTimer : MonoBehaviour 
{
	private Transform niddle;
	private UILabel counter;
	
	private int totalMin = 5;
	private int second;
	private int oldSecond = -1;
	private float dTime;
	private bool timerStop;
	
	void Awake()
	{
		Initialization();
	}
	void Update()
	{
		if(!timerStop)
			TimerWorks();
	}
	private void Initialization()
	{
		niddle = transform.Find("TimerNiddle");
		counter = transform.Find("DialogBox").GetComponent<UILabel>();
		counter.text = totalMin.ToString();
	}
	private void NiddleMoves()
	{
		Vector3 rotation = new Vector3(0,0,niddle.localEulerAngles.z);
		rotation.z = -second*6;
		
		if(rotation.z <= -360)
		{
			rotation.z = 0;
		}
		niddle.localEulerAngles = rotation;
	}
	private void TimerWorks()
	{
		dTime += Time.deltaTime;
		if(dTime >= 1.0f)
		{
			// Resetting to 0 rather than subtracting 1 drops any leftover fraction of that frame.
			dTime = 0;
			second++;
		}
		if(oldSecond != second)
		{
			if(second > 59)
			{
				second = 0;
				MinusMinute();
			}
			oldSecond = second;
			NiddleMoves();
		}
	}
	private void MinusMinute()
	{
		// Once the count reaches zero it is held at 0 and Update stops calling TimerWorks.
		if(--totalMin <= 0)
		{
			timerStop = true;
			totalMin = 0;
		}
		counter.text = totalMin.ToString();
	}
}
