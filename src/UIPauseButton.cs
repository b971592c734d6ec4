/*
 * Each ClickEvent call flips a paused flag and sets Time.timeScale to 0 or 1.
 */
using UnityEngine;

public class UIPauseButton : MonoBehaviour {

	public UIPauseButton()
	{
		
	}
	
	private bool mPaused = false;

	void ClickEvent() {
		mPaused = !mPaused;
		if (mPaused) {
			Time.timeScale = 0f;
		} else {
			Time.timeScale = 1f;
		}
	}
}
