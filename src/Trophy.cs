/*
 * Checks save data for newly reached achievement thresholds, records each one as earned, then
 * shows them one at a time until the player dismisses each with a click. On enable, the text table
 * is reloaded for the current language and GetTrophy runs every check. A check that passes marks
 * the trophy earned in SaveDataManager, raises a local flag and increments trophyCount. Update
 * then fills the title once and starts a coroutine that spawns each flagged trophy through
 * TrophyFactory, fills its text from the matching table line and waits for a mouse release. When
 * trophyCount reaches zero the object deactivates itself, and OnDisable resets the state, hides
 * the backdrop and calls ClearStage on the parent panel manager.
 */
using UnityEngine;
using System.Collections;

public class Trophy : MonoBehaviour {
	/// <summary>
	/// Loaded from the localized folder, and each line holds one trophy entry whose '#'-separated
	/// fields feed the labels.
	/// </summary>
	private const string m_Filename = "trophy.txt";
	public UILabel title;
	public UILabel detail;
	public GameObject backdrop;
	/// <summary>
	/// Table lines, indexed by the subNum values that ShowEarnedTrophyStep passes to EarnedTropies.
	/// </summary>
	string[] eachString;
	/// <summary>
	/// Set when the table has loaded and the title still needs filling, and Update combines it with
	/// firstStep to start the display.
	/// </summary>
	bool init = false;

	//for factory
	private TrophyFactory _tf;
	/// <summary>
	/// Looked up by scene object name on first use and cached afterwards, so an object named
	/// TrophyFactory must exist when this is first read.
	/// </summary>
	public TrophyFactory trophyFactory {
		get {
			if(_tf == null){
				_tf = GameObject.Find("TrophyFactory").GetComponent<TrophyFactory>();
			}
			return _tf;
		}
	}

	private FXFactory _fx;
	public FXFactory fxFactory {
		get {
			if(_fx == null){
				_fx = GameObject.Find("FXFactory").GetComponent<FXFactory>();
			}
			return _fx;
		}
	}
	//trophy flags
	bool getPuzlzle25 = false;
	bool getPuzlzle80 = false;
	bool getPuzlzle130 = false;
	bool getPuzlzle250 = false;
	bool t1Clear = false;
	bool t2Clear = false;
	bool t3Clear = false;
	bool t4Clear = false;
	bool gameover = false;
	bool lampUse = false;
	bool roomMove = false;
	bool roomRotate = false;
	bool totalCnt10 = false;
	bool totalCnt20 = false;
	bool destroyWall = false;
	bool noDelete = false;
	bool costumeBuy4 = false;
	bool extraMove30 = false;
	bool itemUse30 = false;
	bool firstClass1 = false;
	bool firstClassLayer1 = false;
	bool completeMarionette15 = false;
	bool destroyMarionette15 = false;
	bool invitefriend = false;
	bool invitefriend10 = false;
	bool invitefriend30 = false;

	/// <summary>
	/// Trophies granted but not yet dismissed: each passing GetTrophy_ check raises it,
	/// DeleteTrophy lowers it, and Update deactivates the panel once it is zero or less.
	/// </summary>
	int trophyCount = 0;

	/// <summary>
	/// Splits on '\n' only, so with CRLF line endings each entry keeps a trailing '\r'.
	/// </summary>
	void ContentOptimizer() {
		if(FileRead()){
			eachString = contents.Split("\n"[0]);
			init = true;
		}else{
			Debug.Log("Cant Read trophy.txtFile");
			return;
		}
	}

	/// <summary>
	/// Static, so the text is shared by every Trophy instance, and FileRead skips loading while it
	/// is non-null.
	/// </summary>
	static string contents = null;
	bool FileRead() {
		if(contents != null) return true;
		CFileManager cFileManager = CFileManager.GetInstance;

		// A null stream means the file could not be loaded, and the caller then logs and leaves
		// init unchanged.
		System.IO.Stream testStream = cFileManager.LoadFile(LocalizationScript.GetLocalizePath()+m_Filename);
		if(testStream == null) {
			return false;
		}
		// Byte order mark detection is on, so Encoding.Default applies only when the file has no
		// BOM.
		System.IO.StreamReader testReader = new System.IO.StreamReader(testStream, System.Text.Encoding.Default, true);
		
		contents = testReader.ReadToEnd();
		
		testReader.Close();
		
		return true;
	}

	/// <summary>
	/// Like ContentOptimizer but always reloads, using the path for the language currently set in
	/// GameContext.
	/// </summary>
	void ContentsOptimizerAgain() {
		if(FileReadManual()){
			eachString = contents.Split("\n"[0]);
			init = true;
		}else{
			Debug.Log("FAILED");
			return;
		}
	}
	
	bool FileReadManual() {
		
		// Cleared before loading, so after a failed load contents is empty rather than null, and a
		// later FileRead would then skip loading.
		contents = string.Empty;
		
		
		CFileManager cFileManager = CFileManager.GetInstance;
		
		System.IO.Stream testStream = cFileManager.LoadFile(LocalizationScript.GetLocalizePathManual(GameContext.GetInstance.currentLanguage)+m_Filename);
		Debug.Log("Manual 2");
		if(testStream == null) {
			return false;
		}
		System.IO.StreamReader testReader = new System.IO.StreamReader(testStream, System.Text.Encoding.Default, true);
		
		contents = testReader.ReadToEnd();
		
		testReader.Close();
		
		return true;
	}

	/// <summary>
	/// The first branch fires once per activation, because ContentSetup clears init and the
	/// coroutine clears firstStep. Afterwards, once every trophy has been dismissed, or none was
	/// granted, the object turns itself off. That triggers OnDisable and also stops the coroutine.
	/// </summary>
	void Update () {
		if(firstStep && init) {
			ContentSetup();
			ShowEarnedTrophy();
		}else if(trophyCount <=0){
			this.gameObject.SetActive(false);
		}
	}
	
	private bool firstStep = true;
	
	/// <summary>
	/// The title takes fields 0 and 1 of the last table line, e.g. a last line "A#B#C" gives
	/// "A\nB". With no trophies granted, the title is left empty.
	/// </summary>
	void ContentSetup () {
		if(trophyCount != 0){
			string[] eachThings = eachString[eachString.Length -1].Split("#"[0]);
			title.text = eachThings[0]+'\n'+eachThings[1];
		}else{
			title.text = string.Empty;
		}
		init = false;
	}
	
	/// <summary>
	/// Labels are cleared and the table reloaded before the checks run, and the next Update acts on
	/// the flags and count the checks leave behind.
	/// </summary>
	void OnEnable () {
		if(!backdrop.activeSelf){
			backdrop.SetActive(true);
		}
		
		detail.text = string.Empty;
		title.text = string.Empty;
		
		ContentsOptimizerAgain();
		
		GetTrophy();
	}
	
	/// <summary>
	/// Each check grants only when its threshold is met, SaveDataManager does not yet list the
	/// trophy as earned and its local flag is clear, so repeat calls never count a trophy twice.
	/// The order here does not decide display order, which ShowEarnedTrophyStep fixes on its own.
	/// </summary>
	public void GetTrophy () {
		/*get puzzle*/
		GetTrophy_GetPuzzle();
		/*full clear*/
		GetTrophy_ThemeClear();
		/*game over*/
		GetTrophy_Restart();
		/*lamp use*/
		GetTrophy_LampUse();
		/*play count*/
		GetTrophy_RoomMove();
		/*room rotate*/
		GetTrophy_RoomRotate();
		/*destroy wall*/	
		GetTrophy_DestroyWall();
		/*no delette*/
		GetTrophy_NoDelete();
		/*trophy total count*/
		GetTrophy_TrophyCount();
		/*buy costume*/
		GetTrophy_CostumeBuy();
		/*extra move*/
		GetTrophy_ExtraMove();
		/*item use*/
		GetTrophy_ItemUse();
		/*complete marionette*/
		GetTrophy_CompleteMarionette();
		/*destroy Marionette*/
		GetTrophy_DestroyMarionette();
		/*first class*/
		GetTrophy_FirstClass();
		/*first class layer*/
		GetTrophy_FirstClassLayer();
		/*Invite friend 1 10 30*/
		GetTrophy_InviteFriend();
	}
	
	
	/// <summary>
	/// Restores what OnEnable and Update expect on the next activation: firstStep and init true,
	/// count zero, labels empty. The parent must carry an InGameUIPanelManager, whose ClearStage
	/// runs last.
	/// </summary>
	void OnDisable () {
		//reset value
		firstStep = true;
		trophyCount = 0;
		init = true;
		title.text = string.Empty;
		detail.text = string.Empty;
		InGameUIPanelManager uiG = this.transform.parent.GetComponent<InGameUIPanelManager>();
		backdrop.SetActive(false);
		uiG.ClearStage();
	}
	
	//show the trophy
	void ShowEarnedTrophy () {
		// Started once per activation from Update.
		StartCoroutine(ShowEarnedTrophyStep());
	}
	
	//create the trophy, show trophy's content, return create trophy
	GameObject EarnedTropies(string name, Vector3 loc, int subNum) {
		
		GameObject earnedTrophy = null;
		// Spawns and activates the named trophy at loc. Effect 9 is left loose in the scene at its
		// position, while effect 8 is parented to the trophy and so is removed when DeleteTrophy
		// destroys it.
		earnedTrophy = trophyFactory.CreateTrophy(name,loc);
		earnedTrophy.SetActive(true);
		Vector3 effectLoc = earnedTrophy.transform.position;
		Instantiate(fxFactory.InGameUIEffects[9],effectLoc,Quaternion.identity);
		GameObject effect = Instantiate(fxFactory.InGameUIEffects[8], effectLoc, Quaternion.identity) as GameObject;
		effect.transform.parent = earnedTrophy.transform;
		
		// subNum picks the table line. Field 0 goes to the detail label and to
		// SNSManager.TrophyName, with field 2 below it, e.g. "A#B#C" gives detail "A\nC".
		string[] eachThings = eachString[subNum].Split("#"[0]);
		detail.text = eachThings[0]+'\n'+eachThings[2];
		
		//for SNS share
		SNSManager.TrophyName=eachThings[0];
		
		return earnedTrophy;
	}
	
	//destroy the trophy
	bool DeleteTrophy (GameObject obj) {
		// Polled once per frame by the coroutine and true only on the frame the left mouse button
		// is released. The trophy is then destroyed and the count dropped, letting Update close
		// the panel after the last one.
		if(Input.GetMouseButtonUp(0)){
			Destroy(obj);
			trophyCount--;
			return true;
		}else{
			return false;
		}
	}
	
	//check all trophies
	IEnumerator ShowEarnedTrophyStep() {
		// Cleared at the start, together with init in ContentSetup, so Update cannot start a
		// second run while this one waits.
		firstStep = false;
		GameObject gtrophy = null;
		//position for create trophies
		Vector3 showloc = new Vector3(0,-40,-55);
		
		// Every block follows the same steps: spawn the trophy with its table line, clear its
		// flag, wait half a second while clicks are ignored, then yield frame by frame until a
		// mouse release dismisses it. Blocks run in fixed order, with one trophy on screen at a
		// time.
		if(getPuzlzle25){//get_puzzle1
			
			gtrophy = EarnedTropies("GetPuzzle25",showloc,0);
			
			getPuzlzle25 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(getPuzlzle80){//get_puzzle2
			
			gtrophy = EarnedTropies("GetPuzzle80",showloc,1);
			
			getPuzlzle80 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(getPuzlzle130){//get_puzzle3
			
			gtrophy = EarnedTropies("GetPuzzle130",showloc,2);
			
			getPuzlzle130 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(getPuzlzle250){//get_puzzle4
			
			gtrophy = EarnedTropies("GetPuzzle250",showloc,3);
			
			getPuzlzle250 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(t1Clear){//Theme1Clear
			gtrophy = EarnedTropies("T1Clear",showloc,4);
			
			t1Clear = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(t2Clear){//Theme2Clear
			gtrophy = EarnedTropies("T2Clear",showloc,5);
			
			t2Clear = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(t3Clear){//Theme3Clear
			gtrophy = EarnedTropies("T3Clear",showloc,6);
			
			t3Clear = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(t4Clear){//Theme4Clear
			// Lowers this trophy and every later one in this run by 0.3. If T4Clear,
			// LampUseOver200, TrophyOver10 and TrophyOver20 all show, y goes -40.3, -40.6, -40.9,
			// -41.2.
			showloc.y -= 0.3f;
			gtrophy = EarnedTropies("T4Clear",showloc,7);
			
			t4Clear = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(costumeBuy4){//4_Costumes
			gtrophy = EarnedTropies("CostumeBuyed4",showloc,8);
			costumeBuy4 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(extraMove30){ //30_extraMove
			gtrophy = EarnedTropies("ExtraMove30",showloc,9);
			
			extraMove30 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(itemUse30){ //30_itemUse
			gtrophy = EarnedTropies("ItemUse30",showloc,10);
			
			itemUse30 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(gameover){//gameOverOver15 __ Restart15_ok
			gtrophy = EarnedTropies("GameOver15",showloc,11);
			
			gameover = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(firstClass1){//firstClass1 ok
			gtrophy = EarnedTropies("FirstClass1",showloc,12);
			
			firstClass1 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(firstClassLayer1){//firstClassLayer1 _ ok
			gtrophy = EarnedTropies("FirstClassLayer1",showloc,13);
			
			firstClassLayer1 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(lampUse){//lampOver 200_ok
			showloc.y -= 0.3f;
			gtrophy = EarnedTropies("LampUseOver200",showloc,14);
			
			lampUse = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}	
		
		if(noDelete){//Wit100_ok
			gtrophy = EarnedTropies("NoDeleteOver100Days",showloc,15);
			noDelete = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(totalCnt10){ //10or_ok
			showloc.y -= 0.3f;
			gtrophy = EarnedTropies("TrophyOver10",showloc,16);
			totalCnt10 = false;
			yield return new WaitForSeconds(0.5f);
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(totalCnt20){ //20Over_ok
			showloc.y -= 0.3f;
			gtrophy = EarnedTropies("TrophyOver20",showloc,17);
			totalCnt20 = false;
			yield return new WaitForSeconds(0.5f);
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(destroyWall){//destroywall_ok
			gtrophy = EarnedTropies("DestroyWall50",showloc,18);
			destroyWall = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
			
		if(completeMarionette15){//CompleteMarionette_ok
			gtrophy = EarnedTropies("CompleteMarionette15",showloc,19);
			
			completeMarionette15 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(destroyMarionette15){//DestroyMarionette_ok
			gtrophy = EarnedTropies("DestroyMarionette15",showloc,20);
			
			destroyMarionette15 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(roomMove){//play count_ok
			gtrophy = EarnedTropies("RoomMoveOver400",showloc,21);
			roomMove = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(invitefriend){//friend 1 _ok
			gtrophy = EarnedTropies("InviteFriend",showloc,23);
			invitefriend = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(invitefriend10){//friend 10 _ok
			gtrophy = EarnedTropies("InviteFriend10",showloc,24);
			invitefriend10 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
		
		if(invitefriend30){//friend 30 _ok
			gtrophy = EarnedTropies("InviteFriend30",showloc,25);
			invitefriend30 = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
			
		if(roomRotate){//roomRotate
			gtrophy = EarnedTropies("RoomRotateOver100",showloc,22);
			roomRotate = false;
			
			yield return new WaitForSeconds(0.5f);
			
			while (true) {
				if(DeleteTrophy(gtrophy)){
					break;
				}
				yield return 0;
			}
		}
	}//end ShowEarnedTrophy Step
	
	//////functions////////////////
	void GetTrophy_RoomRotate () {
		// Grants at 100 or more rotations, and the earned mark is saved at once, before the trophy
		// is shown.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		if(sdm.GetRoomRotateCount() >=100 && !sdm.GetEarnedTrophy("RoomRotateOver100") && !roomRotate){
			sdm.SetEarnedTrophy("RoomRotateOver100");
			roomRotate = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_DestroyWall () {
		// Same pattern with a threshold of 50 destroyed walls.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		if(sdm.GetDestroyedWall() >= 50 && !sdm.GetEarnedTrophy("DestroyWall50") && !destroyWall) {
			sdm.SetEarnedTrophy("DestroyWall50");
			destroyWall = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_RoomMove () {
		// Same pattern with a threshold of 400 room moves.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		
		if(sdm.GetRoomMoveCount() >= 400 && !sdm.GetEarnedTrophy("RoomMoveOver400") && !roomMove){
			sdm.SetEarnedTrophy("RoomMoveOver400");
			roomMove = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_TrophyCount () {
		// With 20 or more, TrophyOver20 is tried first, and TrophyOver10 is only reached through
		// the else branch once TrophyOver20 is already earned. So a count of 25 with neither
		// earned grants TrophyOver20 now and TrophyOver10 on a later pass.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetAllTrophyCount()>= 10) {
			if(sdm.GetAllTrophyCount()>=20 && !sdm.GetEarnedTrophy("TrophyOver20") && !totalCnt20) {
				sdm.SetEarnedTrophy("TrophyOver20");
				totalCnt20 = true;
				trophyCount++;
			}else if(!sdm.GetEarnedTrophy("TrophyOver10") && !totalCnt10) {
				sdm.SetEarnedTrophy("TrophyOver10");
				totalCnt10 = true;
				trophyCount++;
			}
		}
	}
	
	void GetTrophy_NoDelete () {
		// The condition comes wholly from SaveDataManager.CheckGamePlayDate, and no count is
		// compared here.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.CheckGamePlayDate() && !sdm.GetEarnedTrophy("NoDeleteOver100Days") && !noDelete) {
			sdm.SetEarnedTrophy("NoDeleteOver100Days");
			noDelete = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_LampUse () { 
		// Same pattern with a threshold of 200 lamp uses.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetLampCount() >= 200 && !sdm.GetEarnedTrophy("LampUseOver200") && !lampUse) {
			sdm.SetEarnedTrophy("LampUseOver200");
			lampUse = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_Restart () {
		// Same pattern with a threshold of 15 game overs.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetGameOverCount() >= 15 && !sdm.GetEarnedTrophy("GameOver15") && !gameover) {
			sdm.SetEarnedTrophy("GameOver15");
			gameover = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_ThemeClear () {
		SaveDataManager sdm = SaveDataManager.GetInstance;
	
		// Only the theme in GameContext.ThemeLevel is checked, and any of its slots 1 to 24
		// reading 0 from GetGoldenPuzzle ends the check with no trophy.
		int currentlevel = GameContext.GetInstance.ThemeLevel;
		
		for(int i=1; i<=24; ++i) {
			if(sdm.GetGoldenPuzzle(currentlevel, i) == 0) return;
		}
		
		// The save key is built from the level, e.g. level 3 gives "T3Clear". Levels outside 1 to
		// 4 still save their own key but raise t1Clear, so the T1Clear entry is what gets shown.
		if(!sdm.GetEarnedTrophy("T"+currentlevel.ToString()+"Clear")) {
			sdm.SetEarnedTrophy("T"+currentlevel.ToString()+"Clear");
			
			if(currentlevel == 1) {
				t1Clear = true;
			}else if(currentlevel == 2) {
				t2Clear = true;
			}else if(currentlevel == 3) {
				t3Clear = true;
			}else if(currentlevel == 4) {
				t4Clear = true;
			}else{
				t1Clear = true;//error
			}
			trophyCount++;
		}
	}
	
	void GetTrophy_GetPuzzle () {
		// Only the highest tier reached is tried, e.g. a total of 150 tries only GetPuzzle130 and
		// never GetPuzzle25 or GetPuzzle80.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		int getPuzzle = sdm.GetTotalGoldPuzzle();
		
		if(getPuzzle >=25) {
			if (getPuzzle >= 80) {
				if (getPuzzle >= 130) {
					if(getPuzzle >= 250) {
						if(!sdm.GetEarnedTrophy("GetPuzzle250") && !getPuzlzle250) {
							sdm.SetEarnedTrophy("GetPuzzle250");
							getPuzlzle250 = true;
							trophyCount++;
						}
					}else{if(!sdm.GetEarnedTrophy("GetPuzzle130") && !getPuzlzle130) {
							sdm.SetEarnedTrophy("GetPuzzle130");
							getPuzlzle130 = true;
							trophyCount++;
						}
					}
				}else{if(!sdm.GetEarnedTrophy("GetPuzzle80") && !getPuzlzle80) {
						sdm.SetEarnedTrophy("GetPuzzle80");
						getPuzlzle80 = true;
						trophyCount++;
					}
				}
			}else{
				if(!sdm.GetEarnedTrophy("GetPuzzle25") && !getPuzlzle25) {
					sdm.SetEarnedTrophy("GetPuzzle25");
					getPuzlzle25 = true;
					trophyCount++;
				}
			}
		}
	}
	
	void GetTrophy_CostumeBuy () { //4
		// Same pattern with a threshold of 4 costumes.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetCostumeCount()>=4 && !sdm.GetEarnedTrophy("CostumeBuyed4") && !costumeBuy4) {
			sdm.SetEarnedTrophy("CostumeBuyed4");
			costumeBuy4 = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_ExtraMove () { //30
		// Same pattern with a threshold of 30 extra moves.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetExtraMoveCount() >= 30 && !sdm.GetEarnedTrophy("ExtraMove30") && !extraMove30) {
			sdm.SetEarnedTrophy("ExtraMove30");
			extraMove30 = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_ItemUse () { //30
		// Same pattern with a threshold of 30 item uses.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetItemUseCount() >= 30 && !sdm.GetEarnedTrophy("ItemUse30") && !itemUse30) {
			sdm.SetEarnedTrophy("ItemUse30");
			itemUse30 = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_CompleteMarionette () { //15
		// Same pattern with a threshold of 15 completed marionettes.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetCompleteMarionetteCount() >= 15 && !sdm.GetEarnedTrophy("CompleteMarionette15") && !completeMarionette15) {
			sdm.SetEarnedTrophy("CompleteMarionette15");
			completeMarionette15 = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_DestroyMarionette () { //15
		// Same pattern with a threshold of 15 destroyed marionettes.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetDestroyMarionetteCount() >= 15 && !sdm.GetEarnedTrophy("DestroyMarionette15") && !destroyMarionette15) {
			sdm.SetEarnedTrophy("DestroyMarionette15");
			destroyMarionette15 = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_FirstClass () { //1
		// Both this check and the next read GetFirstClass: 1 or more grants FirstClass1 and 12 or
		// more grants FirstClassLayer1, so both can come in the same pass.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetFirstClass() >= 1 && !sdm.GetEarnedTrophy("FirstClass1") && !firstClass1) {
			sdm.SetEarnedTrophy("FirstClass1");
			firstClass1 = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_FirstClassLayer () { //12
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetFirstClass() >= 12 && !sdm.GetEarnedTrophy("FirstClassLayer1") && !firstClassLayer1) {
			sdm.SetEarnedTrophy("FirstClassLayer1");
			firstClassLayer1 = true;
			trophyCount++;
		}
	}
	
	void GetTrophy_InviteFriend () { //1,10 and 30
		// The three tiers are independent ifs, so a count of 30 with none earned grants all three
		// in one pass and raises trophyCount by 3.
		SaveDataManager sdm = SaveDataManager.GetInstance;
		if(sdm.GetInviteToFriendNumber() >= 1 && !sdm.GetEarnedTrophy("InviteFriend") && !invitefriend) {
			sdm.SetEarnedTrophy("InviteFriend");
			invitefriend = true;
			trophyCount++;
		}
		
		if(sdm.GetInviteToFriendNumber() >= 10 && !sdm.GetEarnedTrophy("InviteFriend10") && !invitefriend10){
			sdm.SetEarnedTrophy("InviteFriend10");
			invitefriend10 = true;
			trophyCount++;
		}
		
		if(sdm.GetInviteToFriendNumber() >= 30 && !sdm.GetEarnedTrophy("InviteFriend30") && !invitefriend30){
			sdm.SetEarnedTrophy("InviteFriend30");
			invitefriend30 = true;
			trophyCount++;
		}
	}
}
