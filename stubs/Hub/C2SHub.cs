// Stand-in for the publisher's hub SDK (namespace C2SHub2Plugin: C2SHub, SocialService, SocialRequestType):
// a sign-in service with guest accounts, member sign-in, cloud save slots, friend lists and social requests.
// Every request is answered on a later frame by SendMessage to the GameObject and method the caller named, with
// the JSON fields HubManager reads. Its state (device id, guests and their session keys, the signed-in member,
// save slots, friend lists) is kept in c2shub.json under Application.persistentDataPath, as an SDK keeps its
// session on the device. A member is signed in only by the host's own call (SignInMember); otherwise Auth
// answers "not signed in" and the game goes on as a guest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace C2SHub2Plugin
{
	public static class SocialService
	{
		public const string Facebook = "facebook";
		public const string GooglePlus = "googleplus";
	}

	public static class SocialRequestType
	{
		public const string InvitationList = "invitation_list";
		public const string AppInvitation = "app_invitation";
		public const string AppMessage = "app_message";
		public const string Share = "share";
	}

	public class C2SHub
	{
		public const string APP_ID = "YOUR_HUB_APP_ID";
		public static readonly C2SHub plugin = new C2SHub();

		const int NOT_SIGNED_IN = 200010;   // common.error_code.device_not_registered
		const int BAD_REQUEST = 200002;     // common.error_code.invalid_request_parameters

		public class Friend { public string id; public string uid; public string name; public string picture; }
		public class Member { public string uid; public string name; public string picture; public string country; public string fbid; }
		public class Slot { public string data; public string hash; public string status; }

		public class State
		{
			public string did = Guid.NewGuid().ToString("N");
			public Dictionary<string, string> guests = new Dictionary<string, string>();   // guest uid -> session key
			public Member member;                  // signed in on this device (host's call)
			public string sessionUid, sessionKey;  // current session
			public Dictionary<string, Slot> saves = new Dictionary<string, Slot>();        // per uid
			public Dictionary<string, List<Friend>> friends = new Dictionary<string, List<Friend>>(); // per list name
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static string statePath;
		static State state;

		/// <summary>The state kept under the current save folder.</summary>
		public static State Current
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "c2shub.json");
				if (path != statePath || state == null)
				{
					statePath = path;
					state = File.Exists(path) ? JsonSerializer.Deserialize<State>(File.ReadAllText(path), options) : new State();
				}
				return state;
			}
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(statePath));
			File.WriteAllText(statePath, JsonSerializer.Serialize(state, options));
		}

		// ---- host-facing ----

		/// <summary>The player signs in to the hub member account uid on this device.</summary>
		public static void SignInMember(string uid, string name, string fbid = null)
		{
			Current.member = new Member { uid = uid, name = name, picture = "", country = "KR", fbid = fbid };
			Save();
		}

		/// <summary>Sets a friend list: "friends", "friends/game", "friends/other", or a SocialService name.</summary>
		public static void SetFriends(string list, params Friend[] friends)
		{
			Current.friends[list] = new List<Friend>(friends);
			Save();
		}

		// ---- SDK members ----

		public void Initialize()
		{
			Debug.Log("[C2SHub] Initialize " + APP_ID);
		}

		public int AsyncRequest(string url, string json, GameObject target, string callback)
		{
			Debug.Log("[C2SHub] AsyncRequest " + url + " " + json);
			State s = Current;
			Dictionary<string, object> ask = string.IsNullOrEmpty(json) ? new Dictionary<string, object>()
				: JsonSerializer.Deserialize<Dictionary<string, object>>(json);
			var answer = Answer(url, 0);
			Member me = s.member != null && s.sessionUid == s.member.uid ? s.member : null;
			switch (url)
			{
			case "device/registered":
				answer["is_registered"] = s.member != null;
				break;
			case "guest/create":
			case "guest/auth":
				string guest = url == "guest/create" ? NewUid() : ask.ContainsKey("guest_uid") ? ask["guest_uid"].ToString() : "";
				if (url == "guest/create") s.guests[guest] = null;
				if (!s.guests.ContainsKey(guest)) { answer = Answer(url, BAD_REQUEST); answer["did"] = s.did; break; }
				s.guests[guest] = Guid.NewGuid().ToString("N");
				s.sessionUid = guest;
				s.sessionKey = s.guests[guest];
				answer["did"] = s.did;
				answer["guest_uid"] = guest;
				answer["sessionkey"] = s.sessionKey;
				break;
			case "user/me":
				if (me == null) { answer = Answer(url, NOT_SIGNED_IN); break; }
				answer["uid"] = me.uid;
				answer["id"] = me.name;
				answer["picture"] = me.picture;
				answer["country"] = me.country;
				answer["fbid"] = me.fbid;
				break;
			case "friends":
			case "friends/game":
			case "friends/other":
				answer["friend_list"] = Friends(url);
				break;
			case "message/write":
				break;
			case "savedata/upload":
				if (me == null) { answer = Answer(url, NOT_SIGNED_IN); break; }
				string data = ask.ContainsKey("data") ? ask["data"].ToString() : "";
				s.saves[me.uid] = new Slot { data = data, hash = ask.ContainsKey("hash") ? ask["hash"].ToString() : "", status = "UPLOAD_CONFIRM" };
				answer["filesize"] = data.Length.ToString();
				break;
			case "savedata/download":
				if (me == null) { answer = Answer(url, NOT_SIGNED_IN); break; }
				Slot slot;
				if (s.saves.TryGetValue(me.uid, out slot) && slot.data != null)
				{
					answer["data"] = slot.data;
					answer["hash"] = slot.hash;
					slot.status = "DOWNLOAD";
				}
				break;
			case "savedata/delete":
				if (me == null) { answer = Answer(url, NOT_SIGNED_IN); break; }
				if (s.saves.ContainsKey(me.uid)) s.saves[me.uid] = new Slot { status = "DOWNLOAD_CONFIRM" };
				break;
			case "guest/status_savedata":
				string uid = ask.ContainsKey("uid") && ask["uid"] != null ? ask["uid"].ToString() : "";
				answer["data_status"] = s.saves.ContainsKey(uid) ? s.saves[uid].status : "UPLOAD";
				break;
			default:
				answer = Answer(url, BAD_REQUEST);
				answer["error_msg"] = "invalid_request_parameters";
				break;
			}
			Save();
			return Reply(target, callback, answer);
		}

		public int Auth(GameObject target, string callback)
		{
			Debug.Log("[C2SHub] Auth");
			State s = Current;
			if (s.member == null) return Reply(target, callback, Answer("auth", NOT_SIGNED_IN));
			var answer = SignedIn("auth", s.member.uid);
			return Reply(target, callback, answer);
		}

		public int Logout(GameObject target, string callback)
		{
			Debug.Log("[C2SHub] Logout");
			State s = Current;
			s.member = null;
			s.sessionUid = s.sessionKey = null;
			Save();
			return Reply(target, callback, Answer("logout", 0));
		}

		/// <summary>The join dialog: the member the host signed in joins; with none, the player cancels it.</summary>
		public int GuestAcquireUid(GameObject target, string callback)
		{
			Debug.Log("[C2SHub] GuestAcquireUid (join dialog)");
			State s = Current;
			var answer = Answer("guest/acquire_uid", 0);
			if (s.member == null) answer = Answer("guest/acquire_uid", NOT_SIGNED_IN);
			else answer["uid"] = s.member.uid;
			return Reply(target, callback, answer);
		}

		public int GuestBind(string guestUid, string candidateUid, GameObject target, string callback)
		{
			Debug.Log("[C2SHub] GuestBind " + guestUid + " " + candidateUid);
			State s = Current;
			if (s.member == null || s.member.uid != candidateUid) return Reply(target, callback, Answer("guest/bind", BAD_REQUEST));
			s.guests.Remove(guestUid ?? "");
			return Reply(target, callback, SignedIn("guest/bind", candidateUid));
		}

		public int ShowDialog(string path, GameObject target, string callback)
		{
			Debug.Log("[C2SHub] ShowDialog " + path);
			return Reply(target, callback, Answer("dialog/" + path, 0));
		}

		public int SocialRequest(string service, string requestType, string json, GameObject target, string callback)
		{
			Debug.Log("[C2SHub] SocialRequest " + service + " " + requestType + " " + json);
			var answer = Answer(requestType, 0);
			if (requestType == SocialRequestType.InvitationList) answer["users"] = Friends(service);
			else answer["result"] = true;
			return Reply(target, callback, answer);
		}

		// ---- helpers ----

		static Dictionary<string, object> Answer(string type, int errorCode)
		{
			var a = new Dictionary<string, object>();
			a["type"] = type;
			a["error_code"] = errorCode;
			if (errorCode != 0) a["error_msg"] = errorCode == NOT_SIGNED_IN ? "not signed in" : "invalid request";
			return a;
		}

		static Dictionary<string, object> SignedIn(string type, string uid)
		{
			State s = Current;
			s.sessionUid = uid;
			s.sessionKey = Guid.NewGuid().ToString("N");
			Save();
			var a = Answer(type, 0);
			a["uid"] = uid;
			a["did"] = s.did;
			a["sessionkey"] = s.sessionKey;
			return a;
		}

		static List<Friend> Friends(string list)
		{
			List<Friend> f;
			return Current.friends.TryGetValue(list, out f) ? f : new List<Friend>();
		}

		static string NewUid()
		{
			return new System.Random().Next(100000000, 999999999).ToString();
		}

		static int Reply(GameObject target, string callback, Dictionary<string, object> answer)
		{
			NativeCallbacks.Send(target, callback, JsonSerializer.Serialize(answer, options));
			return 0;
		}
	}
}
