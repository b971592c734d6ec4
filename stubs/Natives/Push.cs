// Stand-in for the native push module (com.galrarex.module.push.unityplugin.PushUnityPlugin) behind
// DRATADEXPushPlugin: it gives a registration id and keeps local reminders (Natives.LocalPushes) by id.
public class PushNative
{
	public string CallbackObject;

	public void setLogged(bool b) { }
	public void setOperationLocalPushOnRunning(bool b) { }
	public void registerUnityCallbackHandler(string objName) { CallbackObject = objName; }
	public void unRegisterUnityCallbackHandler() { CallbackObject = null; }

	public void registerLocalpush(int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after)
	{
		Natives.LocalPushes[pushID] = title + "\t" + msg + "\t" + after;
	}

	public void unRegisterLocalpush(int pushID) { Natives.LocalPushes.Remove(pushID); }

	public string getRegistrationId()
	{
		if(Natives.PushRegistrationId == null)
			Natives.PushRegistrationId = "push-" + System.Guid.NewGuid().ToString("N");
		return Natives.PushRegistrationId;
	}

	public void destroy() { CallbackObject = null; }
}
