using UnityEngine;

/// <summary>
/// The global button lock on the "UIButtonController" object that GameContext creates. Button
/// handlers return early while ButtonEnabled is false, so a scene change or an animation can lock
/// every button at once.
/// </summary>
public class UIButtonController : MonoBehaviour
{
	private bool buttonEnabled = true;

	private bool pending;			// a delayed change is waiting
	private bool pendingValue;
	private float remainTime;		// real time at which the delayed change is made

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void Update()
	{
		if (pending)
		{
			if (Time.realtimeSinceStartup >= remainTime)
			{
				pending = false;
				buttonEnabled = pendingValue;
			}
		}
	}

	public bool ButtonEnabled
	{
		get { return buttonEnabled; }
	}

	/// <summary>
	/// Without delay the lock takes the value at once. With delay the buttons are locked at once
	/// and take the value after delayTime seconds; e.g. (true, true, 1.5f) keeps input locked for
	/// 1.5 s. A later call replaces a change still waiting.
	/// </summary>
	public void SetButtonEnabled(bool enable, bool delay = false, float delayTime = 1.0f)
	{
		if (delay)
		{
			buttonEnabled = false;
			pending = true;
			pendingValue = enable;
			// The delay runs in real time: the pause menu (Time.timeScale 0) waits on it too.
			remainTime = Time.realtimeSinceStartup + delayTime;
		}
		else
		{
			pending = false;
			buttonEnabled = enable;
		}
	}

	public void SetEnabledTrue()
	{
		SetButtonEnabled(true);
	}

	public void InitData()
	{
		pending = false;
		buttonEnabled = true;
	}
}
