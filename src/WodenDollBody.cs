/*
 * Drives the body part that gathers the other doll parts. From its room it scans straight up,
 * down, right and left through connected rooms, pulls each reachable room's parts onto its own
 * parent with iTween animations, and two seconds later counts how many parts are joined. Update
 * runs the first scan once the game starts, and runs later scans when resetRoom is set and the
 * focus room has stopped moving and rotating. When the count first reaches six, PrePareAwake draws
 * the parts together, plays a bell and an effect, and calls ReviveWodenDoll.
 */
using UnityEngine;
using System.Collections;

public class WodenDollBody : WodenDollParts
{
	/// <summary>
	/// Set from outside to request a rescan; Update clears it only once the focus room is neither
	/// moving nor rotating.
	/// </summary>
	public bool resetRoom;

	/// <summary>
	/// The highest joined-part count seen by CountWodenDollParts; it only grows until ResetPostion
	/// sets it back to 0.
	/// </summary>
	private int partsCount;
	private Vector3 destObject = Vector3.zero;
	private bool IsfirstIdentify = true;

	/// <summary>
	/// Also clears partsCount, so that reaching six again can restart PrePareAwake.
	/// </summary>
	public override void ResetPostion()
	{
		Room room = RoomManager.GetInstance[roomID];
		myTrans.parent.parent = room.transform.root;
		myTrans.localPosition = prefabLocalPosition;
		partsCount = 0;
	}

	/// <summary>
	/// Gathers the parts in its own room first, then scans the neighbouring rooms.
	/// </summary>
	public void FirstIdentifyOtherRooms()
	{
		Room room = RoomManager.GetInstance[roomID];
		AssembleWodenDoll(room, false);
		IdentifyOtherPartsInRoom();
	}

	/// <summary>
	/// Only None and Collapse walls let a scan continue.
	/// </summary>
	private bool IsPassable(RoomWallType wallType)
	{
		return wallType == RoomWallType.None || wallType == RoomWallType.Collapse;
	}

	/// <summary>
	/// Each direction walks outward from this room's grid cell and stops at the first empty cell
	/// (id 0) or the first wall pair that is not passable, so only rooms in an unbroken straight
	/// line contribute. The coordinates are refreshed from the room, not taken from Init.
	/// </summary>
	public void IdentifyOtherPartsInRoom()
	{
		RoomManager roomManager = RoomManager.GetInstance;
		positionY = roomManager[roomID].positionY;
		positionX = roomManager[roomID].positionX;
		GameContext gc = GameContext.GetInstance;

		// upwards
		for (int y = positionY + 1; y < gc.stage.Height; y++)
		{
			int fromId = gc.stage.rooms[positionX, y - 1];
			int toId = gc.stage.rooms[positionX, y];
			if (toId == 0)
				break;
			Room fromRoom = roomManager[fromId];
			Room toRoom = roomManager[toId];
			// A step needs both sides open: wall index 0 on the room being left and index 2 on the
			// room being entered. The other loops pair 2 with 0, 1 with 3 and 3 with 1.
			if (IsPassable(fromRoom.GetWallType(0)))
			{
				if (IsPassable(toRoom.GetWallType(2)))
					AssembleWodenDoll(toRoom, true);
				else
					break;
			}
			else
				break;
		}

		// downwards
		for (int y = positionY - 1; y >= 0; y--)
		{
			int fromId = gc.stage.rooms[positionX, y + 1];
			int toId = gc.stage.rooms[positionX, y];
			if (toId == 0)
				break;
			Room fromRoom = roomManager[fromId];
			Room toRoom = roomManager[toId];
			if (IsPassable(fromRoom.GetWallType(2)))
			{
				if (IsPassable(toRoom.GetWallType(0)))
					AssembleWodenDoll(toRoom, true);
				else
					break;
			}
			else
				break;
		}

		// right
		for (int x = positionX + 1; x < gc.stage.Width; x++)
		{
			int fromId = gc.stage.rooms[x - 1, positionY];
			int toId = gc.stage.rooms[x, positionY];
			if (toId == 0)
				break;
			Room fromRoom = roomManager[fromId];
			Room toRoom = roomManager[toId];
			if (IsPassable(fromRoom.GetWallType(1)))
			{
				if (IsPassable(toRoom.GetWallType(3)))
					AssembleWodenDoll(toRoom, true);
				else
					break;
			}
			else
				break;
		}

		// left
		for (int x = positionX - 1; x >= 0; x--)
		{
			int fromId = gc.stage.rooms[x + 1, positionY];
			int toId = gc.stage.rooms[x, positionY];
			if (toId == 0)
				break;
			Room fromRoom = roomManager[fromId];
			Room toRoom = roomManager[toId];
			if (IsPassable(fromRoom.GetWallType(3)))
			{
				if (IsPassable(toRoom.GetWallType(1)))
					AssembleWodenDoll(toRoom, true);
				else
					break;
			}
			else
				break;
		}

		// partsCount here holds the result of the last CountWodenDollParts run, which happens two
		// seconds after an assembly, so it reflects earlier scans rather than this one.
		if (partsCount == 6)
			gc.stage.ReviveWodenDoll();
	}

	public int GetPartCount()
	{
		return partsCount;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		// The first scan waits for isGameStart and never runs again through this branch.
		if (IsfirstIdentify)
		{
			if (GameContext.GetInstance.isGameStart)
			{
				FirstIdentifyOtherRooms();
				IsfirstIdentify = false;
			}
		}
		else if (resetRoom)
		{
			RoomManager roomManager = RoomManager.GetInstance;
			if (!roomManager.GetFocusRoom().isMove && !roomManager.GetFocusRoom().isRotate)
			{
				IdentifyOtherPartsInRoom();
				resetRoom = false;
			}
		}
	}

	/// <summary>
	/// parms holds the sound base name and the effect position, as packed in the iTween hashes. A
	/// random low or high pitch suffix is added to the name, and only the stick sound spawns the
	/// first room effect.
	/// </summary>
	private void DollCombineEffect(object[] parms)
	{
		string soundName = (string)parms[0];
		Vector3 effectPosition = (Vector3)parms[1];
		GameContext gc = GameContext.GetInstance;

		string pitch = Random.value < 0.5f ? "_lowpitch" : "_highpitch";
		gc.Audio.PlaySound(soundName + pitch);

		if (soundName == "snd_Doll_stick")
		{
			FXFactory fxFactory = Object.FindObjectOfType(typeof(FXFactory)) as FXFactory;
			Object.Instantiate(fxFactory.RoomEffects[0], effectPosition, Quaternion.identity);
		}
	}

	private void AssembleWodenDoll(Room room, bool playSound = true)
	{
		GameContext gc = GameContext.GetInstance;
		if (room == null)
			return;

		// Outside levels whose name starts with MapTest, the lamp button's collider stays off
		// until CountWodenDollParts or PrePareAwake turns it back on.
		if (!Application.loadedLevelName.StartsWith("MapTest"))
			GameObject.Find("Gear").GetComponent<InGameUI>().buttonLamp.collider.enabled = false;

		WodenDollParts[] roomParts = room.transform.root.GetComponentsInChildren<WodenDollParts>();
		foreach (WodenDollParts part in roomParts)
		{
			Vector3 offset = part.transform.localPosition;
			offset.y = 0f;
			offset.z = 0f;

			// The body's target is this transform's position; every other part aims at the
			// parent's position shifted by its own local x only, since y and z are zeroed.
			if (part.name.StartsWith("wodenDollBody"))
				destObject = transform.position;
			else
				destObject = transform.parent.position + offset;

			if (part.transform.position != destObject)
			{
				float delay = Random.value / 2f;
				// Duration scales with distance: a part 10 units away takes 0.3 s, after a random
				// delay of 0 to 0.5 s.
				float time = Vector3.Distance(part.transform.position, destObject) * 0.03f;

				iTween.MoveTo(part.transform.gameObject, iTween.Hash(
					"position", destObject,
					"delay", delay,
					"time", time,
					"easetype", iTween.EaseType.easeInQuint,
					"onstart", "DollCombineEffect",
					"onstartparams", new object[] { "snd_Doll_attract", destObject },
					"onstarttarget", gameObject,
					"oncomplete", "DollCombineEffect",
					"oncompleteparams", new object[] { "snd_Doll_stick", destObject },
					"oncompletetarget", gameObject));

				iTween.RotateBy(part.transform.gameObject, iTween.Hash(
					"amount", new Vector3(0f, 0f, 1f),
					"delay", delay,
					"time", time,
					"easetype", iTween.EaseType.easeInQuint));
			}

			// The part is reparented at once, even while its tween is still moving it, so the
			// count below already includes it.
			part.transform.parent = transform.parent;
		}

		WodenDollParts[] joinedParts = transform.parent.GetComponentsInChildren<WodenDollParts>();
		// Six joined parts while the main character is enabled disables the focus room's Room and
		// the character and logs CompleteMarionette; because the character is then disabled, this
		// block does not repeat.
		if (joinedParts.Length == 6 && gc.stage.mainCharacter.enabled)
		{
			Room focusRoom = RoomManager.GetInstance.GetFocusRoom();
			focusRoom.GetComponent<Room>().enabled = false;
			gc.stage.mainCharacter.enabled = false;
			gc.playLog.CompleteMarionette();
		}

		StartCoroutine(CheckWodenDollComplete());
	}

	/// <summary>
	/// Counts the parts two seconds after the assembly that started this coroutine.
	/// </summary>
	private IEnumerator CheckWodenDollComplete()
	{
		yield return new WaitForSeconds(2f);
		CountWodenDollParts();
		yield return 0;
	}

	/// <summary>
	/// Starts one 0.8 s tween per frame toward the parent's position, waits half a second, then
	/// plays the bell, spawns the effect, calls ReviveWodenDoll and turns the lamp collider back on
	/// in every level.
	/// </summary>
	private IEnumerator PrePareAwake()
	{
		WodenDollParts[] parts = transform.parent.GetComponentsInChildren<WodenDollParts>();
		foreach (WodenDollParts part in parts)
		{
			iTween.MoveTo(part.transform.gameObject, iTween.Hash(
				"position", transform.parent.position,
				"time", 0.8f,
				"easetype", iTween.EaseType.easeInOutBack));
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		GameContext gc = GameContext.GetInstance;
		gc.Audio.PlaySound("snd_Bell");

		FXFactory fxFactory = Object.FindObjectOfType(typeof(FXFactory)) as FXFactory;
		Object.Instantiate(fxFactory.RoomEffects[0], transform.parent.position, Quaternion.identity);

		GameContext.GetInstance.stage.ReviveWodenDoll();
		GameObject.Find("Gear").GetComponent<InGameUI>().buttonLamp.collider.enabled = true;
	}

	/// <summary>
	/// Example: with partsCount 4 and six parts found, previousCount is 4, so PrePareAwake starts;
	/// a later count of six sees previousCount 6 and does nothing. Fewer than six turns the lamp
	/// collider back on outside MapTest levels.
	/// </summary>
	private void CountWodenDollParts()
	{
		WodenDollParts[] parts = transform.parent.GetComponentsInChildren<WodenDollParts>();
		int count = parts.Length;
		int previousCount = partsCount;

		if (count > partsCount)
			partsCount = count;

		if (partsCount == 6)
		{
			if (previousCount < 6)
				StartCoroutine(PrePareAwake());
		}
		else if (!Application.loadedLevelName.StartsWith("MapTest"))
			GameObject.Find("Gear").GetComponent<InGameUI>().buttonLamp.collider.enabled = true;
	}
}
