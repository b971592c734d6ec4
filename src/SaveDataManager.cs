using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The one access point to everything the game keeps: the game-play data (Rooms.SAV: coins,
/// items, costumes, themes, stages, trophies and their counters), the system data (SYSTEM.SAV:
/// sound, user, push) and the GMS queues handed on to GMSData. Both saves are read when the
/// instance is made; a missing or damaged save leaves the defaults, i.e. a new game.
/// Purchases and stage results are written at once; counters and settings are written by Save
/// (GameContext.GameSave on pause and quit) or SaveGameData/SaveSystemData.
/// </summary>
public class SaveDataManager
{
	private GamePlayData gamePlayData;
	private SystemData systemData;
	private GMSData gmsData;

	private SaveDataManager()
	{
		gamePlayData = new GamePlayData();
		gamePlayData.Load();

		systemData = new SystemData();
		systemData.Load();

		gmsData = new GMSData();
	}

	public static SaveDataManager GetInstance
	{
		get { return Singleton<SaveDataManager>.GetInstance; }
	}

	#region Helpers
	private int GetInt(GamePlayData.DATATYPE type, int index = 1)
	{
		int value = 0;
		int.TryParse(gamePlayData.GetData(type, index), out value);
		return value;
	}

	private void SetInt(GamePlayData.DATATYPE type, int value, int index = 1)
	{
		gamePlayData.SetData<int>(type, value, index);
	}

	private void AddInt(GamePlayData.DATATYPE type, int add)
	{
		SetInt(type, GetInt(type) + add);
	}

	/// <summary>
	/// Over stages 1-25 of themes 1-4 (or of onlyTheme): the sum of one stage key's values, or
	/// with countValue 0 or more the number of stages whose value reaches countValue.
	/// </summary>
	private int SumStages(GamePlayData.DATATYPE type, int onlyTheme, int countValue)
	{
		int total = 0;
		for (int theme = 1; theme < 5; theme++)
		{
			if (onlyTheme != 0 && theme != onlyTheme)
				continue;
			for (int stage = 1; stage < 26; stage++)
			{
				int value = GetInt(type, theme * 100 + stage);
				if (countValue < 0)
					total += value;
				else if (value >= countValue)
					total++;
			}
		}
		return total;
	}

	private static int TrophyIndex(string trophyName)
	{
		return (int)Enum.Parse(typeof(TrophyListOrder), trophyName) + 1;
	}

	private string GMSFileName(string prefix)
	{
		HubManager hub = HubManager.Instance;
		return prefix + (hub != null ? hub.hubuid : string.Empty);
	}
	#endregion

	#region System data
	public string UserName
	{
		get { return systemData.GetData(SystemData.DATATYPE.USER_NAME); }
		set { systemData.SetData<string>(SystemData.DATATYPE.USER_NAME, value); }
	}

	public string UserNumber
	{
		get { return systemData.GetData(SystemData.DATATYPE.USER_NUMBER); }
		set { systemData.SetData<string>(SystemData.DATATYPE.USER_NUMBER, value); }
	}

	public string Picture
	{
		get { return systemData.GetData(SystemData.DATATYPE.USER_PICTURE_URL); }
		set { systemData.SetData<string>(SystemData.DATATYPE.USER_PICTURE_URL, value); }
	}

	/// <summary>
	/// AudioManager's mute flags, "1" when muted.
	/// </summary>
	public bool MuteBGM
	{
		get { return systemData.GetData(SystemData.DATATYPE.MUTE_BGM) == "1"; }
		set { systemData.SetData<string>(SystemData.DATATYPE.MUTE_BGM, value ? "1" : "0"); }
	}

	public bool MuteSE
	{
		get { return systemData.GetData(SystemData.DATATYPE.MUTE_SE) == "1"; }
		set { systemData.SetData<string>(SystemData.DATATYPE.MUTE_SE, value ? "1" : "0"); }
	}

	public bool GetPushState()
	{
		return systemData.GetData(SystemData.DATATYPE.ENABLE_PUSH) == "1";
	}

	public void SetPushState(bool enable)
	{
		systemData.SetData<string>(SystemData.DATATYPE.ENABLE_PUSH, enable ? "1" : "0");
	}

	/// <summary>
	/// Default until a language has been chosen (GameContext then takes the system language).
	/// </summary>
	public LanguageState GetGameLanguage()
	{
		LanguageState state = LanguageState.Default;
		string value = gamePlayData.GetData(GamePlayData.DATATYPE.LANGUAGE);
		if (value != null && Enum.IsDefined(typeof(LanguageState), value))
		{
			state = (LanguageState)Enum.Parse(typeof(LanguageState), value);
		}
		return state;
	}

	public void SetGameLanguage(LanguageState state)
	{
		gamePlayData.SetData<LanguageState>(GamePlayData.DATATYPE.LANGUAGE, state);
	}

	/// <summary>
	/// The language code the game server takes with notices and gifts.
	/// </summary>
	public string GetLangStr()
	{
		switch (GameContext.GetInstance.currentLanguage)
		{
			case LanguageState.Korean:		return "ko";
			case LanguageState.Japanese:	return "ja";
			case LanguageState.Chinese_Sim:	return "zh-CN";
			case LanguageState.Chinese_Old:	return "zh-TW";
			case LanguageState.French:		return "fr";
			case LanguageState.German:		return "de";
			default:						return "en";
		}
	}
	#endregion

	#region Coins, items, costumes
	public int GetCoinNumber()
	{
		return GetInt(GamePlayData.DATATYPE.COIN);
	}

	public void AddCoindNumber(int add)
	{
		AddInt(GamePlayData.DATATYPE.COIN, add);
		SaveGameData();
	}

	public void UseCoin(int use)
	{
		AddInt(GamePlayData.DATATYPE.COIN, -use);
		SaveGameData();
	}

	public int GetIapItemCount(IAPItem item)
	{
		return GetInt(GamePlayData.DATATYPE.IAP_ITEM, item - IAPItem.NoItem);
	}

	public void SetIapItemCount(IAPItem item, int count)
	{
		SetInt(GamePlayData.DATATYPE.IAP_ITEM, count, item - IAPItem.NoItem);
		SaveGameData();
	}

	public void AddIAPitem(IAPItem item, int add)
	{
		SetIapItemCount(item, GetIapItemCount(item) + add);
	}

	public void BuyCostume(HeroCostume costume)
	{
		SetInt(GamePlayData.DATATYPE.IAP_COSTUME, 1, costume - HeroCostume.DEFAULT);
		SaveGameData();
	}

	public bool GetBuyCostume(HeroCostume costume)
	{
		return GetInt(GamePlayData.DATATYPE.IAP_COSTUME, costume - HeroCostume.DEFAULT) == 1;
	}

	public int GetCostumeCount()
	{
		int count = 0;
		for (int i = 1; i < 9; i++)
		{
			if (GetInt(GamePlayData.DATATYPE.IAP_COSTUME, i) == 1)
				count++;
		}
		return count;
	}

	public HeroCostume GetCurrentCostume()
	{
		return (HeroCostume)GetInt(GamePlayData.DATATYPE.WEAR_COSTUME);
	}

	public void SetCurrentCostume(HeroCostume costume)
	{
		SetInt(GamePlayData.DATATYPE.WEAR_COSTUME, (int)costume);
		SaveGameData();
	}

	public bool GetBuyMoveFree()
	{
		return GetInt(GamePlayData.DATATYPE.IAP_MOVE_FREE) == 1;
	}

	public void SetBuyMoveFree()
	{
		SetInt(GamePlayData.DATATYPE.IAP_MOVE_FREE, 1);
		SaveGameData();
	}

	public bool GetTutorialBonusClear(IAPItem item)
	{
		return GetInt(GamePlayData.DATATYPE.IAP_ITEM_TUTORIAL, item - IAPItem.NoItem) == 1;
	}

	/// <summary>
	/// The first clear of an item's tutorial gives one of that item; true only then.
	/// </summary>
	public bool SetTutorialBonusItem(IAPItem item)
	{
		if (GetTutorialBonusClear(item))
			return false;
		SetInt(GamePlayData.DATATYPE.IAP_ITEM_TUTORIAL, 1, item - IAPItem.NoItem);
		AddIAPitem(item, 1);
		return true;
	}
	#endregion

	#region Themes, stages
	public int GetThemeOpen(int theme)
	{
		return GetInt(GamePlayData.DATATYPE.THEME_OPEN, theme);
	}

	public void SetThemeOpen(int theme)
	{
		SetInt(GamePlayData.DATATYPE.THEME_OPEN, 1, theme);
		SaveGameData();
	}

	/// <summary>
	/// Marks a stage cleared (-1) and opens the stage after it, as the stage doors lead: 5, 10,
	/// 15 and 20 open the bonus doors 21-24, a bonus door opens the stage after its normal one
	/// (21 opens 6) and 24 opens stage 1 of the next theme. stageIndex is theme*100+stage; 0
	/// means the stage being played.
	/// </summary>
	public void SetUnLockStage(int stageIndex)
	{
		if (stageIndex == 0)
		{
			GameContext gc = GameContext.GetInstance;
			stageIndex = gc.ThemeLevel * 100 + gc.stageLevel;
		}
		int theme = stageIndex / 100;
		int stage = stageIndex % 100;

		SetInt(GamePlayData.DATATYPE.STAGE_UNLOCK, -1, stageIndex);

		int next;
		switch (stage)
		{
			case 5:  next = 21; break;
			case 10: next = 22; break;
			case 15: next = 23; break;
			case 20: next = 24; break;
			case 21: next = 6;  break;
			case 22: next = 11; break;
			case 23: next = 16; break;
			case 24: next = 1; theme++; break;
			default: next = stage + 1; break;
		}
		int nextIndex = theme * 100 + next;
		if (theme < 5 && GetInt(GamePlayData.DATATYPE.STAGE_UNLOCK, nextIndex) == 0)
		{
			SetInt(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, nextIndex);
		}
		SaveGameData();
	}

	/// <summary>
	/// A stage door's lock: 0 locked, 1 open, -1 cleared.
	/// </summary>
	public int GetUnLockStage(int theme, int stage)
	{
		return GetInt(GamePlayData.DATATYPE.STAGE_UNLOCK, theme * 100 + stage);
	}

	public int GetStageScore(int theme, int stage)
	{
		return GetInt(GamePlayData.DATATYPE.STAGE_SCORE, theme * 100 + stage);
	}

	/// <summary>
	/// Keeps the best score; true when this score is a new record.
	/// </summary>
	public bool SetStageScore(int theme, int stage, int score)
	{
		if (score <= GetStageScore(theme, stage))
			return false;
		SetInt(GamePlayData.DATATYPE.STAGE_SCORE, score, theme * 100 + stage);
		SaveGameData();
		return true;
	}

	public int GetGoldenPuzzle(int theme, int stage)
	{
		return GetInt(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, theme * 100 + stage);
	}

	/// <summary>
	/// Golden pieces (0-3) found in the stage being played; the total counts the pieces gained.
	/// </summary>
	public void SetGoldenPuzzle(int count)
	{
		GameContext gc = GameContext.GetInstance;
		int before = GetGoldenPuzzle(gc.ThemeLevel, gc.stageLevel);
		SetInt(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, count, gc.ThemeLevel * 100 + gc.stageLevel);
		if (count > before)
		{
			AddInt(GamePlayData.DATATYPE.CONDITION_TOTAL_GOLDPUZZLE, count - before);
		}
		SaveGameData();
	}

	public int GetPuzzlesInTheme(int theme)
	{
		return SumStages(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, theme, -1);
	}

	public int GetTotalGoldPuzzle()
	{
		return GetInt(GamePlayData.DATATYPE.CONDITION_TOTAL_GOLDPUZZLE);
	}

	public int GetTotalScore()
	{
		return SumStages(GamePlayData.DATATYPE.STAGE_SCORE, 0, -1);
	}

	/// <summary>
	/// A stage counts as cleared once it holds a golden piece (a clear finds at least one).
	/// </summary>
	public int GetTotalStageClearCount()
	{
		return SumStages(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, 0, 1);
	}

	/// <summary>
	/// Stages cleared first class, with all three golden pieces.
	/// </summary>
	public int GetFirstClass()
	{
		return SumStages(GamePlayData.DATATYPE.STAGE_GOLDPUZZLE, 0, 3);
	}
	#endregion

	#region Trophies and their counters
	public bool GetEarnedTrophy(string trophyName)
	{
		return GetInt(GamePlayData.DATATYPE.ACHIVEMENT_TROPHY, TrophyIndex(trophyName)) == 1;
	}

	public void SetEarnedTrophy(string trophyName)
	{
		SetInt(GamePlayData.DATATYPE.ACHIVEMENT_TROPHY, 1, TrophyIndex(trophyName));
		SaveGameData();
	}

	public int GetAllTrophyCount()
	{
		int count = 0;
		for (int i = 1; i < 27; i++)
		{
			if (GetInt(GamePlayData.DATATYPE.ACHIVEMENT_TROPHY, i) == 1)
				count++;
		}
		return count;
	}

	public void OpenTrophy()
	{
		for (int i = 1; i < 27; i++)
		{
			SetInt(GamePlayData.DATATYPE.ACHIVEMENT_TROPHY, 1, i);
		}
		SaveGameData();
	}

	/// <summary>
	/// True once 100 days have passed since the first start (START_DATE).
	/// </summary>
	public bool CheckGamePlayDate()
	{
		DateTime start;
		if (!DateTime.TryParseExact(gamePlayData.GetData(GamePlayData.DATATYPE.START_DATE), "yyyyMMdd",
			System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out start))
		{
			return false;
		}
		return (DateTime.Today - start).TotalDays >= 100;
	}

	public int GetGameOverCount() { return GetInt(GamePlayData.DATATYPE.CONTITION_GAMEOVER); }
	public void SetGameOverCount() { AddInt(GamePlayData.DATATYPE.CONTITION_GAMEOVER, 1); }

	public int GetLampCount() { return GetInt(GamePlayData.DATATYPE.CONDITION_LAMP_USE); }
	public void AddUsedLampCount(int count) { AddInt(GamePlayData.DATATYPE.CONDITION_LAMP_USE, count); }

	public int GetDestroyedWall() { return GetInt(GamePlayData.DATATYPE.CONDITION_DESTORYWALL); }
	public void AddDestroyedWall(int count) { AddInt(GamePlayData.DATATYPE.CONDITION_DESTORYWALL, count); }

	public int GetItemUseCount() { return GetInt(GamePlayData.DATATYPE.CONDITION_ITEM_USE); }
	public void AddItemUseCount(int count) { AddInt(GamePlayData.DATATYPE.CONDITION_ITEM_USE, count); }

	public int GetExtraMoveCount() { return GetInt(GamePlayData.DATATYPE.CONDITION_EXTRAMOVE_USE); }
	public void AddExtraMoveCount(int count) { AddInt(GamePlayData.DATATYPE.CONDITION_EXTRAMOVE_USE, count); }

	public int GetRoomMoveCount() { return GetInt(GamePlayData.DATATYPE.CONDITION_ROOM_MOVE); }
	public void AddRoomMoveCount(int count) { AddInt(GamePlayData.DATATYPE.CONDITION_ROOM_MOVE, count); }

	public int GetRoomRotateCount() { return GetInt(GamePlayData.DATATYPE.CONDITION_ROOM_ROTATE); }
	public void AddRoomRotateCount(int count) { AddInt(GamePlayData.DATATYPE.CONDITION_ROOM_ROTATE, count); }

	public int GetCompleteMarionetteCount() { return GetInt(GamePlayData.DATATYPE.CONDITION_COMPLETE_MARIONETTE); }
	public void SetCompleteMarionetteCount() { AddInt(GamePlayData.DATATYPE.CONDITION_COMPLETE_MARIONETTE, 1); }

	public int GetDestroyMarionetteCount() { return GetInt(GamePlayData.DATATYPE.CONDITION_DESTROY_MARIONETTE); }
	public void SetDestroyMarionetteCount() { AddInt(GamePlayData.DATATYPE.CONDITION_DESTROY_MARIONETTE, 1); }

	public int GetInviteToFriendNumber() { return GetInt(GamePlayData.DATATYPE.CONDITION_INVITTE_TO_FRIEND); }
	public void InviteToFriendCounting() { AddInt(GamePlayData.DATATYPE.CONDITION_INVITTE_TO_FRIEND, 1); }
	#endregion

	#region Review offer, run date
	public int GetReviewOffer()
	{
		return GetInt(GamePlayData.DATATYPE.REVIEW_OFFER);
	}

	public void SetReviewOffer(int offer)
	{
		SetInt(GamePlayData.DATATYPE.REVIEW_OFFER, offer);
		SaveGameData();
	}

	/// <summary>
	/// The last day the game ran, as yyyyMMdd.
	/// </summary>
	public string GetPreviousRunTime()
	{
		return gamePlayData.GetData(GamePlayData.DATATYPE.LAST_RUNDATE);
	}

	public void SetPreviousRunTime()
	{
		gamePlayData.SetData<string>(GamePlayData.DATATYPE.LAST_RUNDATE, DateTime.Today.ToString("yyyyMMdd"));
	}
	#endregion

	#region Save and reset
	public void Save()
	{
		SaveGameData();
		SaveSystemData();
	}

	public void SaveGameData()
	{
		gamePlayData.Save();
	}

	public void SaveSystemData()
	{
		systemData.Save();
	}

	/// <summary>
	/// All game-play data back to a new game (after a cloud upload); the chosen language stays.
	/// </summary>
	public void InitializeData()
	{
		LanguageState language = GetGameLanguage();
		gamePlayData.InitData();
		SetGameLanguage(language);
		SaveGameData();
	}

	/// <summary>
	/// Stage progress (unlocks, golden pieces, scores) back to a new game; coins, items,
	/// costumes, trophies and the system data stay.
	/// </summary>
	public void InitializeGamePlay()
	{
		gamePlayData.InitPlayData();
		SaveGameData();
	}

	/// <summary>
	/// Drops the logged-out user's game-play data and user details; sound, push and the language
	/// stay.
	/// </summary>
	public void LogoutData()
	{
		LanguageState language = GetGameLanguage();
		gamePlayData.InitData();
		SetGameLanguage(language);
		systemData.SetData<string>(SystemData.DATATYPE.USER_NUMBER, "0");
		systemData.SetData<string>(SystemData.DATATYPE.USER_NAME, "GUEST");
		systemData.SetData<string>(SystemData.DATATYPE.USER_PICTURE_URL, string.Empty);
		Save();
	}

	public void LockAllData()
	{
		gamePlayData.InitPlayData();
		for (int theme = 2; theme < 5; theme++)
		{
			SetInt(GamePlayData.DATATYPE.THEME_OPEN, 0, theme);
		}
		SaveGameData();
	}

	public void UnLockAllData()
	{
		for (int theme = 1; theme < 5; theme++)
		{
			SetInt(GamePlayData.DATATYPE.THEME_OPEN, 1, theme);
			for (int stage = 1; stage < 26; stage++)
			{
				if (GetInt(GamePlayData.DATATYPE.STAGE_UNLOCK, theme * 100 + stage) == 0)
					SetInt(GamePlayData.DATATYPE.STAGE_UNLOCK, 1, theme * 100 + stage);
			}
		}
		SaveGameData();
	}

	public void ResetAllData()
	{
		gamePlayData.InitData();
		systemData.InitData();
		Save();
	}
	#endregion

	#region Cloud save
	/// <summary>
	/// The game-play data as its encrypted save text, and the SHA-256 of that text.
	/// </summary>
	public void GetUserSaveData(out string data, out string hash)
	{
		data = gamePlayData.GetFullData(true);
		using (SHA256 sha = SHA256.Create())
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(data)))
				sb.Append(b.ToString("x2"));
			hash = sb.ToString();
		}
	}

	/// <summary>
	/// A downloaded save replaces the game-play data; a damaged one changes nothing.
	/// </summary>
	public void SetGameplayDatFromServer(string data)
	{
		gamePlayData.SetGamePlayData(data, true);
		SaveGameData();
	}
	#endregion

	#region GMS
	/// <summary>
	/// The game server takes uploads once it has logged the user in (it gave a user number).
	/// </summary>
	public bool IsPossibleUpload()
	{
		return gmsData.userNo != -1;
	}

	public void GMS_AddData(GMSMessage message, GMSItemID item, int amountPrev, int amountVar, int amountCurr)
	{
		gmsData.AddLogData((int)message, (int)item, amountPrev, amountVar, amountCurr);
	}

	public void GMS_SendAssetVarLog() { gmsData.SendAssetVarLog(); }
	public void GMS_SendLoginInfo() { gmsData.SendLoginInfo(); }
	public List<GMSData.NoticeItem> GMS_GetNoticeList() { return gmsData.GetNoticeList(); }
	public List<GMSData.GiftItem> GMS_GetGiftList() { return gmsData.GetGiftList(); }
	public bool GMS_IapEvent() { return gmsData.GetIapEvent(); }
	public List<GMSData.LeaderboardPlayerInfo> GMS_ReqRoomRanking() { return gmsData.ReqRoomRanking(); }
	public List<GMSData.LeaderboardPlayerInfo> GMS_ReqTotalRanking() { return gmsData.ReqTotalRanking(); }
	public void GMS_SendUserRankData(bool isClear) { gmsData.SendRankRecord(isClear); }
	public void GMS_SendUserRankNotTransmittedData() { gmsData.SendRankRecord_faillist(); }
	public void GMS_AddUserRankData() { gmsData.AddRankRecord(); }
	public bool GMS_SendFailExist() { return gmsData.IsSendFailListExits(); }
	public bool GMS_GiftReceiveConfirm(int giftNo) { return gmsData.GiftReceiveConfirm(giftNo); }

	/// <summary>
	/// With notSent true the queue of logs not yet sent is read back from its file; false means
	/// only sent logs count, and those are gone, so nothing is read. True when a queue was read.
	/// </summary>
	public bool LoadGMSData(bool notSent)
	{
		if (!notSent)
			return false;
		string data = gamePlayData.GMSLoad(GMSFileName("GMSData"));
		gmsData.ParseStringToData(data);
		return data != null;
	}

	public void SaveGMSData()
	{
		gamePlayData.GMSSave(GMSFileName("GMSData"), gmsData.ExportToString());
	}

	public void DeleteGMSData()
	{
		gamePlayData.GMSDelete(GMSFileName("GMSData"));
	}

	/// <summary>
	/// Same as LoadGMSData, for the stages whose ranking record failed to send.
	/// </summary>
	public bool LoadSendFailRankData(bool notSent)
	{
		if (!notSent)
			return false;
		return gmsData.ParseStringToDataForSendFail(gamePlayData.GMSLoad(GMSFileName("GMSRankData")));
	}

	public void SaveSendFailRankData()
	{
		gamePlayData.GMSSave(GMSFileName("GMSRankData"), gmsData.ExportToStringForSendFail());
	}
	#endregion
}
