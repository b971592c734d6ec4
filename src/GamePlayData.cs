using UnityEngine;
using System;

public class GamePlayData : IData
{
	public enum DATATYPE
	{
		DATA,
		USER_NAME, // 사용하지 않음
		USER_ID, // 사용하지 않음
		THEME_OPEN, // 0 :LOCK, 1 : OPEN
		START_DATE, // 접속 야수일
		LAST_PLAY_THEME, //마지막에 플레이한 테마
		LAST_PLAYTIME, // YYYYMMDD
		LAST_RUNDATE, //마지막 실행날짜, 리워드를 위해서 추가
		LANGUAGE, // 사용하지 않음
		STAGE_UNLOCK, //0: LOCK, 1:OPEN, -1 CLEAR
		STAGE_GOLDPUZZLE, //스테이지 금퍼즐을 찾았다면 1,
		STAGE_SCORE, // 스테이지 최고 몇회 이동에 클리어 했는지
		ACHIVEMENT_TROPHY, // 각 Achievemnet 번호에 해당함, 01 : 20레벨 클리어 , 02 : 40 레벨
		ACHIVEMENT_TROPHY_NUMBER, // 각 테마별 랜덤 보상으로 받은 트로피 수량
		CONDITION_LAMP_USE, //Achievement Reward 3개의 특별 보상
		CONTITION_GAMEOVER,
		CONDITION_DESTORYWALL,
		CONDITION_ROOM_MOVE,
		CONDITION_ROOM_ROTATE,
		CONDITION_TOTAL_GOLDPUZZLE,
		CONDITION_EXTRAMOVE_USE,
		CONDITION_ITEM_USE,
		CONDITION_COMPLETE_MARIONETTE,
		CONDITION_DESTROY_MARIONETTE,
		CONDITION_INVITTE_TO_FRIEND,

		IAP_ITEM, //각 번호에 대해서 Lock, return(이벤트리턴,구매완료) 변수재활용
		ITEM_UNLOCKPROCESS, //99개를 해금할 때마다 1개를 지급받음.
		IAP_COSTUME, //구매했는지 0: lock, 1:unlock
		WEAR_COSTUME, //착용중인 코스튬을 저장
		COIN, //코인양
		IAP_ITEM_TUTORIAL, //튜토리얼용 무료아이템
		IAP_MOVE_FREE, //무제한 무브를 했는가
		REVIEW_OFFER
	}

	private DataIO_File dataIO; // for PC and Mac

	public GamePlayData ()
	{
		dataIO = new DataIO_File (); // for PC and Mac
		InitData ();
	}

	public string GetData (DATATYPE datatype, int index = 1)
	{
		// key 초기화
		string key = GenerateKey (datatype, index);
		return GetData (key);
	}

	/// <summary>
	/// The default index here is -1, but GetData defaults to 1, so indexed keys written and read
	/// without an explicit index differ.
	/// </summary>
	public void SetData<T> (DATATYPE datatype, T value, int index = -1)
	{
		// key 초기화
		string key = GenerateKey (datatype, index);
		SetData<T> (key, value);
	}

	/// <summary>
	/// uploadingToServer is never read; the data is only saved to the local file Rooms.SAV.
	/// </summary>
	public void Save (bool uploadingToServer = true)
	{
		string data = ExportSaveData (true);
		if (data != null) {
			dataIO.Save ("Rooms", data);
		} else {
			Debug.Log ("save data is null");
		}
	}

	/// <summary>
	/// userID is ignored; this behaves exactly like the overload without arguments.
	/// </summary>
	public void Load (int userID)
	{
		string data = dataIO.Load ("Rooms");
		ImportSaveData (data, true);
	}

	public void Load ()
	{
		string data =  dataIO.Load ("Rooms");
		ImportSaveData (data, true);
	}

	/// <summary>
	/// The file name gets ".SAV" appended by DataIO_File, so callers pass it without an extension.
	/// </summary>
	public void GMSSave(string FileName, string data)
	{
		if (data != null) 
		{
			dataIO.Save(FileName, data);
		} 
		else 
		{
			Debug.Log("save data is null");
		}
	}

	public string GMSLoad(string FileName)
	{
		string data =  dataIO.Load (FileName);
		return data;
	}

	public void GMSDelete(string FileName)
	{
		if(dataIO != null)
		{
			dataIO.DeleteFile(FileName);
		}
	}

	//===================================================================
	public void InitData ()
	{
		//게임 플레이 정보
		SetData<string> (DATATYPE.DATA, "Rooms");
		SetData<string> (DATATYPE.USER_NAME, "Guest"); //사용하지 않음
		SetData<string> (DATATYPE.USER_ID, "0"); //사용하지 않음
        SetData<LanguageState> (DATATYPE.LANGUAGE, LanguageState.Default); //사용하지 않음

		// Theme 1 starts open and themes 2 to 4 start locked; the index becomes a two-digit
		// suffix, for example THEME_OPEN01.
		SetData<int> (DATATYPE.THEME_OPEN, 1, 1); // 0 :LOCK, 1 : OPEN
		SetData<int> (DATATYPE.THEME_OPEN, 0, 2);
		SetData<int> (DATATYPE.THEME_OPEN, 0, 3);
		SetData<int> (DATATYPE.THEME_OPEN, 0, 4);
		// LAST_PLAY_THEME takes no index in GenerateKey, so the 4 here does not change its key.
		SetData<int> (DATATYPE.LAST_PLAY_THEME, 1, 4);//마지막에 플레이한 테마
		SetData<int> (DATATYPE.LAST_PLAYTIME, 0); //YYYYMMDD
		SetData<string> (DATATYPE.START_DATE, System.DateTime.Today.ToString("yyyyMMdd")); //DateTime
		// Last run date starts at yesterday, so the first run today already counts as a new day.
		SetData<string> (DATATYPE.LAST_RUNDATE, System.DateTime.Today.AddDays(-1).ToString("yyyyMMdd")); //DateTime

		// 4테마, 25스테이지 초기화, THEME + STAGE 번호
		for (int theme=1; theme<5; theme++) 
		{
			for (int stage=1; stage<26; stage++) 
			{
				// The index is theme*100+stage, for example theme 2 stage 7 gives 207 and the key
				// STAGE_UNLOCK0207.
				SetData<int> (DATATYPE.STAGE_UNLOCK, 0, theme*100+stage); //0: LOCK, 1:OPEN, -1 CLEAR
				SetData<int> (DATATYPE.STAGE_GOLDPUZZLE, 0, theme*100+stage);
				SetData<int> (DATATYPE.STAGE_SCORE, 0, theme*100+stage);
			}
		}
		// Only stage 1 of theme 1 starts open; this has to come after the loop, which sets every
		// stage to 0.
		SetData<int> (DATATYPE.STAGE_UNLOCK, 1, 101);

		// Achivemnet 초기화, STAGE 번호
		for (int stage=1; stage<27; stage++) 
		{
			SetData<int> (DATATYPE.ACHIVEMENT_TROPHY, 0, stage); // Lock(0) or return(1)
		}
		SetData<int> (DATATYPE.ACHIVEMENT_TROPHY_NUMBER, 0);

		//Achievement Reward 3개의 특별 보상
		SetData<int> (DATATYPE.CONDITION_LAMP_USE, 0);
		SetData<int> (DATATYPE.CONTITION_GAMEOVER, 0);
		SetData<int> (DATATYPE.CONDITION_DESTORYWALL, 0);
		SetData<int> (DATATYPE.CONDITION_ROOM_MOVE, 0);
		SetData<int> (DATATYPE.CONDITION_ROOM_ROTATE, 0);
		SetData<int> (DATATYPE.CONDITION_TOTAL_GOLDPUZZLE, 0);
		SetData<int> (DATATYPE.CONDITION_EXTRAMOVE_USE, 0);
		SetData<int> (DATATYPE.CONDITION_ITEM_USE, 0);
		SetData<int> (DATATYPE.CONDITION_COMPLETE_MARIONETTE, 0);
		SetData<int> (DATATYPE.CONDITION_DESTROY_MARIONETTE, 0);
		SetData<int> (DATATYPE.CONDITION_INVITTE_TO_FRIEND, 0);

		// Indexes 1 to 8 have no zero padding, giving keys such as IAP_ITEM3.
		for (int i=1; i<9; i++) 
		{
			SetData<int> (DATATYPE.IAP_ITEM, 0, i); //Lock, return(이벤트리턴,구매완료) 변수 재사용
			SetData<int> (DATATYPE.ITEM_UNLOCKPROCESS, 0, i); //99개를 해금할 때마다 1개를 지급받음.
			SetData<int> (DATATYPE.IAP_COSTUME, 0, i); //구매했는지 0: lock, 1:unlock
			SetData<int> (DATATYPE.IAP_ITEM_TUTORIAL, 0, i);
		}

		// Unlike the other defaults, this starts at 20000 rather than 0.
		SetData<int> (DATATYPE.WEAR_COSTUME, (int)HeroCostume.DEFAULT); // 구매했는지 0: lock,  10000: unlock, 20000: equipment
		SetData<int> (DATATYPE.COIN, 0);
		SetData<int> (DATATYPE.IAP_MOVE_FREE, 0); //0: lock, 1 unlock
		
		SetData<int>(DATATYPE.REVIEW_OFFER, 0); //0이면 미보상, 1이상이면 보상후 리소스 플러스
	}


	// #for Binary data
	public void InitPlayData()
	{
		// 4테마, 25스테이지 초기화, THEME + STAGE 번호
		for (int theme=1; theme<5; theme++) 
		{
			for (int stage=1; stage<26; stage++) 
			{
				SetData<int> (DATATYPE.STAGE_UNLOCK, 0, theme*100+stage); //0: LOCK, 1:OPEN, -1 CLEAR
				SetData<int> (DATATYPE.STAGE_GOLDPUZZLE, 0, theme*100+stage);
				SetData<int> (DATATYPE.STAGE_SCORE, 0, theme*100+stage);
			}
		}
		
		SetData<int> (DATATYPE.STAGE_UNLOCK, 1, 101); // 첫스테이지 오픈
	}

	// #for Binary data
	public string GetFullData (bool isEcrypt)
	{
		return ExportSaveData (isEcrypt);
	}

	// #for Binary data
	public void SetGamePlayData (string dataList, bool isDecrypt)
	{
		ImportSaveData (dataList, isDecrypt);
	}

	/// <summary>
	/// Stage keys use four-digit padding and theme or trophy keys two digits; other indexed types
	/// append the number as it is. Any type missing from the switch returns an empty key, so values
	/// for it would all share one key.
	/// </summary>
	private static string GenerateKey (DATATYPE datatype, int index = -1)
	{
		// key 초기화
		string key = string.Empty;
		switch (datatype) {
		// theme key
		case DATATYPE.STAGE_UNLOCK:
		case DATATYPE.STAGE_GOLDPUZZLE:
		case DATATYPE.STAGE_SCORE:
			// The enum name is joined with the padded index, for example STAGE_SCORE + 0315.
			key = datatype + index.ToString ("0000");
			break;
			// zero padding for 두 자리
		case DATATYPE.THEME_OPEN:
		case DATATYPE.ACHIVEMENT_TROPHY:
			key = datatype + index.ToString ("00");
			break;
		case DATATYPE.IAP_ITEM:
		case DATATYPE.ITEM_UNLOCKPROCESS:
		case DATATYPE.IAP_COSTUME:
		case DATATYPE.IAP_ITEM_TUTORIAL:
			key = datatype + index.ToString ();
			break;

		// system key
		case DATATYPE.DATA:
		case DATATYPE.USER_NAME:
		case DATATYPE.USER_ID:
		case DATATYPE.START_DATE:
		case DATATYPE.LAST_PLAY_THEME:
		case DATATYPE.LAST_PLAYTIME:
		case DATATYPE.LAST_RUNDATE:
		case DATATYPE.LANGUAGE:

		case DATATYPE.ACHIVEMENT_TROPHY_NUMBER:

		case DATATYPE.CONDITION_LAMP_USE:
		case DATATYPE.CONTITION_GAMEOVER:
		case DATATYPE.CONDITION_DESTORYWALL:
		case DATATYPE.CONDITION_ROOM_MOVE:
		case DATATYPE.CONDITION_ROOM_ROTATE:
		case DATATYPE.CONDITION_TOTAL_GOLDPUZZLE:
		case DATATYPE.CONDITION_EXTRAMOVE_USE:
		case DATATYPE.CONDITION_ITEM_USE:
		case DATATYPE.CONDITION_COMPLETE_MARIONETTE:
		case DATATYPE.CONDITION_DESTROY_MARIONETTE:
		case DATATYPE.CONDITION_INVITTE_TO_FRIEND:

		case DATATYPE.WEAR_COSTUME:
		case DATATYPE.COIN:
		case DATATYPE.IAP_MOVE_FREE:

		case DATATYPE.REVIEW_OFFER:
			key = datatype.ToString ();
			break;

		default:
			Debug.Log ("NO STATUS : " + datatype);
			break;
		}

		return key;
	}
}
