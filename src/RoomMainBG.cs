/*
 * Caches four child renderers by name in Awake, and SetExitBG hides the normal background and side
 * pieces and shows the exit versions, so SetExitBG needs Awake to have run.
 */
using UnityEngine;

public class RoomMainBG : MonoBehaviour 
{
	Renderer BG;
	Renderer BG_Side;
	Renderer BG_Exit;
	Renderer BG_Exit_Side;

	public RoomMainBG(){}

	public void SetExitBG()
	{
		BG.enabled = false;
		BG_Side.enabled = false;

		BG_Exit.enabled = true;
		BG_Exit_Side.enabled = true;
	}

	void Awake()
	{
		BG = transform.Find("room_bg").GetComponent<Renderer>();
		BG_Side = transform.Find("room_bg_side").GetComponent<Renderer>();
		BG_Exit = transform.Find("room_bg_exit").GetComponent<Renderer>();
		BG_Exit_Side = transform.Find("room_bg_side_exit").GetComponent<Renderer>();
	}

}
