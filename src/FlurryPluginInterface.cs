using UnityEngine;

/// <summary>
/// Analytics session start and end, implemented per platform.
/// </summary>
public abstract class FlurryPluginInterface
{
	public abstract void Start();
	public abstract void End();
	
} // end of class
