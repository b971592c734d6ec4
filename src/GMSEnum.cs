/*
 * Numeric IDs for items, costumes, keys, themes and coins, each in its own ten-thousand range,
 * plus message codes.
 */
using UnityEngine;

public enum GMSItemID
{
    /// <summary>
    /// Members without a value count up from the one before, so RemoteGear is 10001 and
    /// Compass_Eraser is 10012.
    /// </summary>
    NoItem = 10000,
        RemoteGear,
        Phone,
        Masterkey,
        Bless,
        Bomb,
        Magnetic,
        Compass,
        Eraser,
        
        Key_Phone,
        Remote_Bomb,
        Blessing_Magnet,
        Compass_Eraser,
	
	
	
        /// <summary>
        /// Costumes run from 20001 to 20012; the first eight share their numbers with HeroCostume.
        /// </summary>
        Costume_Engineer = 20001,
        Costume_HightSchoolGirl,
        Costume_Theif,
        Costume_Angel,
        Costume_MilitaryGirl,
        Costume_Scientist,
        Costume_Navigator,
        Costume_Agent,
        
        Costume_Thief_Schoolgirl,
        Costume_Engineer_Soldier,
        Costume_Angel_Scientist,
        Costume_Navigator_Agent,



        Key = 30001,
		ExtraMove,
    	Theme2 = 40001,
    	Theme3,
    	Theme4,
    	


		Coin = 50001,
  
    Achievement = 60000,
    
    MoveFree = 70001,
}


public enum GMSMessage
{
    Item_Get = 101,
    Costume_Get,
    Key_Get,
    /// <summary>
    /// Explicit values skip numbers: Key_Get is 103 while Theme_Get is 105.
    /// </summary>
    Theme_Get = 105,
    Coin_Gift = 110,
    Coin_Get,
    Achieve_Get,
    Coin_Tabjoy = 114,
    Purchase_Failed = 116,
    Special_Get = 117,
    ExtraMove_Get = 118,
    Review_Reward = 119,
}
