// Stand-in for the native analytics wrapper (com.galrarex.wrapper.WrapperStatistics) behind FlurryPlugin:
// it logs the session calls and sends nothing anywhere.
public class FlurryNative
{
	public void FlurryStart(string apiKey, bool logged) { UnityEngine.Debug.Log("Flurry session start"); }
	public void FlurryEnd() { UnityEngine.Debug.Log("Flurry session end"); }
}
