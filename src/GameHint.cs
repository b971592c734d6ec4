/*
 * Builds guide backgrounds for the rooms and smooths their edge glows. SetGuideBG adds or removes
 * one "EmptyBG" clone per call, numbered by ActivatedRoomCount. Once that count equals the size of
 * RoomManager's _pool, LightSettingBG makes two passes. The first hides the glow on every edge two
 * backgrounds share. The second adds small corner pieces where a remaining edge glow meets a
 * neighbour. Neighbours are found by casting rays along +z one room-size away from each
 * background, so both passes depend on the backgrounds' colliders and child names.
 */
using UnityEngine;

public class GameHint {
	
	public void SetGuideBG(bool show, POINT roomPt, POINT goalPt) {
		
		if(show == true) {
			GameContext gcInst = GameContext.GetInstance;
			// Centres the grid on the origin: for a stage 3 rooms wide, x starts at -ROOMWIDTH, so
			// goal columns 0, 1 and 2 land at -ROOMWIDTH, 0 and +ROOMWIDTH. Backgrounds sit at z
			// 8.
			Vector3 totalMovingPos = new Vector3(-(Room.ROOMWIDTH / 2f) * (gcInst.stage.Width - 1), -(Room.ROOMHEIGHT / 2f) * (gcInst.stage.Height - 1), 8f);
			Vector3 newPos = totalMovingPos + new Vector3(Room.ROOMWIDTH * goalPt.x, Room.ROOMHEIGHT * goalPt.y, 0);

			GameObject newBG = Object.Instantiate(Resources.Load("EmptyBG"), newPos, Quaternion.identity) as GameObject;
			// The name uses the count before it is incremented, so the fourth background becomes
			// "EmptyBG03".
			newBG.name = "EmptyBG" + gcInst.ActivatedRoomCount.ToString("00");
			
			RoomManager rmInst = RoomManager.GetInstance;
			gcInst.ActivatedRoomCount++;
			
			// This is for making light seems like occurred on same background.
			// Check create all BGs then make overlapped area dull.
			if(gcInst.ActivatedRoomCount == rmInst._pool.Count) {
				LightSettingBG(gcInst.ActivatedRoomCount);
			}
		}
		else {
			GameContext gcInst = GameContext.GetInstance;
			// Decrementing first names the newest background, so removal undoes creation in
			// reverse order.
			gcInst.ActivatedRoomCount--;
			Object.DestroyImmediate(GameObject.Find("EmptyBG" + gcInst.ActivatedRoomCount.ToString("00")));
		}
	}
	
	/// <summary>
	/// All shared edges must be hidden before any corner is filled, because the fill checks only
	/// act on glows still enabled.
	/// </summary>
	void LightSettingBG(int count) {
		string bgName = null;
		
		// Searching all level's guide room.
		for(int i = 0; i < count; i++) {
			bgName = "EmptyBG" + i.ToString("00");
			GameObject temp = GameObject.Find(bgName);
			
			// Check all places go the same direction.
			for(int j = 1; j <= 4; j++)
				CheckGlow(temp, j);
		}
		
		// Searching all level's guide room.
		for(int i = 0; i < count; i++) {
			bgName = "EmptyBG" + i.ToString("00");
			GameObject temp = GameObject.Find(bgName);
			
			// Searching all place go the same direction.
			for(int j = 1; j <= 4; j++) 
				FillBetweenGlows(temp, j);
		}
	}
	
	// direction은 Current에서 target을 바라보는 방향
	void CheckGlow(GameObject obj, int dir) {
		
		Ray ray;
		Vector3 tempPos = obj.transform.position;
		// Puts the ray origin at z 0 for a background at z 8, so a 10-unit cast reaches every
		// background layer.
		tempPos.z -= 8f;
		
		if(dir == 1) {
			// Direction 1 probes the neighbour to the right, 2 below, 3 left and 4 above.
			ray = new Ray(tempPos + new Vector3(Room.ROOMWIDTH, 0, 0), Vector3.forward);
		}
		else if(dir == 2) {
			ray = new Ray(tempPos + new Vector3(0, -Room.ROOMHEIGHT, 0), Vector3.forward);
		}
		else if(dir == 3) {
			ray = new Ray(tempPos + new Vector3(-Room.ROOMWIDTH, 0, 0), Vector3.forward);
		}
		else {
			ray = new Ray(tempPos + new Vector3(0, Room.ROOMHEIGHT, 0), Vector3.forward);
		}
		
		RaycastHit [] hitInfo = Physics.RaycastAll (ray, 10f);
		
		string pos = null;
		// Search result.
		foreach(RaycastHit hit in hitInfo) {
			if(hit.transform.name.StartsWith("EmptyBG")) {
				Transform[] glows = hit.transform.GetComponentsInChildren<Transform>();
				foreach(Transform glow in glows) {
					// The hidden side is the neighbour's side facing back: a neighbour to the
					// right (1) loses its "l" glow, and one below (2) loses its "u" glow.
					switch(dir) {
					case 1: pos = "l"; break;
					case 2: pos = "u"; break;
					case 3: pos = "r"; break;
					case 4: pos = "d"; break;
					}
					if(glow.transform.name.EndsWith(pos)) {
						glow.renderer.enabled = false;
					}
				}
			}
		}
	}
	
	void FillBetweenGlows(GameObject targetBG, int dir) {
		Ray ray;
		Vector3 tempPos = targetBG.transform.position;
		tempPos.z -= 8f;
		
		if(dir == 1) {
			ray = new Ray(tempPos + new Vector3(Room.ROOMWIDTH, 0, 0), Vector3.forward);
		}
		else if(dir == 2) {
			ray = new Ray(tempPos + new Vector3(0, -Room.ROOMHEIGHT, 0), Vector3.forward);
		}
		else if(dir == 3) {
			ray = new Ray(tempPos + new Vector3(-Room.ROOMWIDTH, 0, 0), Vector3.forward);
		}
		else {
			ray = new Ray(tempPos + new Vector3(0, Room.ROOMHEIGHT, 0), Vector3.forward);
		}
		
		RaycastHit [] hitInfo = Physics.RaycastAll (ray, 10f);

		foreach(RaycastHit hit in hitInfo) {
			if(hit.transform.name.StartsWith("EmptyBG")) {
				Renderer [] glows = hit.transform.GetComponentsInChildren<Renderer>();
				for(int i = 0; i < glows.Length; i++) {
					switch(dir) {
					case 1:
						// A neighbour to the right gets corners on its left edge, top and bottom;
						// vertical neighbours get corners on their upper or lower edge, right and
						// left.
						CheckUpsideFill(hit.transform.gameObject, "l");
						CheckDownsideFill(hit.transform.gameObject, "l");
						break;
					case 2:
						CheckRightsideFill(hit.transform.gameObject, "u");
						CheckLeftsideFill(hit.transform.gameObject, "u");
						break;
					case 3:
						CheckUpsideFill(hit.transform.gameObject, "r");
						CheckDownsideFill(hit.transform.gameObject, "r");
						break;
					case 4:
						CheckRightsideFill(hit.transform.gameObject, "d");
						CheckLeftsideFill(hit.transform.gameObject, "d");
						break;
					}
				}
			}
		}
	}
	
	void CheckUpsideFill(GameObject cntRoom, string dir) {
		
		if(cntRoom.name.StartsWith("EmptyBG")) {
			Renderer [] glows = cntRoom.GetComponentsInChildren<Renderer>();
			Vector3 pos = Vector3.zero;
			
			foreach(Renderer glow in glows) {
				if(glow.name.EndsWith("glow_u")) {
					if(glow.enabled == true) {
						if(dir.Equals("l")) {
							// Places a corner piece at the top-left of the room, 0.2 nearer the
							// camera than the glow, unless a name ending in "l" or "r" is already
							// there.
							pos = new Vector3(cntRoom.transform.position.x - (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y + (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
							if(CheckFill(pos, "l") || CheckFill(pos, "r"))
								break;
							else {
								GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
								newGlow.transform.parent = cntRoom.transform;
								newGlow.name = "ui_fill_l";
							}
						}
						else {
							pos = new Vector3(cntRoom.transform.position.x + (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y + (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
							if(CheckFill(pos, "l") || CheckFill(pos, "r"))
								break;
							else {
								GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
								newGlow.transform.parent = cntRoom.transform;
								newGlow.name = "ui_fill_r";
							}
						}
					}
				}
			}
		}
	}
	
	void CheckDownsideFill(GameObject cntRoom, string dir) {
		Renderer [] glows = cntRoom.GetComponentsInChildren<Renderer>();
		Vector3 pos = Vector3.zero;
		
		foreach(Renderer glow in glows) {
			if(glow.name.EndsWith("glow_d")) {
				if(glow.enabled == true) {
					if(dir.Equals("l")) {
						pos = new Vector3(cntRoom.transform.position.x - (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y - (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
						if(CheckFill(pos, "l") || CheckFill(pos, "r"))
							break;
						else {
							GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
							newGlow.transform.parent = cntRoom.transform;
							newGlow.name = "ui_fill_l";
							
							// Lower corners are turned 180 degrees so the piece faces down.
							newGlow.transform.Rotate(Vector3.forward, 180);
						}
					}
					else {
						pos = new Vector3(cntRoom.transform.position.x + (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y - (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
						if(CheckFill(pos, "l") || CheckFill(pos, "r"))
							break;
						else {
							GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
							newGlow.transform.parent = cntRoom.transform;
							newGlow.name = "ui_fill_r";
							
							newGlow.transform.Rotate(Vector3.forward, 180);
						}
					}
				}
			}
		}
	}
	
	void CheckRightsideFill(GameObject cntRoom, string dir) {
		Renderer [] glows = cntRoom.GetComponentsInChildren<Renderer>();
		Vector3 pos = Vector3.zero;
		
		foreach(Renderer glow in glows) {
			if(glow.name.EndsWith("glow_r")) {
				if(glow.enabled == true) {
					if(dir.Equals("u")) {
						pos = new Vector3(cntRoom.transform.position.x + (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y + (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
						if(CheckFill(pos, "d") || CheckFill(pos, "u"))
							break;
						else {
							GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
							newGlow.transform.parent = cntRoom.transform;
							newGlow.name = "ui_fill_u";
							
							// Right-side corners turn 270 degrees and left-side corners 90,
							// turning the piece toward its edge.
							newGlow.transform.Rotate(Vector3.forward, 270);
						}
					}
					else {
						pos = new Vector3(cntRoom.transform.position.x + (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y - (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
						if(CheckFill(pos, "d") || CheckFill(pos, "u"))
							break;
						else {
							GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
							newGlow.transform.parent = cntRoom.transform;
							newGlow.name = "ui_fill_d";
							
							newGlow.transform.Rotate(Vector3.forward, 270);
						}
					}
				}
			}
		}
	}
	
	void CheckLeftsideFill(GameObject cntRoom, string dir) {
		Renderer [] glows = cntRoom.GetComponentsInChildren<Renderer>();
		Vector3 pos = Vector3.zero;
		
		foreach(Renderer glow in glows) {
			if(glow.name.EndsWith("glow_l")) {
				if(glow.enabled == true) {
					if(dir.Equals("u")) {
						pos = new Vector3(cntRoom.transform.position.x - (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y + (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
						if(CheckFill(pos, "d") || CheckFill(pos, "u"))
							break;
						else {
							GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
							newGlow.transform.parent = cntRoom.transform;
							newGlow.name = "ui_fill_u";
							
							newGlow.transform.Rotate(Vector3.forward, 90);
						}
					}
					else {
						pos = new Vector3(cntRoom.transform.position.x - (Room.ROOMWIDTH / 2f), cntRoom.transform.position.y - (Room.ROOMHEIGHT / 2f), glow.transform.position.z - 0.2f);
						if(CheckFill(pos, "u") || CheckFill(pos, "d"))
							break;
						else {
							GameObject newGlow = Object.Instantiate(Resources.Load("ui_glow_s"), pos, Quaternion.identity) as GameObject;
							newGlow.transform.parent = cntRoom.transform;
							newGlow.name = "ui_fill_d";
							
							newGlow.transform.Rotate(Vector3.forward, 90);
						}
					}
				}
			}
		}
	}
	
	// Check Fill forward.
	bool CheckFill(Vector3 pos, string dir) {
		// Casts from 8 units in front of the point through 10 units along +z. Any hit whose name
		// ends with the given letter counts, which includes edge glows as well as earlier fills,
		// since only the suffix is compared.
		Vector3 temp = pos;
		temp.z -= 8f;
		
		Ray ray = new Ray(temp, Vector3.forward);
		RaycastHit [] hitInfo = Physics.RaycastAll (ray, 10f);
		foreach(RaycastHit hit in hitInfo) {
			if(hit.transform.name.EndsWith(dir)) {
				return true;
			}
		}
		
		return false;
	}
}
