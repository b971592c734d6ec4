/*
 * Lets the player pick a wall to remove. Once armed, a wall turns its third child red while the
 * mouse button is held over it. When the button is released over it, the wall asks its root Room
 * to destroy it. Only Gold walls can be armed through SetActiveTouching. A removal disarms every
 * wall in that room and clears the hero's iapRemover flag.
 */
using UnityEngine;

public class WallState : MonoBehaviour {

	public RoomWallType wallType;
	public bool activeTouching = false;

	private bool touching = false;
	private int myLayer;
	private Transform myTransform;

	void Awake()
	{
		myLayer = gameObject.layer;
		myTransform = transform;
	}
	void Update()
	{
		if (GameContext.GetInstance.stage == null) return;
		if (activeTouching == false) return;

		// 벽 삭제 코드
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
        if (Input.GetMouseButtonUp(0))
        {

			// The ray tests only this wall's own layer; a release anywhere else just resets the
			// highlight to white.
			if (Physics.Raycast(ray, out hit, 200, 1 << myLayer))
			{
				if (hit.collider.gameObject == gameObject)
				{
					Room room = transform.root.GetComponent<Room>();
					room.DestroyWall(gameObject);
					GameContext.GetInstance.stage.mainCharacter.iapRemover = false;
					WallState[] wallStates = room.GetComponentsInChildren<WallState>();
					foreach (WallState wallState in wallStates)
						wallState.SetActiveTouching(false);
					return;
				}
			}
			myTransform.GetChild(2).renderer.material.SetColor("_Color", Color.white);
			touching = false;
		}
		else if (Input.GetMouseButton(0))
		{
			if (Physics.Raycast(ray, out hit, 200, 1 << myLayer))
			{
				if (hit.collider.gameObject == gameObject)
				{
					// The touching flag keeps the color from being set to red again on every frame
					// the button stays down.
					if (!touching)
					{
						transform.GetChild(2).renderer.material.SetColor("_Color", Color.red);
						touching = true;
					}
				}
				else
				{
					transform.GetChild(2).renderer.material.SetColor("_Color", Color.white);
					touching = false;
				}
			}
			else
			{
				myTransform.GetChild(2).renderer.material.SetColor("_Color", Color.white);
				touching = false;
			}
		}
	}
	public void SetActiveTouching(bool value)
	{
		if(wallType == RoomWallType.Gold)
		activeTouching = value;
	}
}
