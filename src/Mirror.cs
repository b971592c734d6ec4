using UnityEngine;

/// <summary>
/// 거울 클래스
/// </summary>
public class Mirror : RoomObject 
{
	// 미러 인스턴스의 식별자
	public int mirrorType;

	public ParticleSystem lightReflectFX;
	
	// 서로 연결된 아울쌍
	private Mirror linkMirror;

	public override void SetRoom(Room room)
	{
		base.SetRoom(room);
		
		// linkMirror Setting 경우에만 해당
		RoomManager rm = RoomManager.GetInstance;
		
		// The first other room holding a mirror of the same mirrorType becomes the partner, and
		// the link is set on both sides.
		foreach (Room OtherRoom in rm._pool.Values)
		{
			if ( myRoom.id != OtherRoom.id)
			{
				Mirror otherMirror = OtherRoom.GetComponentInChildren<Mirror>();
				if (otherMirror != null && otherMirror.mirrorType == mirrorType )
					{
					linkMirror = otherMirror;
					otherMirror.SetLinkMirror(this);
					break;
					}
			}
		}
	}


	/// <summary>
	/// 연결된 거울 설정(반대쪽에서 호출)
	/// </summary>
	/// <param name="anotherMirror"></param>
	public void SetLinkMirror(Mirror anotherMirror)
	{
		linkMirror = anotherMirror;
		// Passing the current halo state makes TurnHaloEffect return early, so linking alone never
		// changes either halo.
		TurnHaloEffect(transform.Find("mirror_halo").particleSystem.enableEmission);
	}
	
	/// <summary>
	/// 양쪽 거울의 반사광 표시 여부 설정
	/// </summary>
	public void TurnHaloEffect(bool visibility)
	{
		// The halos on both mirrors are switched together and kept in the same state.
		if ( linkMirror == null || visibility == transform.Find("mirror_halo").particleSystem.enableEmission)
			return;
		transform.Find("mirror_halo").particleSystem.enableEmission = visibility;
		linkMirror.transform.Find("mirror_halo").particleSystem.enableEmission = visibility;
	}
	
	/// <summary>
	/// 연결된 거울의 room 이동
	/// </summary>
	/// <param name="moveDirection"></param>
	public void MoveLinkMirrorRoom(RoomMoveDirection moveDirection)
	{
		if (linkMirror == null )
			return;

		lightReflectFX.Play();
		linkMirror.lightReflectFX.Play();

		// The partner room is looked up from the root of the partner mirror's transform hierarchy.
		Room LinkedRoom = linkMirror.transform.root.GetComponentInChildren<Room>();
		// When the linked room cannot move in this direction it shakes instead.
		if (!LinkedRoom.MoveRoomObject(moveDirection, Room.MoveType.MIRROR))
		{
			LinkedRoom.Vibrate(moveDirection);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		objcectType = ObjectType.Mirror;
		transform.Find("mirror_halo").particleSystem.enableEmission = false;
	}

	void OnDestroy()
	{
	}
}
