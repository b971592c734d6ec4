using UnityEngine;

/// <summary>
/// 연결된 아울 쌍만을 통해서 연결 되는 Phone (
/// </summary>
public class Phone : RoomObject, IPhoneAnimtion
{
    public int phoneType;

    // 색상 관련
    public Color[] objectColors;

    public Animation ani;

    // 전화 수신인
    private Phone receivePhone;

    /// <summary>
    ///  전화가 켜지는 애니메이션을 실행
    /// </summary>
    public void PlayAnimationPhoneOn()
    {
        // The start is skipped while this phone's own animation is playing, and the partner phone
        // is started along with it.
        if (ani.isPlaying == false)
        {
            ani.Rewind("phone_on");
            ani.CrossFade("phone_on");

            // receivePhone stays null until SetRoom finds a phone of the same type, so an unpaired
            // phone cannot be animated.
            receivePhone.ani.Rewind("phone_on");
            receivePhone.ani.CrossFade("phone_on");
        }
    }

    ///  전화가 꺼지는 애니메이션을 실행
    public void PlayAnimationPhoneOff()
    {
        if (ani.isPlaying == false)
        {
            ani.Rewind("phone_off");
            ani.CrossFade("phone_off");

            receivePhone.ani.Rewind("phone_off");
            receivePhone.ani.CrossFade("phone_off");
        }
    }

    /// <summary>
    ///  통화 중인 phone 반환
    /// </summary>
    /// <returns></returns>
    public Phone GetReceivePhone()
    {
        return receivePhone;
    }
        
		/// <summary>
		/// 연결된 전화가 있는 방 반환
		/// </summary>
		/// <returns></returns>
	public Room GetLinkedRoom()
	{
		RoomManager rm = RoomManager.GetInstance;
       	// The room is resolved by id through RoomManager at call time, so a partner phone that has
       	// moved still returns its current room.
       	return rm[receivePhone.GetMyRoomID()];
   	}
	
	
    /// <summary>
    /// 통화줄 인 목표 Phone 을 연결해준다.
    /// </summary>
    /// <param name="room"></param>
    public override void SetRoom(Room room)
    {
        base.SetRoom(room);

		RoomManager rm = RoomManager.GetInstance;
		
		// Pairing runs only from the phone placed later: the earlier phone gets its link through
		// SetLinkPhone, and the first matching phone ends the search.
		foreach (Room OtherRoom in rm._pool.Values)
		{
			if ( myRoom.id != OtherRoom.id)
			{
				Phone otherPhone = OtherRoom.GetComponentInChildren<Phone>();
				if (otherPhone != null && otherPhone.phoneType == phoneType )
				{
					receivePhone = otherPhone;
					receivePhone.SetLinkPhone(this);
					break;
				}
			}
		}
    }

    /// <summary>
    /// 연결된 전화 설정(반대쪽에서 호출)
    /// </summary>
    /// <param name="setPhone"></param>
    public void SetLinkPhone(Phone setPhone)
    {
        receivePhone = setPhone;
    }


    /// <summary>
    /// phoneType 을 입력받아서, 아웃라인과, 전화기본체 텍스처를 변경한다
    /// </summary>
    /// <param name="type"></param>
    public void SetSubType(int type)
    {
        phoneType = type;

        SkinnedMeshRenderer renderLod0 = myTransform.Find("phone01_ani/phone_LOD0").GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer renderLod1 = myTransform.Find("phone01_ani/phone_LOD1").GetComponent<SkinnedMeshRenderer>();

        // phoneType indexes objectColors directly, so it must lie between 0 and
        // objectColors.Length - 1.
        renderLod0.material.SetColor("_Color", objectColors[phoneType]);
        renderLod1.material.SetColor("_Color", objectColors[phoneType]);        
    }

    protected override void Awake()
    {
        base.Awake();
        objcectType = ObjectType.Phone;

        ani = GetComponentInChildren<Animation>();
    }

    protected void OnDestroy()
	{
    }
}
