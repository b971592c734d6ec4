/*
 * Animates four background walls inward so they frame a map of a given room size, then marks the
 * game as started. SetFrameSize first snaps the walls back to their fixed stretched positions,
 * then starts a coroutine. That coroutine waits, tweens each wall over 4.5 seconds, waits the same
 * 4.5 seconds and then sets GameContext.isGameStart, which lets MapTestField start running events
 * and input.
 */
using UnityEngine;
using System.Collections;

public class MapTestFrame : MonoBehaviour
{
	public Transform BGWalls;
	private readonly float stretchFrameWidth = 91.0f;
	private readonly float stretchFrameHeight = 72.0f;

	public void SetFrameSize(int width, int height, float waitTime)
	{
		this.ResetFramePosition();
		StartCoroutine(this.SetFrame(width, height, waitTime));
	}

	/// <summary>
	/// Both waits use WaitForSeconds, which counts scaled time, so a paused Time.timeScale also
	/// delays the start of play.
	/// </summary>
	private IEnumerator SetFrame(int width, int height, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Transform BGWallsL = this.BGWalls.Find("BGWall_L");
		Transform BGWallsR = this.BGWalls.Find("BGWall_R");
		Transform BGWallsU = this.BGWalls.Find("BGWall_U");
		Transform BGWallsD = this.BGWalls.Find("BGWall_D");

		// Each wall stops half the map size plus a margin from the centre. For width 4 the left
		// wall goes to x = -18 - ROOMWIDTH*2. The float cast keeps an odd width such as 3 at 1.5
		// rooms instead of truncating it to 1.
		iTween.MoveTo(BGWallsL.gameObject, iTween.Hash(new object[]
			{
				"position", new Vector3(-18.0f-Room.ROOMWIDTH*((float)width/2), 0, 0),
				"time", 4.5f,
				"islocal", true
			}));

		iTween.MoveTo(BGWallsR.gameObject, iTween.Hash(new object[]
			{
				"position", new Vector3(18.0f+Room.ROOMWIDTH*((float)width/2), 0, 0),
				"time", 4.5f,
				"islocal", true
			}));

		// Vertical walls use a 12 margin instead of 18 and scale by ROOMHEIGHT and the map height.
		iTween.MoveTo(BGWallsU.gameObject, iTween.Hash(new object[]
			{
				"position", new Vector3(0, 12.0f+Room.ROOMHEIGHT*((float)height/2), 0),
				"time", 4.5f,
				"islocal", true
			}));

		iTween.MoveTo(BGWallsD.gameObject, iTween.Hash(new object[]
			{
				"position", new Vector3(0, -12.0f-Room.ROOMHEIGHT*((float)height/2), 0),
				"time", 4.5f,
				"islocal", true
			}));
		
		yield return new WaitForSeconds(4.5f);
		GameContext gc = GameContext.GetInstance;
		gc.isGameStart = true;
	}

	private void ResetFramePosition()
	{
		Transform[] tr = new Transform[4];
		tr[0] = BGWalls.Find("BGWall_L");
		tr[1] = BGWalls.Find("BGWall_R");
		tr[2] = BGWalls.Find("BGWall_U");
		tr[3] = BGWalls.Find("BGWall_D");

		// These stretched positions are the start point of every tween, so each new framing
		// animates from the same place.
		tr[0].localPosition = new Vector3(-this.stretchFrameWidth, 0.0f, 0.0f);
		tr[1].localPosition = new Vector3(this.stretchFrameWidth, 0.0f, 0.0f);
		tr[2].localPosition = new Vector3(0.0f, this.stretchFrameHeight, 0.0f);
		tr[3].localPosition = new Vector3(0.0f, -this.stretchFrameHeight, 0.0f);
	}

	private void Awake()
	{
		this.ResetFramePosition();
	}
}
