/*
 * Spawns trophy prefabs by trophy name, so the name-to-prefab mapping lives in this one place.
 * Each accepted name matches a TrophyListOrder member, and that member's value is the trophy's
 * index in the Inspector-filled trophy array. The created trophy is placed at the given location
 * with no rotation and scaled to 7.5 on every axis. The component is kept alive across scene
 * loads, so the same array stays available in every scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Members count up from 0, so GetPuzzle25 is 0 and InviteFriend30 is 25. TrophyShadow is set to
/// 26, the next value after InviteFriend30, so the trophy array needs at least 27 entries for every
/// member to resolve.
/// </summary>
enum TrophyListOrder {GetPuzzle25, GetPuzzle80, GetPuzzle130, GetPuzzle250, T1Clear, T2Clear, T3Clear, T4Clear
    , CostumeBuyed4, ExtraMove30, ItemUse30, GameOver15, FirstClass1, FirstClassLayer1, LampUseOver200, NoDeleteOver100Days
    ,TrophyOver10, TrophyOver20, DestroyWall50, CompleteMarionette15, DestroyMarionette15, RoomMoveOver400, RoomRotateOver100, InviteFriend, InviteFriend10, InviteFriend30 , TrophyShadow= 26}
public class TrophyFactory : MonoBehaviour
{

    //해당 스크립트에서 사용가능한 변수선언
    private static Dictionary<string, int> gi;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Must be filled in the Inspector in TrophyListOrder order, because the index alone decides
    /// which prefab each name spawns.
    /// </summary>
    public GameObject[] trophy;
    /// <summary>
    /// Returns null when trophyName matches none of the cases; the comparison is exact and
    /// case-sensitive.
    /// </summary>
    public GameObject CreateTrophy(string trophyName, Vector3 location)
    {
        GameObject obj = null;
        // Every case converts the matching enum member to an int and spawns that array entry at
        // location with identity rotation. Adding a trophy means adding an enum member, an array
        // entry at the same index and a case here.
        switch (trophyName)
        {
            case "GetPuzzle25":
                obj = Instantiate(trophy[(int)TrophyListOrder.GetPuzzle25].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "GetPuzzle80":
                obj = Instantiate(trophy[(int)TrophyListOrder.GetPuzzle80].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "GetPuzzle130":
                obj = Instantiate(trophy[(int)TrophyListOrder.GetPuzzle130].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "GetPuzzle250":
                obj = Instantiate(trophy[(int)TrophyListOrder.GetPuzzle250].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "T1Clear":
                obj = Instantiate(trophy[(int)TrophyListOrder.T1Clear].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "T2Clear":
                obj = Instantiate(trophy[(int)TrophyListOrder.T2Clear].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "T3Clear":
                obj = Instantiate(trophy[(int)TrophyListOrder.T3Clear].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "T4Clear":
                obj = Instantiate(trophy[(int)TrophyListOrder.T4Clear].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "CostumeBuyed4":
                obj = Instantiate(trophy[(int)TrophyListOrder.CostumeBuyed4].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "ExtraMove30":
                obj = Instantiate(trophy[(int)TrophyListOrder.ExtraMove30].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "ItemUse30":
                obj = Instantiate(trophy[(int)TrophyListOrder.ItemUse30].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "GameOver15":
                obj = Instantiate(trophy[(int)TrophyListOrder.GameOver15].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "FirstClass1":
                obj = Instantiate(trophy[(int)TrophyListOrder.FirstClass1].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "FirstClassLayer1":
                obj = Instantiate(trophy[(int)TrophyListOrder.FirstClassLayer1].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "LampUseOver200":
                obj = Instantiate(trophy[(int)TrophyListOrder.LampUseOver200].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "NoDeleteOver100Days":
                obj = Instantiate(trophy[(int)TrophyListOrder.NoDeleteOver100Days].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "TrophyOver10":
                obj = Instantiate(trophy[(int)TrophyListOrder.TrophyOver10].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "TrophyOver20":
                obj = Instantiate(trophy[(int)TrophyListOrder.TrophyOver20].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "DestroyWall50":
                obj = Instantiate(trophy[(int)TrophyListOrder.DestroyWall50].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "CompleteMarionette15":
                obj = Instantiate(trophy[(int)TrophyListOrder.CompleteMarionette15].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "DestroyMarionette15":
                obj = Instantiate(trophy[(int)TrophyListOrder.DestroyMarionette15].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "RoomMoveOver400":
                obj = Instantiate(trophy[(int)TrophyListOrder.RoomMoveOver400].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "RoomRotateOver100":
                obj = Instantiate(trophy[(int)TrophyListOrder.RoomRotateOver100].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "InviteFriend":
                obj = Instantiate(trophy[(int)TrophyListOrder.InviteFriend].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "InviteFriend10":
                obj = Instantiate(trophy[(int)TrophyListOrder.InviteFriend10].gameObject, location, Quaternion.identity) as GameObject;
                break;
            case "InviteFriend30":
                obj = Instantiate(trophy[(int)TrophyListOrder.InviteFriend30].gameObject, location, Quaternion.identity) as GameObject;
                break;
            // TrophyShadow holds the highest index, so the trophy array must be large enough to
            // reach it.
            case "TrophyShadow": //이게 제일 마지막 번호를 가지게 된다.
                obj = Instantiate(trophy[(int)TrophyListOrder.TrophyShadow].gameObject, location, Quaternion.identity) as GameObject;
                break;
        }
        // The scale is applied only after a successful match, because an unmatched name leaves obj
        // null.
        if (obj != null)
        {
            // Every trophy is set to the same scale of 7.5, whatever scale the prefab had.
            obj.transform.localScale = new Vector3(7.5f, 7.5f, 7.5f);
        }
        return obj;
    }

}
