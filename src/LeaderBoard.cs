/*
 * Shows a two-tab ranking board with a total score tab and a stage clear progress tab, a row for
 * the player's own rank and a scrollable list of ranked users. `ActiveLeaderBoard` shows the board
 * and calls `Initialize`. The first run caches children, sets localized text and checks the saved
 * user name: "GUEST" gets the logged-out view. Other names wait until `totalRanking.loading` is
 * true, through a coroutine or through the poll in `Update`, then switch to the logged-in view and
 * call `ResetBoard`. `MakeUserList` clones a template row for each ranked user, and `ShowRankings`
 * refills those rows for the chosen tab and records it in `myState`. Once `rankInit` is set,
 * `Update` drives drag scrolling each frame, and `ListPositionBack` eases the list back when it is
 * dragged past the anchors.
 */
using UnityEngine;
using System.Collections;

public class LeaderBoard : MonoBehaviour 
{
    /// <summary>
    /// Selects which ranking the rows show. It is stored in `myState` and passed to `SetText` and
    /// `ShowRankings`.
    /// </summary>
    public enum LankingStatus
    {
        SCORE       = 1,
        PROGRESS    = 2
    }

    private Transform scoreTab;
    private Transform progressTab;
    private Transform myTab;

    private ControlUIPanel cUIPanel;

    private UILabel confirmBtn;
    private UILabel descriptionLabel;
    private UILabel myDescriptionLabel;
    private UILabel scoreTabLabel;
    private UILabel progressTabLabel;
    private UILabel rankLabel;
    private UILabel userLabel;
    private UILabel myRankLabel;
    private UILabel myUserLabel;
    private UILabel myTabLabel;
    private UILabel myPictureLabel;
    private UILabel pictureLabel;

    private UILabel myRealScoreLable;
    private UILabel myNameLabel;
    private UILabel myRealRankLabel;
    private UITexture myRealPhoto;
    
    private GameObject userBase;
    private GameObject[] users;
    private UIAnimation ani_Users;
    private Transform anchor_LU;
    private Transform anchor_RD;

    /// <summary>
    /// The two tab positions differ only in z, 136 against 137. Swapping them between the tabs
    /// moves the selected tab to the front position.
    /// </summary>
    private Vector3 frontPosition = new Vector3( -2.8f, 40.0f, 136.0f );
    private Vector3 backPosition = new Vector3( -2.8f, 40.0f, 137.0f);

    private Vector3 touchOldPosition = Vector3.zero;
    private Vector3 touchDeltaPosition = Vector3.zero;
    /// <summary>
    /// The drag delta is old minus new. For example, a finger moving from y 5 to y 4 gives a delta
    /// of 1, and the list is translated by -2, so it moves the same way as the finger but twice as
    /// far.
    /// </summary>
    private float listMoveSpeed = -2.0f;  

    /// <summary>
    /// `Vector3.zero` means not yet captured. It is filled once during a drag and used by
    /// `ListPositionBack` as the target when the list is pulled too far up.
    /// </summary>
    private Vector3 listLastPosition = Vector3.zero;

    private UISprite loginSprite;
    private UIImageButton loginImageBtn;
    private UILabel loginBox;

    public GameObject logInMode;
    public GameObject logOutMode;
    public GameObject inviteButton;

    /// <summary>
    /// The last tab shown, which `ResetMyRanking`, `ResetBoard` and later `Initialize` calls
    /// reapply.
    /// </summary>
    private LankingStatus myState = LankingStatus.SCORE; /*keep the state from shutdowned on sreen*/
    /// <summary>
    /// Adds up the vertical drag deltas. A swipe starts only after its absolute value passes 0.2.
    /// </summary>
    private float totalMoveDistance;
    private bool enableSwipe;
    /// <summary>
    /// Marks the position just after the last row. Its y is compared with the lower anchor to
    /// detect overscroll.
    /// </summary>
    private GameObject endUser;
    private Camera uiCamera;

    private UISprite scoreSprite;
    private UISprite progressSprite;

    public GameObject leaderBoard;

    private bool init = false;

    /// <summary>
    /// Gates scrolling in `Update`. `MakeUserList` sets it, and `Initialize` clears it when
    /// `RenewalTotalRank` returns true.
    /// </summary>
    private bool rankInit = false;  

    private UILabel inviteBox;
    public GameObject inviteFriend;

    /// <summary>
    /// Set by `OpenFromStages` and read by `GetFrom`. Nothing inside this class branches on it.
    /// </summary>
    private bool fromStageSelect = false;

    public bool GetFrom()
    {
        return fromStageSelect;
    }

    public void OpenFromStages( bool yesno )
    {
        fromStageSelect = yesno;
    }

    public void OpenInviteFriend() 
    { 
        inviteFriend.SetActive( true );       
        DeactiveLeaderBoard();
    }

    public void ActiveLeaderBoard()
    {
        leaderBoard.SetActive( true );
        Initialize();
    }

    public void DeactiveLeaderBoard()
    {
        // `inviteBox` is assigned only in the first `Initialize`, so the board can be closed
        // before it exists.
        if( inviteBox != null )
        {
            inviteBox.text = string.Empty;
        }
        leaderBoard.SetActive( false );
    }

    private void OnEnable()
    {
    }

    /*reset myscore board because of connection hub*/
    public void ResetMyRanking()
    {
        // Reapplies the remembered tab's data to the existing rows without rebuilding them.
        ShowRankings( myState );
    }

    /**
     * @brief Initialize.
     */
    /*make users board*/
    private void Initialize()
    {
        // One-time setup: the child lookups, the starting tab layout and the choice between the
        // logged-in and logged-out views.
        if ( !init )
		{
            // An empty object that the first `MakeUserList` clones as the end marker.
            endUser = new GameObject();
            scoreTab = this.transform.Find("LeaderBoard/ScoreTab" );
            progressTab = this.transform.Find("LeaderBoard/ProgressTab" );
            myTab = this.transform.Find( "LeaderBoard/MyScoreTab" );

            // Starts with the score tab in front, matching the `SetText(SCORE)` call below.
            scoreTab.localPosition = frontPosition;
            progressTab.localPosition = backPosition;

            myTabLabel = myTab.Find( "TabTitle" ).GetComponent< UILabel >();
		    rankLabel = this.transform.Find("LeaderBoard/LeaderBoardBG/BGRank").GetComponent<UILabel>();
            userLabel = this.transform.Find("LeaderBoard/LeaderBoardBG/BGUser").GetComponent<UILabel>();
            descriptionLabel = this.transform.Find("LeaderBoard/LeaderBoardBG/BGDescription").GetComponent<UILabel>();
            myRankLabel = myTab.Find("MyRank").GetComponent<UILabel>();
            myUserLabel = myTab.Find("MyUser").GetComponent<UILabel>();
            myDescriptionLabel = myTab.Find("MyDescription").GetComponent<UILabel>();

            userBase = logInMode.transform.Find("UserList/Users/User").gameObject;
            ani_Users = logInMode.transform.Find("UserList/Users").GetComponent<UIAnimation>();
            anchor_LU = logInMode.transform.Find("UserList/LUAnchor");
            anchor_RD = logInMode.transform.Find("UserList/RDAnchor");
            cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
            confirmBtn = this.transform.Find( "LeaderBoard/LeaderBoardConfirm/DialogBox" ).GetComponent< UILabel >();
            this.uiCamera = GameObject.Find( "UICamera" ).GetComponent< Camera >();

		    scoreSprite = scoreTab.Find("Selected/Sprite" ).GetComponent< UISprite >();
		    progressSprite = progressTab.Find( "Selected/Sprite" ).GetComponent< UISprite >();   

            myPictureLabel = myTab.Find( "MyPicture" ).GetComponent< UILabel >();
            pictureLabel = this.transform.Find( "LeaderBoard/LeaderBoardBG/BGPicture").GetComponent< UILabel >();
            scoreTabLabel = scoreTab.Find( "TabTitle" ).GetComponent< UILabel >();
            progressTabLabel = progressTab.Find( "TabTitle" ).GetComponent< UILabel >();

            myRealScoreLable = myTab.Find( "User/UserDescription" ).GetComponent< UILabel >();
            myNameLabel = myTab.Find( "User/UserName" ).GetComponent< UILabel >();
            myRealRankLabel = myTab.Find( "User/UserRank" ).GetComponent<UILabel>();
            myRealPhoto = myTab.Find( "User/UserPhoto" ).GetComponent<UITexture>();

            // `GetComponentInChildren` skips inactive objects, so each mode object is activated
            // just long enough to find its label. It is then hidden again, and
            // `SetConnectionStatus` decides which mode to show.
            logInMode.SetActive( true );
            inviteBox = logInMode.transform.Find( "InviteFriendButton" ).GetComponentInChildren<UILabel>();
            logInMode.SetActive( false );

            logOutMode.SetActive( true );
            loginImageBtn = logOutMode.transform.Find( "LogInButton" ).GetComponent< UIImageButton >();
            loginSprite = loginImageBtn.transform.GetComponentInChildren<UISprite>();
            loginBox = loginImageBtn.transform.GetComponentInChildren< UILabel >();
            logOutMode.SetActive( false );
            
            SetText( LankingStatus.SCORE );
            SetConnectionStatus();
				
            init = true;
		}
		else
		{
			// `SetText` reloads the text file for the current language, so reopening picks up a
			// language change, and it uses the remembered tab.
			SetText(myState);

            SetInviteText();
		}

        GameContext gameContext = GameContext.GetInstance;
        // When this returns true, scrolling stops until `MakeUserList` sets `rankInit` again.
        if( gameContext.totalRanking.RenewalTotalRank( this ) )
        {
            rankInit = false;
        }
    }

    public void ResetBoard()
    {
        // The order matters: the rows must exist before `ShowRankings` writes into `users`.
        MakeUserList();
        ShowRankings( myState );
    }

    public void SetLogInImage( LanguageState state )
    {
        // English gets its own sprite set. Both Chinese cases and the default share one other set.
        // The button label is refreshed in every case.
        switch( state )
        {
            case LanguageState.English :
                loginSprite.spriteName = "facebook";
                loginImageBtn.normalSprite = "facebook";
                loginImageBtn.hoverSprite = "facebook_touch";
                loginImageBtn.pressedSprite = "facebook_touch";
                break;
            case LanguageState.Chinese_Old :
            case LanguageState.Chinese_Sim :
                loginSprite.spriteName = "galrarexHub";
                loginImageBtn.normalSprite = "galrarexHub";
                loginImageBtn.hoverSprite = "galrarexHub_touch";
                loginImageBtn.pressedSprite = "galrarexHub_touch";
                break;
            default :
                loginSprite.spriteName = "galrarexHub";
                loginImageBtn.normalSprite = "galrarexHub";
                loginImageBtn.hoverSprite = "galrarexHub_touch";
                loginImageBtn.pressedSprite = "galrarexHub_touch";
                break;            
        }

        loginBox.text = GameContext.GetInstance.UIText.GetText( loginBox.gameObject, UITextData.LIST.POPUP, 20 );
    }

    private void Update()
    {
        // Nothing runs until the board is visible and `Initialize` has completed its first pass.
        if( leaderBoard.activeSelf && init )
        {
            // Handles a login that finishes while the board is open. After the switch `logOutMode`
            // is inactive, so this block runs only once for each login.
            if( (SaveDataManager.GetInstance.UserName.ToUpper() != "GUEST") && 
                logOutMode.activeSelf && GameContext.GetInstance.totalRanking.loading )
            {
                logOutMode.SetActive( false );
                logInMode.SetActive( true );

                // In Simplified Chinese the invite button is hidden and its text blanked.
                if( GameContext.GetInstance.currentLanguage == LanguageState.Chinese_Sim )
                {
                    inviteBox.text = string.Empty;
                    inviteButton.SetActive( false );
                }

                ResetBoard();
            }

            if( rankInit )
            {
                ScrollList();
            }
        }
    }

    private void SetConnectionStatus()
    {
        // The name is uppercased before the comparison, so "guest" in any case counts as a guest.
        if( SaveDataManager.GetInstance.UserName.ToUpper() == "GUEST" )
        {
            logOutMode.SetActive( true );
            logInMode.SetActive( false );
            SetLogInImage( GameContext.GetInstance.currentLanguage );
        }
        else
        {
            // For a named user, the logged-in view waits until the rankings have loaded.
            StartCoroutine( SetHubuserList() );
        }
    }

    IEnumerator SetHubuserList()
    {
        GameContext gc = GameContext.GetInstance;
        // `yield return 0` resumes once per frame, so this polls each frame until the ranking data
        // reports loaded.
        while ( !gc.totalRanking.loading )
        {
            yield return 0;
        }
        logOutMode.SetActive( false );
        logInMode.SetActive( true );

        if( GameContext.GetInstance.currentLanguage == LanguageState.Chinese_Sim )
        {
            inviteBox.text = string.Empty;
            inviteButton.SetActive( false );
        }

        ResetBoard();
    }

    /*localizing text*/
    private void SetText(LankingStatus stat)
    {
        GameContext gameContext = GameContext.GetInstance;      
        gameContext.UIText.ReadFileManual( gameContext.currentLanguage );
        scoreTabLabel.text = gameContext.UIText.GetText( scoreTabLabel.gameObject, UITextData.LIST.MAINMENU, 402 );
        progressTabLabel.text = gameContext.UIText.GetText( progressTabLabel.gameObject, UITextData.LIST.MAINMENU, 403 );
        myTabLabel.text = gameContext.UIText.GetText( myTabLabel.gameObject, UITextData.LIST.MAINMENU, 406 );
        rankLabel.text = gameContext.UIText.GetText( rankLabel.gameObject, UITextData.LIST.MAINMENU, 404 );
        userLabel.text = gameContext.UIText.GetText( userLabel.gameObject, UITextData.LIST.MAINMENU, 405 );
        confirmBtn.text = gameContext.UIText.GetText( confirmBtn.gameObject, UITextData.LIST.COMMON, 1);
        myPictureLabel.text = gameContext.UIText.GetText( myPictureLabel.gameObject, UITextData.LIST.MAINMENU, 408 );
        pictureLabel.text = gameContext.UIText.GetText( pictureLabel.gameObject, UITextData.LIST.MAINMENU, 408 );
		
		    // Only guests get the placeholder name from the text table. Named users get their name
		    // in `SetMyScore`.
		    if(SaveDataManager.GetInstance.UserName.ToUpper().Equals("GUEST"))
		    {
			    myNameLabel.text = gameContext.UIText.GetText( myNameLabel.gameObject, UITextData.LIST.MAINMENU, 410 );
		    }

        if( stat == LankingStatus.SCORE)
        {
            descriptionLabel.text = gameContext.UIText.GetText( descriptionLabel.gameObject, UITextData.LIST.MAINMENU, 402 );
            myDescriptionLabel.text = gameContext.UIText.GetText( myDescriptionLabel.gameObject, UITextData.LIST.MAINMENU, 402 );
            myRealScoreLable.text = SaveDataManager.GetInstance.GetTotalScore().ToString();
        }
        else if( stat == LankingStatus.PROGRESS)
        {
            descriptionLabel.text = gameContext.UIText.GetText( descriptionLabel.gameObject, UITextData.LIST.MAINMENU, 403 );
            myDescriptionLabel.text = gameContext.UIText.GetText( myDescriptionLabel.gameObject, UITextData.LIST.MAINMENU, 403 );
            myRealScoreLable.text = SaveDataManager.GetInstance.GetTotalStageClearCount().ToString();
        }        
		
		    myRankLabel.text = gameContext.UIText.GetText( myRankLabel.gameObject, UITextData.LIST.MAINMENU, 404 );
		    myUserLabel.text = gameContext.UIText.GetText( myUserLabel.gameObject, UITextData.LIST.MAINMENU, 405 );
    }

    /// <summary>
    /// The invite label stays blank in the logged-out view and gets entry 409 otherwise. Each
    /// branch checks for null because `inviteBox` may not be assigned yet.
    /// </summary>
    private void SetInviteText() 
    { 
        GameContext gameContext = GameContext.GetInstance;

        if (logOutMode.activeSelf)
        {
            if (inviteBox != null)
            {
                inviteBox.text = string.Empty;
            }
        }
        else if (inviteBox != null)
        {
            inviteBox.text = gameContext.UIText.GetText(inviteBox.gameObject, UITextData.LIST.MAINMENU, 409);
        } 
    }

    /// <summary>
    /// Rebuilds the rows only when the ranking count changes. With the same count it just sets
    /// `rankInit`, and `ResetBoard`'s `ShowRankings` refreshes the contents. The rows are spaced 24
    /// units down. For example, with three users and the template at y = Y, the rows sit at Y, Y-24
    /// and Y-48; the loop leaves Y-72, the +24 brings it to Y-48, so the end marker sits at the
    /// last row's position.
    /// </summary>
    private void MakeUserList()
    {
        GameContext gameContext = GameContext.GetInstance;
        
        HubUser[] rankedUsers = gameContext.totalRanking.GetTotalScoreLanking();
        if(users != null)
        {
            if( users.Length == (rankedUsers.Length) )
            {
                rankInit = true;
                return;
            }
            else
            {
                foreach(GameObject temp in users)
                {
                    Destroy(temp);
                }

                users = null;
            }
        }

        SaveDataManager saveDataManager = SaveDataManager.GetInstance;

        // The template is active while cloning so the clones start active. It is hidden again
        // after the loop, so only the clones show.
        userBase.SetActive( true );
        userBase.name = "User001";
        Vector3 userStartPosition = userBase.transform.position;

		int num = 1;
        users = new GameObject[rankedUsers.Length];

		foreach(HubUser temp in rankedUsers)
		{
            GameObject user = MonoBehaviour.Instantiate( userBase, userStartPosition, Quaternion.identity ) as GameObject;
            users[num - 1] = user;

			// `ToString("000")` pads to three digits, giving User001, User002 and so on.
			user.name = "User" + num.ToString( "000" );

			Transform userTransform = user.transform;			
            // Setting `Transform.parent` keeps the world position given to `Instantiate`.
            userTransform.parent = userBase.transform.parent;
			
			// Without a picture the row keeps the template's texture.
			if ( temp.Picture != null )
			{ 
			     userTransform.Find("UserPhoto").GetComponent< UITexture >().mainTexture = temp.Picture;
			}
			userTransform.Find( "UserDescription" ).GetComponent< UILabel >().text = temp.TotalScore.ToString();			
			string usernameTemp = temp.Nickname;		
            userTransform.Find( "UserName" ).GetComponent< SelectFont >().SetText(usernameTemp, 5.0f);
			// The rank is the row's 1-based position in the returned array.
			userTransform.Find( "UserRank" ).GetComponent< UILabel >().text = num.ToString();

			num++;
            userStartPosition.y -= 24;
		}

        userStartPosition.y += 24.0f;
        // Clones the previous end marker and moves the reference to the clone placed after the
        // last row.
        endUser = MonoBehaviour.Instantiate( endUser, userStartPosition, Quaternion.identity ) as GameObject;
        endUser.name = "EndUserPositon";
        endUser.transform.parent = userBase.transform.parent;

        userBase.SetActive( false );

        /*사용자 리스트 초기화 끝*/
        rankInit = true;

        SetInviteText();
        SetMyScore();
    }

	/// <summary>
	/// Fills the player's own row only for a named user whose `UserNumber` is not "-1". `int.Parse`
	/// throws if the number is not numeric.
	/// </summary>
	private void SetMyScore()
	{
        SaveDataManager sdm = SaveDataManager.GetInstance;		
        if( sdm.UserName.ToUpper() != "GUEST" )
        {
			if( sdm.UserNumber != "-1" )
			{
				GameContext gameContext = GameContext.GetInstance;
				
				HubUser myInfo = gameContext.totalRanking.GetHubFriend( int.Parse( sdm.UserNumber ) );
				if ( myInfo.Picture != null )
				{ 
					myRealPhoto.mainTexture = myInfo.Picture;
				}
				
				myNameLabel.GetComponent< SelectFont >().SetText(sdm.UserName, 5.0f);
				myRealRankLabel.text = gameContext.totalRanking.GetUserTotalScoreLanking().ToString();
            	myRealScoreLable.text = sdm.GetTotalScore().ToString();
			}
        }
	}  

    /*Make event for user list scroll*/
    private void ScrollList()
    {                  
        // `GetPoint(-10)` takes the point 10 units behind the ray origin as the pointer's world
        // position. The pointer counts as over the list when it lies right of `anchor_LU` and left
        // of `anchor_RD` in x, and below `anchor_LU` and above `anchor_RD` in y.
        Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);

        if(ray.GetPoint(-10).x > anchor_LU.position.x && ray.GetPoint(-10).x < anchor_RD.position.x)
        {
            if(ray.GetPoint(-10).y < anchor_LU.position.y && ray.GetPoint(-10).y > anchor_RD.position.y)
            {
                VerticalSwiping( ray.GetPoint(-10) );
                return;
            }
        }

        // While the pointer is outside the list area, the snap-back check runs every frame.
        ListPositionBack();              
    }

#region mobile
      
    /*if mouse swiping, users list is moving up or down*/
    private void VerticalSwiping( Vector3 pos )
    {
        Vector3 vt = Vector3.zero;
        if ( Input.touchCount == 1 )
        {
            vt = pos;
			switch(Input.GetTouch(0).phase)
			{
		        case TouchPhase.Began :                    
                    this.touchOldPosition = vt;
                    break;
		        case TouchPhase.Moved :
                    this.touchDeltaPosition = this.touchOldPosition - vt;
                    this.totalMoveDistance += touchDeltaPosition.y;
                    // The list moves only while the control panel is in the LEADERBOARD state.
                    if( Mathf.Abs( totalMoveDistance ) > 0.2f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.LEADERBOARD )
                    {
						this.enableSwipe = true;
						ani_Users.transform.Translate(0.0f, touchDeltaPosition.y * listMoveSpeed, 0.0f);	
						touchOldPosition = vt;
                        // This is captured the first time the end marker reaches 11 units above
                        // the lower anchor. The target is the first row's position raised 72
                        // units, with x set to 0.
                        if( endUser.transform.position.y >= ( anchor_RD.position.y + 11 ) && this.listLastPosition == Vector3.zero )
                        { 
                            listLastPosition = users[0].transform.position;
                            listLastPosition.y += 72;
                            listLastPosition.x = 0;
                        }
                    }
                    break;
		        case TouchPhase.Ended:
                    // A tap that never passed the dead zone leaves the list and the accumulated
                    // distance as they are.
                    if( this.enableSwipe )
                    {
                        totalMoveDistance = 0;
                        this.enableSwipe = false;
                        ListPositionBack();
                    }
                    break;
                default :                    
                    break;
			}           
        } 
    }
#endregion //  MobileSection

#region editor
       /*if mouse swiping, users list is moving up or down*/
    private void VerticalSwiping2( Vector3 pos )//not use
    {
        Vector3 vt = Vector3.zero;        

        vt = pos;
        if ( Input.GetMouseButtonDown(0) )
        {     
            this.touchOldPosition = vt;
        }
        else if( Input.GetMouseButton(0) )
        {
            this.touchDeltaPosition = this.touchOldPosition - vt;
            this.totalMoveDistance += touchDeltaPosition.y;
            if( Mathf.Abs( totalMoveDistance ) > 0.2f && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.LEADERBOARD )
            {
                this.enableSwipe = true;
			    ani_Users.transform.Translate(0.0f, touchDeltaPosition.y * listMoveSpeed, 0.0f);	
			    touchOldPosition = vt;
                if( endUser.transform.position.y >= ( anchor_RD.position.y + 11 ) && this.listLastPosition == Vector3.zero )
                { 
                    listLastPosition = users[0].transform.position;
                    listLastPosition.y += 72;
                    listLastPosition.x = 0;
                }
            }  
        }
		else if ( Input.GetMouseButtonUp(0) )
		{
            if( this.enableSwipe )
            {
                totalMoveDistance = 0;
                this.enableSwipe = false;
                ListPositionBack();
            }	
		}     
    }
#endregion //  EditorSection

    /*listsection back to original position*/
    private void ListPositionBack()
    {
        if( endUser.transform.position.y >= ( anchor_RD.position.y + 11 ) )
        {
            if( endUser.name.Length > 3 )
            {
                ani_Users.MoveUI( listLastPosition, 0.5f, iTween.EaseType.easeInOutExpo);
            }
            else
            {
                return;
            }
        }

        if( users[0].transform.position.y <= ( anchor_LU.position.y - 11 ) )
        {
            ani_Users.BackToOrinalPostion( 0.5f, iTween.EaseType.easeOutQuint );
        }
    }

    /*Recalcutate leaderboard*/
    private void ShowRankings(LankingStatus state)
    {
        if( SaveDataManager.GetInstance.UserName.ToUpper() != "GUEST" )
        {
            GameContext gameContext = GameContext.GetInstance;         
            SaveDataManager save = SaveDataManager.GetInstance;
            HubUser[] temp;

            int n = 0;

            myState = state;
            switch( state )
            {
            case LankingStatus.SCORE :
                temp = gameContext.totalRanking.GetTotalScoreLanking();
                foreach(HubUser user in temp)
                {
                    users[n].transform.Find("UserPhoto").GetComponent< UITexture >().mainTexture = user.Picture;
                    users[n].transform.Find("UserName").GetComponent< SelectFont >().SetText(user.Nickname, 0.0f);
                    users[n].transform.Find("UserDescription").GetComponent<UILabel>().text = user.TotalScore.ToString();
                    n++;
                }
                myRealScoreLable.text = save.GetTotalScore().ToString();
                myRealRankLabel.text = gameContext.totalRanking.GetUserTotalScoreLanking().ToString();
                break;
            case LankingStatus.PROGRESS :
                temp = gameContext.totalRanking.GetClearLanking();
                foreach(HubUser user in temp)
                {
                    users[n].transform.Find("UserPhoto").GetComponent< UITexture >().mainTexture = user.Picture;
                    users[n].transform.Find("UserName").GetComponent< SelectFont >().SetText(user.Nickname, 0.0f);
                    users[n].transform.Find("UserDescription").GetComponent<UILabel>().text = user.StageClearCount.ToString();
                    n++;
                }
                myRealScoreLable.text = save.GetTotalStageClearCount().ToString();
                myRealRankLabel.text = gameContext.totalRanking.GetUserClearCountLanking().ToString();
                break;
            }
        }

        ani_Users.BackToOrinalPostion( 0.5f, iTween.EaseType.easeOutQuint );
    }

    /*LeaderBoard button Click Event*/
    private void ClickLeaderBoard( GameObject btn )
    {
        // Each case swaps the tab positions and the selected sprites, then refreshes the text and
        // the rows. Both cases update the same state and differ only in call order.
        switch(btn.name)
        {
            case "ProgressTab":
                scoreTab.localPosition = backPosition;
                progressTab.localPosition = frontPosition;
                scoreSprite.spriteName = "leader_tap01";
                progressSprite.spriteName = "leader_tap02_touch";
                SetText( LankingStatus.PROGRESS );
                ShowRankings( LankingStatus.PROGRESS );
                break;
            case "ScoreTab":
                scoreTab.localPosition = frontPosition;
                progressTab.localPosition = backPosition;
                scoreSprite.spriteName = "leader_tap01_touch";
                progressSprite.spriteName = "leader_tap02";
                ShowRankings( LankingStatus.SCORE );
                SetText( LankingStatus.SCORE ); 
                break;
        }
    }

    private void ClickDratadexLogIn()
    {
        HubManager.Instance.HubJoin();
    }

    private void ClickInviteFriend()
    {
        // The invite panel opens only when the network is reachable. Otherwise the click does
        // nothing.
        if( GameContext.GetInstance.IsNetWorkReachable() ) OpenInviteFriend();
    }
} // LeaderBoard
