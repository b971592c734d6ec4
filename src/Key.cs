/*
 * When picked up, a key plays a sound and creates two effects chosen by its type. It then destroys
 * itself and flies the second effect to the key holder. OnDestroy removes the key from its room.
 */
using UnityEngine;

/// <summary>
/// 키 클래스
/// </summary>
public class Key : RoomObject 
{
	private FXFactory _fxFactory = null;
    protected FXFactory fxFactory
    {
        get
        {
            if (_fxFactory == null)
            {
                GameObject go = GameObject.Find("FXFactory");
                if (go != null)
                {
                    _fxFactory = go.GetComponent<FXFactory>();
                }
            }

            return _fxFactory;
        }
    }

    private Transform keyGlow;
    /// <summary>
    /// Keys are silver unless set otherwise.
    /// </summary>
    public int KeyType = (int)RoomWallType.Silver;

	/// <summary>
	///  오브젝트(키)를 획득함
	/// </summary>
	public void PickUp()
	{
		GameContext gc = GameContext.GetInstance;
		gc.Audio.PlaySound("snd_GetKey");

		GameObject flyAni = null;
		switch (KeyType)
		{
			// Only the effect from the second call is moved afterwards.
			case 0: // gold
				fxFactory.CreateKeyEffect(myTransform.position, 0, 0);
				flyAni = fxFactory.CreateKeyEffect(myTransform.position, 0, 1);
				break;
			case (int)RoomWallType.Silver:
				fxFactory.CreateKeyEffect(myTransform.position, 1, 0);
				flyAni = fxFactory.CreateKeyEffect(myTransform.position, 1, 1);
				break;
			case (int)RoomWallType.Bronze:
				fxFactory.CreateKeyEffect(myTransform.position, 2, 0);
				flyAni = fxFactory.CreateKeyEffect(myTransform.position, 2, 1);
				break;
		}

		Destroy(this.gameObject);

		// The effect created by the second call is put on the UI layer before it moves to the key
		// holder.
		flyAni.layer = LayerMask.NameToLayer("UI");

		GameObject keyHolder = GameObject.Find("keyHolder");
		if (keyHolder != null)
		{
			// The move takes 0.3 s. If no keyHolder exists, the effect stays where it was created.
			iTween.MoveTo(flyAni, keyHolder.transform.position, 0.3f);
		}
	}

    public void SetKeyGlow()
    {
        // The glow shows only when the room's wall 2 is Gold.
        if (myRoom.GetWallType(2) == RoomWallType.Gold)
        {
            keyGlow.renderer.enabled = true;
		}
		else
		{
            keyGlow.renderer.enabled = false;
        }
	}

    protected override void Awake()
    {
        base.Awake();
        objcectType = ObjectType.Key;

        keyGlow = myTransform.Find("key_glow_plane");
    }

	void OnDestroy()
	{
		// myRoom is null if the key was never given a room.
		if (myRoom != null)
		{
			myRoom.RemoveRoomObject(objcectType);
		}
	}
}
