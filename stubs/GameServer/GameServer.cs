// Stand-in for the game's server (GMS), which GMSData reaches at GMSData.ServerUrl: an HTTP listener on this machine's
// loopback (127.0.0.1, a free port) that takes each POST body, decrypts it (AES-128-CBC, PKCS7, Base64, with the
// key and IV GMSData passes to Cryptography), and answers {"ResultCode":100,"Data":...} encrypted the same way.
// It keeps in memory what it was sent: users (ReqLogin gives a user number, the same one again for the same hub or
// guest uid), stage scores (ReqRankRecord), ranked back by ReqRoomRanking and ReqTotalRanking, and the asset logs
// (ReqAssetVarLog). Notices, gifts and the coin-shop event are what the host set (none by default).
// Host: Start() returns the URL (point GMS_SERVER_URL at it); Stop() takes the server down; Reset() forgets all.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public static class GameServer
{
	internal static string Key = "YOUR_AES_KEY_16B";
	internal static string IV = "YOUR_AES_IV_16BY";

	public class User
	{
		public int UserNo;
		internal string Name = "";
		public int TotalScore;
		internal int MaxClearStage;
		internal bool Ranked;   // sent a rank record
		public Dictionary<int, int> StageScores = new Dictionary<int, int>();   // theme*100+stage -> best score
		public HashSet<int> GiftsReceived = new HashSet<int>();
	}

	public class Gift { public int GiftIdx; public string Comment; public int Count; }

	static readonly object gate = new object();
	static HttpListener listener;
	static int port;
	static int nextUserNo = 1001;

	public static readonly Dictionary<string, User> Users = new Dictionary<string, User>();   // "hub:uid" or "guest:uid"
	public static readonly List<string> Protocols = new List<string>();     // every request's Protocol, in order
	public static readonly List<string> AssetLogs = new List<string>();     // every log ReqAssetVarLog brought
	public static readonly List<string[]> Notices = new List<string[]>();   // {Comment, RegDate}
	public static readonly List<Gift> Gifts = new List<Gift>();
	public static bool IapCoinEvent;

	/// <summary>Starts listening (again, on the same port once one was picked) and returns the URL.</summary>
	public static string Start()
	{
		lock (gate)
		{
			if (listener == null)
			{
				if (port == 0)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				listener.Start();
				HttpListener l = listener;
				new Thread(() => Serve(l)) { IsBackground = true }.Start();
			}
			return "http://127.0.0.1:" + port + "/entryway.php";
		}
	}

	/// <summary>The server goes down: connections are refused until Start().</summary>
	public static void Stop()
	{
		lock (gate)
		{
			if (listener != null) listener.Close();
			listener = null;
		}
	}

	public static void Reset()
	{
		lock (gate)
		{
			Users.Clear(); Protocols.Clear(); AssetLogs.Clear(); Notices.Clear(); Gifts.Clear();
			IapCoinEvent = false;
		}
	}

	public static User FindUser(int userNo)
	{
		lock (gate) return Users.Values.FirstOrDefault(u => u.UserNo == userNo);
	}

	static void Serve(HttpListener l)
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = l.GetContext(); }
			catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string reply;
			try { reply = Encrypt(Handle(JsonNode.Parse(Decrypt(body)))); }
			catch (Exception) { reply = "false"; }
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	static string Handle(JsonNode request)
	{
		lock (gate)
		{
			string protocol = (string)request["Protocol"];
			JsonNode data = request["Data"];
			Protocols.Add(protocol);
			JsonNode answer = new JsonObject();
			User user = data is JsonObject && data["UserNo"] != null ? FindUserLocked(Int(data["UserNo"])) : null;
			switch (protocol)
			{
			case "ReqLogin":
				string hub = Str(data["HubUid"]), guest = Str(data["GuestUid"]);
				string key = hub != "" ? "hub:" + hub : "guest:" + guest;
				if (!Users.TryGetValue(key, out user)) Users[key] = user = new User { UserNo = nextUserNo++ };
				user.Name = Str(data["NickName"]);
				answer["UserNo"] = user.UserNo;
				break;
			case "ReqRankRecord":
				foreach (JsonNode record in data["recordList"].AsArray())
				{
					User u = FindUserLocked(Int(record["UserNo"]));
					if (u == null) continue;
					u.Ranked = true;
					u.TotalScore = Int(data["TotalScore"]);
					u.MaxClearStage = Int(data["MaxClearStage"]);
					int stage = Int(record["ClearStage"]), score = Int(record["Score"]), best;
					if (score > 0 && (!u.StageScores.TryGetValue(stage, out best) || score > best)) u.StageScores[stage] = score;
				}
				break;
			case "ReqRoomRanking":
				JsonArray rows = new JsonArray();
				foreach (int stage in Users.Values.SelectMany(u => u.StageScores.Keys).Distinct())
				{
					int rank = 1;
					foreach (User u in Users.Values.Where(u => u.StageScores.ContainsKey(stage)).OrderByDescending(u => u.StageScores[stage]))
						rows.Add(new JsonObject { ["UserNo"] = u.UserNo, ["StageNo"] = stage, ["UserName"] = u.Name, ["Picture"] = "", ["Score"] = u.StageScores[stage], ["Rank"] = rank++ });
				}
				answer = rows;
				break;
			case "ReqTotalRanking":
				JsonArray total = new JsonArray();
				foreach (User u in Users.Values.Where(u => u.Ranked).OrderByDescending(u => u.TotalScore))
					total.Add(new JsonObject { ["UserNo"] = u.UserNo, ["UserName"] = u.Name, ["Score"] = u.TotalScore, ["MaxClearStage"] = u.MaxClearStage });
				answer = total;
				break;
			case "ReqAssetVarLog":
				foreach (JsonNode log in data.AsArray()) AssetLogs.Add(log.ToJsonString());
				break;
			case "ReqNoticeList":
				answer = new JsonArray(Notices.Select(n => (JsonNode)new JsonObject { ["Comment"] = n[0], ["RegDate"] = n[1] }).ToArray());
				break;
			case "ReqGiftList":
				answer = new JsonArray(Gifts.Where(g => user == null || !user.GiftsReceived.Contains(g.GiftIdx))
					.Select(g => (JsonNode)new JsonObject { ["GiftIdx"] = g.GiftIdx, ["Comment"] = g.Comment, ["Count"] = g.Count }).ToArray());
				break;
			case "ReqGiftReceiveConfirm":
				if (user != null) user.GiftsReceived.Add(Int(data["GiftIdx"]));
				break;
			case "ReqEventIAPCoin":
				answer["Event"] = IapCoinEvent ? "1" : "0";
				break;
			default:
				return new JsonObject { ["ResultCode"] = 200 }.ToJsonString();
			}
			return new JsonObject { ["ResultCode"] = 100, ["Data"] = answer }.ToJsonString();
		}
	}

	static User FindUserLocked(int userNo)
	{
		return Users.Values.FirstOrDefault(u => u.UserNo == userNo);
	}

	static string Str(JsonNode n)
	{
		return n == null || n.GetValueKind() != JsonValueKind.String ? "" : (string)n;
	}

	static int Int(JsonNode n)
	{
		if (n == null) return 0;
		return n.GetValueKind() == JsonValueKind.String ? int.Parse((string)n) : (int)n.GetValue<double>();
	}

	static string Encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(Key);
			aes.IV = Encoding.UTF8.GetBytes(IV);
			byte[] plain = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	static string Decrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(Key);
			aes.IV = Encoding.UTF8.GetBytes(IV);
			byte[] cipher = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
		}
	}
}
