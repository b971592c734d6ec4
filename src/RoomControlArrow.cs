/*
 * Shows and hides the room's move and rotate arrow buttons and passes shape changes on to every
 * move arrow.
 */
using UnityEngine;

public class RoomControlArrow : MonoBehaviour 
{
	public GameObject[] ArrowMove;
	public GameObject[] ArrowRotate;

	public void OffArrowButton()
	{
		foreach(GameObject arrow in ArrowMove)
			arrow.SetActive(false);
		foreach(GameObject arrow in ArrowRotate)
			arrow.SetActive(false);
	}

	public void ArrowMoveOnOff(bool upFlag, bool rightFlag, bool downFlag, bool leftFlag)
	{
		// Slots go up, right, down, left, so the array needs four entries.
		ArrowMove[0].SetActive(upFlag);
		ArrowMove[1].SetActive(rightFlag);
		ArrowMove[2].SetActive(downFlag);
		ArrowMove[3].SetActive(leftFlag);
	}

	public void ArrowRotateOnOff(bool flag)
	{
		// Both rotate arrows always share one state.
		ArrowRotate[0].SetActive(flag);
		ArrowRotate[1].SetActive(flag);
	}

	public void ArrowMoveChangeShape(int form)
	{
		foreach(GameObject arrow in ArrowMove)
		{
			RoomUIArrow roomUIArrow = arrow.GetComponent<RoomUIArrow>();
			// Each move arrow needs a RoomUIArrow component.
			roomUIArrow.ChangeArrowform(form);
		}
	}
}
