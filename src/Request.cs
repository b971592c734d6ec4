/*
 * Sends requests through the C2SHub plugin. Preset buttons fill the URL and JSON fields, and
 * Request sends them asynchronously and blocks input. The reply arrives by method name at
 * CallbackResponse, which logs it and unblocks. Start converts the inspector rects from screen
 * fractions before OnGUI uses them.
 */
using UnityEngine;
using System;
using C2SHub2Plugin;

public class Request : FrizzleMonoBehaviour {

	public Rect myInfoButtonRect;
	public Rect otherInfoButtonRect;
	public Rect somethingNewButtonRect;
	public Rect urlLabelRect;
	public Rect urlTextFieldRect;
	public Rect jsonLabelRect;
	public Rect jsonTextFieldRect;
	public Rect requestButtonRect;
	public Rect backButtonRect;

	string urlStringToEdit = "url";
	string jsonStringToEdit = "json";
	
	void Start () {
		debugWindow.PushDebugMessage ("Request Scene");

		CalculateRect (ref myInfoButtonRect);
		CalculateRect (ref otherInfoButtonRect);
		CalculateRect (ref somethingNewButtonRect);
		CalculateRect (ref urlLabelRect);
		CalculateRect (ref urlTextFieldRect);
		CalculateRect (ref jsonLabelRect);
		CalculateRect (ref jsonTextFieldRect);
		CalculateRect (ref requestButtonRect);
		CalculateRect (ref backButtonRect);
	}

	/// <summary>
	/// The plugin calls this by name on this object, and it clears the block set when a request was
	/// accepted.
	/// </summary>
	void CallbackResponse(string strJSON) {
		debugWindow.PushDebugMessage (strJSON);
		BlockInterface(false);
	}

	public override void OnMyGUI() {

		if(GUI.Button(myInfoButtonRect, "My Info")) {
			urlStringToEdit = "user/me";
			jsonStringToEdit = string.Empty;
		}


		if(GUI.Button(otherInfoButtonRect, "Other Info")) {
			urlStringToEdit = "users";

			// Produces an object whose uid_list array holds two quoted string values.
			JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
			JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
			array.Add(new JSONObject("\"1234567\"", false));
			array.Add(new JSONObject("\"1234568\"", false));
			
			json.AddField("uid_list", array);
			
			jsonStringToEdit = json.ToString();
		}

		if(GUI.Button(somethingNewButtonRect, "Something New")) {
			urlStringToEdit = "user/me/notifications";
			jsonStringToEdit = string.Empty;
		}

		if(GUI.Button(requestButtonRect, "Request")) {

			int res = C2SHub.plugin.AsyncRequest(urlStringToEdit, jsonStringToEdit, gameObject, "CallbackResponse");
			// A nonzero result is only logged and leaves input usable; zero blocks input until the
			// callback.
			if (res != 0) {
				debugWindow.PushDebugMessage ("AsyncRequest returns " + res);
			} else {
				BlockInterface(true);
			}
		}

		if (GUI.Button(backButtonRect, "Back")) {
			Application.LoadLevel("GameScene");
		}
		
		GUI.Label(urlLabelRect, "URL");
		GUI.Label(jsonLabelRect, "JSON");
		
		// The fields are drawn after the buttons, so a preset chosen this pass appears at once.
		urlStringToEdit = GUI.TextField(urlTextFieldRect, urlStringToEdit);
		jsonStringToEdit = GUI.TextField(jsonTextFieldRect, jsonStringToEdit);
	}

}
