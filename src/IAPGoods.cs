/*
 * Purchasable goods grouped by range: items 10001–10009, costumes 20001–20008, keys 30001–30002, a
 * theme 40001, moves 50001–50002, and packages from 80001 and from 81001.
 */
using UnityEngine;

public enum IAPGoods
{
    // IAP Price Master ID
    NONE = 0,

        /// <summary>
        /// Values 10001 to 10008 match IAPItem's members; Item_Error at 10009 has no IAPItem
        /// counterpart.
        /// </summary>
        Item_RemoteGear = 10001,
        Item_Phone = 10002,
        Item_Masterkey = 10003,
        Item_Bless = 10004,
        Item_Bomb = 10005,
        Item_Magnetic = 10006,
        Item_Compass = 10007,
        Item_Remover = 10008,
        Item_Error = 10009,
        
        Costume_ENGINEER = 20001,
        Costume_HIGHSCHOOLGIRL = 20002,
        Costume_THIEF = 20003,
        Costume_ANGEL = 20004,
        Costume_MILITARYGIRL = 20005,
        Costume_SCIENTIST = 20006,
        Costume_MARINE = 20007,
        Costume_SPECIALAGENT = 20008,

        KeyCharging = 30001,
        KeyExpention = 30002,
        ThemeOpen = 40001,
        /// <summary>
        /// Extramove is 50001 here, the same number GMSItemID gives to Coin.
        /// </summary>
        Extramove = 50001,
        InfiniteMove = 50002,


        Package_IapItem1 = 80001,
        Package_IapItem2 = 80002,
        Package_IapItem3 = 80003,
        Package_IapItem4 = 80004,

        Package_Costume1 = 81001,
        Package_Costume2 = 81002,
        Package_Costume3 = 81003,
        Package_Costume4 = 81004,
}
