/*
 * Item IDs from 10000 to 10008, matching GMSItemID's first nine members by value.
 */
using UnityEngine;

public enum IAPItem
{
    NoItem = 10000,
        RemoteGear = 10001,
        Phone = 10002,
        Masterkey = 10003,
        Bless = 10004,
        Bomb = 10005,
        Magnetic = 10006,
        Compass = 10007,
        Remover = 10008,
}
