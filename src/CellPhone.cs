using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 인앱 휴대폰
/// The in-app phone item: the first use sets a phone down in the heroine's room, a use in another
/// room calls it and carries her back to it, and then both phones are taken away. Not a room
/// Phone (those come in linked pairs with the map).
/// </summary>
public class CellPhone : MonoBehaviour
{
    // 설치된 휴대폰들 (registered in SetRoom, removed in OnDestroy)
    private static List<CellPhone> cellPhoneList = new List<CellPhone>();

    private Room myRoom;

    /// <summary>
    /// 설치되어 있는 휴대폰 수: 0 none, 1 set down and waiting, 2 while a call is made.
    /// </summary>
    public static int GetInstallCellPhoneCount()
    {
        return cellPhoneList.Count;
    }

    /// <summary>
    /// 처음 설치된 휴대폰 (null when none)
    /// </summary>
    public static CellPhone GetInstalledCellPhone()
    {
        if (cellPhoneList.Count == 0)
            return null;
        return cellPhoneList[0];
    }

    /// <summary>
    /// Shows or hides the first two children of every installed phone, like InappBomb.HideOnOff,
    /// while the lamp shows the map.
    /// </summary>
    public static void HideOnOff(bool value)
    {
        foreach (CellPhone phone in cellPhoneList)
        {
            phone.Hide(value);
        }
    }

    /// <summary>
    /// 모든 휴대폰을 치운다
    /// </summary>
    public static void RemoveAll()
    {
        foreach (CellPhone phone in cellPhoneList.ToArray())
        {
            Destroy(phone.gameObject);
        }
        cellPhoneList.Clear();
    }

    public void Hide(bool value)
    {
        for (int i = 0; i < transform.childCount && i < 2; i++)
        {
            transform.GetChild(i).gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// 휴대폰을 방에 놓는다: it hangs under the room so it moves with it.
    /// </summary>
    public void SetRoom(Room room)
    {
        myRoom = room;
        transform.parent = room.transform.root;
        cellPhoneList.Add(this);
    }

    public Room GetRoom()
    {
        return myRoom;
    }

    void OnDestroy()
    {
        cellPhoneList.Remove(this);
    }
}
