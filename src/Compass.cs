using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 나침반 클래스
/// </summary>
public class Compass : RoomObject
{
	// 나침반 색상 관련 변수
	public int compassType;
	public Color[] objectColors;

	private bool setOtherCompass = false;
	private List<int> otherCompassList = new List<int>();

	/// <summary>
	///  나침반에 할당된 방을 회전시키고, 나침반 타입과 같은 색상의 나침반이 존재한다면 일정한 딜레이 간격을 두고 회전시킨다.
	/// </summary>
	/// <param name="rotateDir">회전 방향</param>
	public void RotateCompassRooms(int rotateDir)
	{
		StartCoroutine(RotateSychornizeCompassRoom(rotateDir));
	}

	/// <summary>
	///  실제 나침반 회전을 실행
	/// </summary>
	/// <param name="rotateDir"></param>
	/// <returns></returns>
	private IEnumerator RotateSychornizeCompassRoom(int rotateDir)
	{
		Room room = null;
		RoomManager rm = RoomManager.GetInstance;

        // The peer list is built on first use rather than in Awake, so every room is already in
        // the pool when it is read.
        if (setOtherCompass == false)
            SetOtherComapss();

		// Only this room is rotated with the default second argument; the peer rooms below all
		// pass false.
		myRoom.RotateRoom(rotateDir);          //기본 방 회전

        if (otherCompassList != null)
        {
            foreach (int roomID in otherCompassList)
            {
                // Each peer room starts 0.2 s after the previous one, so with three peers the last
                // one turns 0.6 s after this room.
                yield return new WaitForSeconds(0.2f);

                room = rm[roomID];
                room.RotateRoom(rotateDir, false);
            }
        }

		yield return 0;
	}

	/// <summary>
	///  같은 타입의 나침반이 있는 다른 방 목록을 설정
	/// </summary>
    private void SetOtherComapss()
    {
		RoomManager rm = RoomManager.GetInstance;

		// The scan runs once and is cached, so a room holding a compass of this type that is added
		// to the pool later is never rotated.
		foreach (Room room in rm._pool.Values)
		{
			if (room.id != myRoom.id)
			{
				Compass otherComp = room.GetComponentInChildren<Compass>();
				if (otherComp != null && otherComp.compassType == compassType)
				{
					otherCompassList.Add(room.id);
				}
			}
		}

        setOtherCompass = true;
    }

	/// <summary>
	/// 색상 setting
	/// </summary>
	public void SetSubType(int type)
	{
		compassType = type;
		SkinnedMeshRenderer renderLod0 = myTransform.Find("compass_ani/compass_LOD0").GetComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer renderLod1 = myTransform.Find("compass_ani/compass_LOD1").GetComponent<SkinnedMeshRenderer>();

		// compassType indexes objectColors directly, so it must lie between 0 and
		// objectColors.Length - 1.
		renderLod0.material.SetColor("_Color", objectColors[compassType]);
		renderLod1.material.SetColor("_Color", objectColors[compassType]);

		return ;
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Compass;
	}

	void OnDestroy()
	{
	}
}
