/*
 * Controls a gate's coloured lock and its opening animation. InitLockType stores a lock type and
 * shows the lock with the matching material. BeUnlocked compares a key type with the stored type,
 * plays the unlock animation and effect, and resets the type to -1, which IsLock reads as
 * unlocked. DoorOpen plays a two-stage open/close animation picked by direction. The FX factory is
 * looked up by object name on first use and cached.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 키 색상에 따라 다른 색의 Lock 을 가진 게이트를 열거나, 닫기 위한 스크립트
/// </summary>
public class Door : MonoBehaviour
{
    public Material goldLockMaterial;
    public Material silverLockMaterial;
    public Material bronzeLockMaterial;

    /// <summary>
    /// Stays null until the first successful lookup. If no object named FXFactory exists, the
    /// search is repeated on every access.
    /// </summary>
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

    private GameObject doorlock;
    /// <summary>
    /// -1 means no lock. IsLock and BeUnlocked both depend on this value.
    /// </summary>
    private int lockType = -1;
    private Animation doorAni;

    void Awake()
    {        
        // Hidden at start, so a door that never gets InitLockType shows no lock.
        doorlock = transform.Find("lock").gameObject;
		doorlock.SetActive(false);

        doorAni = GetComponentInChildren<Animation>();
        if (doorAni != null)
        {
            // "on" clips play at 1.3x and "off" clips at 1.4x. They are set once here, so every
            // PlayDoorOpen uses these speeds.
            doorAni["door_R_on"].speed = 1.3f;
            doorAni["door_R_off"].speed = 1.4f;

            doorAni["door_L_on"].speed = 1.3f;
            doorAni["door_L_off"].speed = 1.4f;
        }
    }


    /// <summary>
    /// 문이 열림
    /// </summary>
    public void DoorOpen(int openDir)
    {
        StartCoroutine(PlayDoorOpen(openDir));
    }

    /// <summary>
    ///  문에 걸린 Lock Type 설정
    /// </summary>
    public void InitLockType(int type)
    {
        lockType = type;

		// The lock is shown first; values other than the three listed cases hide it again in the
		// default branch.
		doorlock.SetActive(true);

		Renderer rend0 = (doorlock.transform.Find("lock_LOD0")).GetComponent<Renderer>();
		Renderer rend1 = (doorlock.transform.Find("lock_LOD1")).GetComponent<Renderer>();

		switch (lockType)
		{
			case 0: // gold
                rend0.material = goldLockMaterial;
                rend1.material = goldLockMaterial;
				break;
			case (int)RoomWallType.Silver:
                rend0.material = silverLockMaterial;
                rend1.material = silverLockMaterial;
				break;
			case (int)RoomWallType.Bronze:
                rend0.material = bronzeLockMaterial;
                rend1.material = bronzeLockMaterial;
				break;
			default:
				doorlock.SetActive(false);
				break;
		}
    }

	/// <summary>
	/// Same as InitLockType, but only the LOD0 renderer gets the material.
	/// </summary>
	public void InitLockTypeForTool(int type)
	{
		lockType = type;
		
		doorlock.SetActive(true);
		
		Renderer rend0 = (doorlock.transform.Find("lock_LOD0")).GetComponent<Renderer>();
		
		switch (lockType)
		{
		case 0: // gold
			rend0.material = goldLockMaterial;
			break;
		case (int)RoomWallType.Silver:
			rend0.material = silverLockMaterial;
			break;
		case (int)RoomWallType.Bronze:
			rend0.material = bronzeLockMaterial;
			break;
		default:
			doorlock.SetActive(false);
			break;
		}
	}

    /// <summary>
    ///  문의 상태를 파괴(Damage) 상태로 빠짐
    /// </summary>
    public void Damaged()
    {
        Destroy(gameObject);
    }

    /// <summary>
    ///  주어진 Lock 타입에 대해서 연산을 실행하고,
    ///  Master 키는 모든 Lock 을 해제한다.
    /// </summary>
    /// <param name="unlockType">Lock 타입</param>
    public void BeUnlocked(int unlockType)
    {
        // A matching type or the Master type unlocks. Example: a silver lock ignores a bronze key
        // but opens for Master.
        if (unlockType == lockType || unlockType == (int)RoomWallType.Master)
        {
            // On an already unlocked door nothing animates; lockType just stays -1.
            if (lockType != -1)
            {
                StartCoroutine(PlayUnLockAnimtion()); 
            }

            lockType = -1;
        }
    }

    /// <summary>
    /// 문에 Lock 상태 여부
    /// </summary>
    /// <returns> Lock 이면 true, <\br>
    /// Unlock 이면 false </returns>
    public bool IsLock() 
    {
        if (lockType != -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lock 이 풀리는 Animation 을 재생
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayUnLockAnimtion()
    {
        Animation lockAni = null;

        // Plays "stand" at 1.5x, spawns the effect at the lock, checks each frame until the clip
        // ends, then hides the lock.
        lockAni = doorlock.GetComponentInChildren<Animation>();
		lockAni["stand"].speed = 1.5f;
		lockAni.CrossFade("stand");
		
		Instantiate(fxFactory.RoomEffects[7], doorlock.transform.position, Quaternion.identity);
		
		while (lockAni.IsPlaying("stand"))
		{
			yield return 0;
		}
		
		doorlock.SetActive(false);
       
        yield return 0;
    }

    IEnumerator PlayDoorOpen(int openDir)
    {
        string playAni1 = null;
        string playAni2 = null;

        // -1 selects the right-side clips and 1 selects the left-side clips.
        if (openDir == -1)
        {
            playAni1 = "door_R_on";
            playAni2 = "door_R_off"; 

        }
        else if (openDir == 1)
        {
            playAni1 = "door_L_on";
            playAni2 = "door_L_off";
        }

		// Rewinding both clips makes a repeated open start from the beginning.
		doorAni.Rewind(playAni1);
		doorAni.Rewind(playAni2);

        doorAni.CrossFade(playAni1);

        // The clip length does not include the 1.3x speed, so the door holds open longer than the
        // length plus 0.5 s suggests. Example: a 1.3 s clip plays in 1 s, then 0.8 s pass before
        // closing.
        yield return new WaitForSeconds(doorAni.GetClip(playAni1).length + 0.5f);
        
        doorAni.CrossFade(playAni2);

        yield return 0;

    }
}
