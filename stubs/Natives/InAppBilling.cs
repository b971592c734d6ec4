// Stands in for the store's native billing plugin, the Java class
// com.galrarex.module.inapp.unityplugin.InAppUnityPlugin that C2SInAppPlugin creates through
// AndroidJavaObject. It answers the way that plugin does: by UnitySendMessage to the GameObject
// named when it was made (setPid, setQuantity, setUid, setOrderKey, setStateValue, then
// sendCallback with the state), on a later frame. Nothing is charged: a purchase fails
// (BUY_FAILED) unless a test's own call sets the next answer (Pay or Cancel). The licence check
// always refuses. No key is made.
// The host registers it with InAppBilling.Install().
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppBilling
{
	internal const string JavaClass = "com.galrarex.module.inapp.unityplugin.InAppUnityPlugin";

	public enum Answer { Fail, Cancel, Pay }

	/// <summary>The answer to every purchase; Fail unless a test sets it.</summary>
	public static Answer NextAnswer = Answer.Fail;

	/// <summary>Store product ids asked for, in order.</summary>
	public static readonly List<string> Purchases = new List<string>();

	public static void Install()
	{
		NextAnswer = Answer.Fail;
		Purchases.Clear();
		AndroidJavaObject.RegisterNative(JavaClass, args => new InAppBilling(args.Length > 1 ? args[1] as string : null));
	}

	readonly string objectName;

	InAppBilling(string objectName) { this.objectName = objectName; }

	public int iapInitialize(int billingTarget, string[] pids, string appid, bool autoVerify) { return 0; }
	public void iapUninitialize() { }
	public void iapStoreStart() { }
	public void iapStoreEnd() { }
	public void iapRestoreItem(string hubuid) { }
	public void iapUseTestServer() { }
	public void iapBuyFinish() { }
	public int iapRequestBalance(string uid) { return 0; }
	public void setLogged(bool b) { }
	public void onActivityResumed() { }
	public void onActivityPaused() { }
	public string getVersion() { return "stand-in"; }

	public void iapBuyItem(string pid, int quantity, string hubuid, string orderKey)
	{
		Purchases.Add(pid);
		string state, value;
		switch (NextAnswer)
		{
			case Answer.Pay: state = "BUY_SUCCESS"; value = "1"; break;
			case Answer.Cancel: state = "BUY_CANCELED"; value = "canceled"; break;
			default: state = "BUY_FAILED"; value = "-1\tunpaid\tNo payment was made."; break;
		}
		Send(new[] { "setPid", pid, "setQuantity", quantity.ToString(), "setUid", hubuid,
			"setOrderKey", orderKey, "setStateValue", value, "sendCallback", state });
	}

	/// <summary>The store's licence check: always refused.</summary>
	public void iapAuthorizeLicense() { Send(new[] { "setAUTHORIZE_LICENSE_FAILED", "not licensed" }); }

	public void iapSelectTarget() { Send(new[] { "setTARGETING_FAILED", "-1" }); }

	void Send(string[] messages)
	{
		Courier.Post(objectName, messages);
	}

	/// <summary>Delivers the answers on the next frame, as the native side's messages arrive.</summary>
	class Courier : MonoBehaviour
	{
		static Courier courier;
		readonly Queue<KeyValuePair<string, string[]>> pending = new Queue<KeyValuePair<string, string[]>>();

		public static void Post(string target, string[] messages)
		{
			if (courier == null)
			{
				courier = new GameObject("InAppBillingCourier").AddComponent<Courier>();
				DontDestroyOnLoad(courier.gameObject);
			}
			courier.pending.Enqueue(new KeyValuePair<string, string[]>(target, messages));
		}

		void Update()
		{
			while (pending.Count > 0)
			{
				var m = pending.Dequeue();
				var go = GameObject.Find(m.Key);
				for (int i = 0; go != null && i < m.Value.Length; i += 2) go.SendMessage(m.Value[i], m.Value[i + 1]);
			}
		}
	}
}
