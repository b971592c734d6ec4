/*
 * Drives the stage-clear panel. When the object is enabled after a clear, it works out how many
 * golden puzzle pieces are new compared with the saved count. It then slides the lamp and gear
 * into view and spins the gear each frame, so that collected pieces fly one after another into the
 * puzzle slots with effects and sounds. Scores and the buttons appear after a fixed 3.5 second
 * delay. The flag onClearEvent ties it together: OnEnable starts a fresh clear when it is false
 * and only slides the panel back in when it is true, and Update spins the gear only while it is
 * set. Hiding goes through EventPanel(-1), which deactivates the object after the slide-out so
 * that OnDisable can reload the saved piece count for the next clear.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class GameClear : MonoBehaviour
{
    InGameUIPanelManager uiPM;

    FXFactory _fxFactory;
    /// <summary>
    /// Looked up by object name on first use and cached; while no object named "FXFactory" exists
    /// it returns null and searches again on the next access.
    /// </summary>
    FXFactory fxFactory
    {
        get
        {
            if( _fxFactory == null )
            {
                GameObject obj = GameObject.Find("FXFactory");
                if( obj != null )
                {
                    _fxFactory = obj.GetComponent<FXFactory>();
                }
            }

            return _fxFactory;
        }
    }

    UIAnimation gear_ui, lamp_ui;
    Transform
    getPuzzle_ui, nextLevel_ui, replayStage_ui, leveltSlect_ui,
    scoreBoard_ui, facebook_ui, google_ui;

    public GameObject backdrop;
    GameObject highScore;
    Collider highscoreColl;
    /// <summary>
    /// Degrees per second about the z axis; the value is negative, so the gear's z angle falls over
    /// time, which RotateGear's thresholds depend on.
    /// </summary>
    Vector3 rotateSpd = new Vector3(0, 0, -64);

    /// <summary>
    /// Pending piece releases for the gear, set by SetGearPuzzle from the collected count and
    /// cleared by RotateGear once each piece has launched.
    /// </summary>
    bool rotateGearPuzzleA, rotateGearPuzzleB, rotateGearPuzzleC;

    /// <summary>
    /// Raised together with the high-score login collider 3.5 seconds into a clear, and lowered
    /// again by ClearStage and DisablePanel.
    /// </summary>
    public bool enableButtons;
    bool onClearEvent;
    public GameObject puzzlePieceL, puzzlePieceC, puzzlePieceR;

    /// <summary>
    /// Golden pieces already saved for the current theme and stage, reloaded in OnDisable;
    /// ClearStage compares this with the pieces collected in this run.
    /// </summary>
    int gotaPpuzzle;
    UILabel
    article_Total, article_RoomMove, article_FootStep, article_ObjectUse,
    score_Total, score_RoomMove, score_FootStep, score_ObjectUse, replayBox, nextstageBox, levelSelctBox;

    /// <summary>
    /// Targets handed to UIAnimation.MoveUI when the panel slides in.
    /// </summary>
    Vector3 pos_lamp = new Vector3(9.04f, -31.23f, -19.67f),
    pos_gear = new Vector3(7f, -5.52f, 0.26f);

    /// <summary>
    /// incresePuzzleNum counts down as pieces land (see StepTotalGoldPuzzle); newPuzzleCount keeps
    /// the starting count of new pieces; savedGotaPuzzle keeps the saved count for FirstPlayed.
    /// </summary>
    int incresePuzzleNum = -1, newPuzzleCount, savedGotaPuzzle;
    /// <summary>
    /// Glow effects for slots R, C and L at indices 0, 1 and 2, destroyed by DisablePanel.
    /// </summary>
    GameObject[] puzzleFX = new GameObject[3];

    void Awake()
    {
        // In this scene the panel is switched off before any lookup, so none of the references
        // below are set there.
        if (Application.loadedLevelName.Equals("MapTest"))
        {
            gameObject.SetActive(false);
            return;
        }

        gear_ui = GameObject.Find("ScoreGear").GetComponent<UIAnimation>();
        lamp_ui = GameObject.Find("Clear_Lamp").GetComponent<UIAnimation>();

        Transform defautlTr = transform;

        getPuzzle_ui = defautlTr.Find("PuzzleAnchor/InterUI_Puzzle");
        nextLevel_ui = defautlTr.Find("ButtonAnchor/NextLevel_button");
        replayStage_ui = defautlTr.Find("ButtonAnchor/Replay_button");
        leveltSlect_ui = defautlTr.Find("ButtonAnchor/LevelSelect_button");
        scoreBoard_ui = defautlTr.Find("ScoreAnchor/ScorePanel");

        // The SNS buttons are looked up only for languages other than simplified Chinese;
        // EventPanel checks the same condition before touching them.
        if (GameContext.GetInstance.currentLanguage != LanguageState.Chinese_Sim)
        {
            facebook_ui = defautlTr.Find("SNSAnchor/Facebook_button");
            google_ui = defautlTr.Find("SNSAnchor/Google_button");
        }

        Transform scoreBox_ui = scoreBoard_ui.Find("ScoreBoxes");
        score_Total = scoreBox_ui.Find("TotalScore/Score_Total").GetComponent<UILabel>();
        score_RoomMove = scoreBox_ui.Find("TotalScore/Score_RoomMove").GetComponent<UILabel>();
        score_ObjectUse = scoreBox_ui.Find("TotalScore/Score_ObjectUse").GetComponent<UILabel>();
        score_FootStep = scoreBox_ui.Find("TotalScore/Score_FootStep").GetComponent<UILabel>();

        article_Total = scoreBox_ui.Find("TotalScore/Article_Total").GetComponent<UILabel>();
        article_RoomMove = scoreBox_ui.Find("TotalScore/Article_RoomMove").GetComponent<UILabel>();
        article_ObjectUse = scoreBox_ui.Find("TotalScore/Article_ObjectUse").GetComponent<UILabel>();
        article_FootStep = scoreBox_ui.Find("TotalScore/Article_FootStep").GetComponent<UILabel>();

        highScore = transform.Find("HighScoreAnchor/HighScore").gameObject;
        highscoreColl = highScore.transform.Find("LogOutMode/LogInButton").gameObject.collider;

        replayBox = replayStage_ui.GetComponentInChildren<UILabel>();
        nextstageBox = nextLevel_ui.GetComponentInChildren<UILabel>();
        levelSelctBox = leveltSlect_ui.GetComponentInChildren<UILabel>();

        GameContext GC = GameContext.GetInstance;

        // The panel manager on the parent hides its hide button in OnEnable and restores it in
        // OnDisable.
        uiPM = transform.parent.GetComponent<InGameUIPanelManager>();

        article_Total.text = GC.UIText.GetText(article_Total.gameObject, UITextData.LIST.INGAME, 5);
        article_FootStep.text = GC.UIText.GetText(article_FootStep.gameObject, UITextData.LIST.INGAME, 4);
        article_ObjectUse.text = GC.UIText.GetText(article_ObjectUse.gameObject, UITextData.LIST.INGAME, 3);
        article_RoomMove.text = GC.UIText.GetText(article_RoomMove.gameObject, UITextData.LIST.INGAME, 2);

        replayBox.text = GC.UIText.GetText(replayBox.gameObject, UITextData.LIST.INGAME, 11);
        nextstageBox.text = GC.UIText.GetText(nextstageBox.gameObject, UITextData.LIST.INGAME, 14);
        levelSelctBox.text = GC.UIText.GetText(nextstageBox.gameObject, UITextData.LIST.INGAME, 10);

        // The panel starts hidden; enabling it later runs OnEnable and so starts a clear.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (onClearEvent)
        {
            RotateGear();
        }
    }

    void OnEnable()
    {
        backdrop.SetActive(true);
        uiPM.MoveOutHideBtn();

        // A true flag means a clear is already running and the panel was hidden by MoveOutScreen,
        // so only the slide-in is replayed and pieces and scores are not recomputed.
        if (onClearEvent)
        {
            MoveInScreen();
        }
        else
        {
            ClearStage();
        }
    }

    void OnDisable()
    {
        backdrop.SetActive(false);
        SaveDataManager SaveDM = SaveDataManager.GetInstance;
        GameContext GC = GameContext.GetInstance;

        uiPM.MoveInHideBtn();

        // The saved count is reloaded here so the next ClearStage measures new pieces against
        // whatever was saved during this clear.
        gotaPpuzzle = SaveDM.GetGoldenPuzzle(GC.ThemeLevel, GC.stageLevel);
    }

    public void ClearStage()
    {
        GameContext GC = GameContext.GetInstance;

        GC.PlayedStageLevel = GC.stageLevel;
        GC.PlayedThemeLevel = GC.ThemeLevel;
			
        // For example, 1 piece saved before and 3 collected in this run gives 2 new pieces; 0
        // saved and 2 collected also gives 2.
        incresePuzzleNum = GC.PuzzleCount - gotaPpuzzle;
        savedGotaPuzzle = gotaPpuzzle;
        //NEW PUZZLE COUNT => 새로 먹은 퍼즐 갯수
        newPuzzleCount = incresePuzzleNum;

        InitAchievementPuzzle();

        // The gear angle set here is overwritten by EventPanel(1) below, which sets z to 80, so
        // the spin actually starts from 80 degrees.
        SetGearPuzzle();

        enableButtons = false;

        highscoreColl.enabled = false;

        // Buttons and the high-score collider stay off until this coroutine ends 3.5 seconds
        // later, the same delay used for showing scores.
        StartCoroutine(SetActiveButtons());

        GameObject talk_bubble = GameObject.Find("talk_bubble");
        // Detached and shrunk to a thousandth of its scale rather than deactivated, so it is out
        // of sight while the panel is shown.
        talk_bubble.transform.parent = null;
        talk_bubble.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        StartCoroutine(DelayedSetScore());

        EventPanel(1);

        // Set last; from here on Update spins the gear each frame.
        onClearEvent = true;
    }

    public void DisablePanel()
    {
        // EventPanel(-1) starts the slide-out and deactivates the object 1.51 seconds later, which
        // runs OnDisable.
        EventPanel(-1);
        onClearEvent = false;
        enableButtons = false;

        score_Total.text = string.Empty;
        score_RoomMove.text = string.Empty;
        score_ObjectUse.text = string.Empty;
        score_FootStep.text = string.Empty;

        // Indices 0 to 2 match puzzleFX's three slots; an entry is filled only for a slot that
        // received a glow.
        for( int i = 0; i <= 2; ++i )
        {
            DestroyImmediate(puzzleFX[i]);
        }
    }

    IEnumerator DelayedSetScore()
    {
        // Same 3.5 second delay as SetActiveButtons, so scores and buttons appear together.
        yield return new WaitForSeconds(3.5f);
        SetScore();
        yield return null;
    }

    void SetScore()
    {
        GameContext GC = GameContext.GetInstance;

        score_Total.text = GC.GameScore.StageScore.ToString();
        score_FootStep.text = GC.GameScore.HeroMoveScore.ToString();
        score_ObjectUse.text = GC.GameScore.ObjectScore.ToString();
        score_RoomMove.text = GC.GameScore.RoomMoveScore.ToString();

        Shader styleShader_Total = score_Total.material.shader;
        Shader styleShader_FootStep = score_FootStep.material.shader;
        Shader styleShader_ObjectUse = score_ObjectUse.material.shader;
        Shader styleShader_RoomMove = score_RoomMove.material.shader;

        Material m_score_Total = score_Total.material;
        Material m_score_FootStep = score_FootStep.material;
        Material m_score_ObjectUse = score_ObjectUse.material;
        Material m_score_L_RoomMove = score_RoomMove.material;

        // Each label material gets _Transparent set to two below its shader's render queue; a
        // queue of 3000, for example, gives 2998.
        m_score_Total.SetFloat("_Transparent", styleShader_Total.renderQueue - 2);
        m_score_FootStep.SetFloat("_Transparent", styleShader_FootStep.renderQueue - 2);
        m_score_ObjectUse.SetFloat("_Transparent", styleShader_ObjectUse.renderQueue - 2);
        m_score_L_RoomMove.SetFloat("_Transparent", styleShader_RoomMove.renderQueue - 2);
    }

    IEnumerator SetActiveButtons()
    {
        yield return new WaitForSeconds(3.5f);

        enableButtons = true;
        highscoreColl.enabled = true;
        yield return null;
    }

    void InitAchievementPuzzle()
    {
        // Every renderer under the puzzle slots is hidden except those whose names end in "off",
        // so only those stay visible until pieces land.
        Renderer[] rends = getPuzzle_ui.GetComponentsInChildren<Renderer>();

        foreach (Renderer ren in rends)
        {
            if (!ren.name.EndsWith("off"))
            {
                ren.enabled = false;
            }
        }
    }

    void SetGearPuzzle()
    {
        gear_ui.transform.localEulerAngles = new Vector3(gear_ui.transform.localEulerAngles.x, gear_ui.transform.localEulerAngles.y, 120);

        int gotPuzzle = GameContext.GetInstance.PuzzleCount;

        rotateGearPuzzleA = false;
        rotateGearPuzzleB = false;
        rotateGearPuzzleC = false;
        puzzlePieceR.renderer.enabled = false;
        puzzlePieceC.renderer.enabled = false;
        puzzlePieceL.renderer.enabled = false;

        // The collected count decides how many pieces are shown on the gear and queued for
        // release: 1 shows piece R, 2 shows R and C, 3 shows all three, and any other count,
        // including 0, shows none.
        switch (gotPuzzle)
        {
            case 1:
                rotateGearPuzzleA = true;
                rotateGearPuzzleB = false;
                rotateGearPuzzleC = false;
                puzzlePieceR.renderer.enabled = true;
                puzzlePieceC.renderer.enabled = false;
                puzzlePieceL.renderer.enabled = false;
                break;
            case 2:
                rotateGearPuzzleA = true;
                rotateGearPuzzleB = true;
                rotateGearPuzzleC = false;
                puzzlePieceR.renderer.enabled = true;
                puzzlePieceC.renderer.enabled = true;
                puzzlePieceL.renderer.enabled = false;
                break;
            case 3:
                rotateGearPuzzleA = true;
                rotateGearPuzzleB = true;
                rotateGearPuzzleC = true;
                puzzlePieceR.renderer.enabled = true;
                puzzlePieceC.renderer.enabled = true;
                puzzlePieceL.renderer.enabled = true;
                break;
            default:
                rotateGearPuzzleA = false;
                rotateGearPuzzleB = false;
                rotateGearPuzzleC = false;
                puzzlePieceR.renderer.enabled = false;
                puzzlePieceC.renderer.enabled = false;
                puzzlePieceL.renderer.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Called each frame from Update while a clear runs. Starting from z=80 and falling 64 degrees
    /// per second, piece R launches at z&lt;=50 after about 0.47 s and piece C at z&lt;=9 after
    /// about 1.1 s. Piece L launches once the angle wraps past 0 to 360 and falls into 300..325,
    /// about 1.8 s in. Each check waits for the earlier flags to clear, so the pieces always launch
    /// in that order.
    /// </summary>
    void RotateGear()
    {
        gear_ui.transform.localEulerAngles += rotateSpd * Time.deltaTime;

        if (rotateGearPuzzleA)
        {
            if (gear_ui.transform.localEulerAngles.z <= 50)
            {
                StartCoroutine(PuzzleMove(puzzlePieceR, "snd_UI_Puzzle_fit1"));
                rotateGearPuzzleA = false;
            }
        }

        if (!rotateGearPuzzleA && rotateGearPuzzleB)
        {
            if (gear_ui.transform.localEulerAngles.z <= 9)
            {
                StartCoroutine(PuzzleMove(puzzlePieceC, "snd_UI_Puzzle_fit2"));
                rotateGearPuzzleB = false;
            }
        }

        if (!rotateGearPuzzleA && !rotateGearPuzzleB && rotateGearPuzzleC)
        {
            if (gear_ui.transform.localEulerAngles.z <= 325)
            {
                // Unity reports the angle in 0..360, so just after piece C the angle is still
                // small, and this lower bound stops piece L from firing before the wrap.
                if (gear_ui.transform.localEulerAngles.z > 300)
                {
                    StartCoroutine(PuzzleMove(puzzlePieceL, "snd_UI_Puzzle_fit3"));
                    rotateGearPuzzleC = false;
                }
            }
        }
    }

    /// <summary>
    /// Hides the gear piece under a disappear effect and sends a second effect toward its slot;
    /// after 0.3 seconds it fills the slot and plays clipName.
    /// </summary>
    IEnumerator PuzzleMove(GameObject puzzle, string clipName)
    {

        GameObject disappearPuzzle_fx = Instantiate(fxFactory.InGameUIEffects[3], Vector3.zero, Quaternion.identity) as GameObject;
        disappearPuzzle_fx.transform.parent = puzzle.transform;
        disappearPuzzle_fx.transform.localPosition = Vector3.zero;

        puzzle.renderer.enabled = false;

        StepMoveFX(puzzle);

        yield return new WaitForSeconds(0.3f);

        StepGoldPuzzle(puzzle);

        GameContext gc = GameContext.GetInstance;
        gc.Audio.PlaySound(clipName);
    }

    void EventPanel(int way)
    {
        switch (way)
        {
            case 1:
                replayStage_ui.gameObject.SetActive(true);
                nextLevel_ui.gameObject.SetActive(true);
                leveltSlect_ui.gameObject.SetActive(true);
                scoreBoard_ui.gameObject.SetActive(true);
                getPuzzle_ui.gameObject.SetActive(true);

                if (GameContext.GetInstance.currentLanguage != LanguageState.Chinese_Sim)
                {
                    facebook_ui.gameObject.SetActive(true);
                    google_ui.gameObject.SetActive(true);
                }

                // The lamp takes 2 s and the gear 1.5 s to slide in.
                lamp_ui.MoveUI(pos_lamp, 2f, iTween.EaseType.easeOutExpo);
                gear_ui.MoveUI(pos_gear, 1.5f, iTween.EaseType.easeOutExpo);

                // Sets the starting gear angle that RotateGear's thresholds are measured from.
                gear_ui.transform.localEulerAngles = new Vector3(0.0001f, 0.0001f, 80);

                backdrop.SetActive(true);
                highScore.SetActive(true);

                break;
            case -1:
                lamp_ui.BackToOrinalPostion(1f, iTween.EaseType.easeOutExpo);
                gear_ui.BackToOrinalPostion(1.5f, iTween.EaseType.easeOutExpo);

                scoreBoard_ui.gameObject.SetActive(false);
                replayStage_ui.gameObject.SetActive(false);
                nextLevel_ui.gameObject.SetActive(false);
                leveltSlect_ui.gameObject.SetActive(false);
                getPuzzle_ui.gameObject.SetActive(false);

                if (GameContext.GetInstance.currentLanguage != LanguageState.Chinese_Sim)
                {
                    facebook_ui.gameObject.SetActive(false);
                    google_ui.gameObject.SetActive(false);
                }

                backdrop.SetActive(false);
                highScore.SetActive(false);


                // 1.51 s outlasts the 1.5 s gear slide-out, the longer of the two returns, so the
                // object deactivates only after both tweens finish.
                StartCoroutine(DeactivatePanel(1.51f));
                break;
        }
    }

    IEnumerator DeactivatePanel(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gameObject.SetActive(false);
    }

    void StepMoveFX(GameObject puzzle)
    {
        GameObject moveFX = Instantiate(fxFactory.InGameUIEffects[4], Vector3.zero, Quaternion.identity) as GameObject;
        moveFX.transform.parent = puzzle.transform;
        moveFX.transform.localPosition = Vector3.zero;

        // Slot transforms are searched among all of this panel's children; if a name occurs more
        // than once, the last one found wins.
        Transform[] trans = gameObject.GetComponentsInChildren<Transform>();

        Transform Puzzle_L = null,
        Puzzle_C = null,
        Puzzle_R = null;


        foreach (Transform tran in trans)
        {
            switch (tran.name)
            {
                case "Puzzle_C":
                    Puzzle_C = tran;
                    break;
                case "Puzzle_L":
                    Puzzle_L = tran;
                    break;
                case "Puzzle_R":
                    Puzzle_R = tran;
                    break;
            }
        }

        // Piece names ending in a, b and c map to slots L, C and R, the same mapping
        // StepGoldPuzzle uses.
        if (puzzle.name.EndsWith("a"))
        {
            if (moveFX != null && Puzzle_L != null)
            {
                iTween.MoveTo(moveFX, Puzzle_L.position, 0.2f);
            }
        }
        else if (puzzle.name.EndsWith("b"))
        {
            if (moveFX != null && Puzzle_C != null)
            {
                iTween.MoveTo(moveFX, Puzzle_C.position, 0.2f);
            }
        }
        else if (puzzle.name.EndsWith("c"))
        {
            if (moveFX != null && Puzzle_R != null)
            {
                iTween.MoveTo(moveFX, Puzzle_R.position, 0.2f);
            }
        }

        // Unparented after the tween starts, so the effect keeps its world position instead of
        // following the hidden piece.
        moveFX.transform.parent = null;
    }

    void StepGoldPuzzle(GameObject puzzle)
    {
        Transform[] trans = getPuzzle_ui.GetComponentsInChildren<Transform>();

        Transform Puzzle_L = null,
        Puzzle_C = null,
        Puzzle_R = null;

        foreach (Transform tran in trans)
        {
            switch (tran.name)
            {
                case "Puzzle_C":
                case "Puzzle_L":
                case "Puzzle_R":
                    // Every slot's _Blend is reset to 0, not only the slot being filled.
                    Material material = tran.renderer.material;
                    material.SetFloat("_Blend", 0f);

                    if (tran.name.EndsWith("C"))
                    {
                        Puzzle_C = tran;
                    }
                    else if (tran.name.EndsWith("L"))
                    {
                        Puzzle_L = tran;
                    }
                    else if (tran.name.EndsWith("R"))
                    {
                        Puzzle_R = tran;
                    }
                    break;
            }
        }

        Transform puzzle_ui_Move = null;
        int meshIndex = 0;

        // meshIndex picks the glow effect from InGameUIEffects (12, 11 and 10 for L, C and R) and,
        // minus 10, its puzzleFX slot; piece b, for example, gives effect 11 stored at
        // puzzleFX[1].
        switch (puzzle.name)
        {
            case "gear01_puzzle_a":
                puzzle_ui_Move = Puzzle_L;
                StepTotalGoldPuzzle(3);
                meshIndex = 12;
                break;
            case "gear01_puzzle_b":
                puzzle_ui_Move = Puzzle_C;
                StepTotalGoldPuzzle(2);
                meshIndex = 11;
                break;
            case "gear01_puzzle_c":
                puzzle_ui_Move = Puzzle_R;
                StepTotalGoldPuzzle(1);
                meshIndex = 10;
                break;
        }

        puzzle_ui_Move.renderer.enabled = true;
        // Set to 300 and then scaled down to 256 over 0.5 s, giving a pop as the piece lands.
        puzzle_ui_Move.transform.localScale = new Vector3(300, 300, 300);
        iTween.ScaleTo(puzzle_ui_Move.gameObject, iTween.Hash("scale", new Vector3(256f, 256f, 256f), "time", 0.5f, "easeType", iTween.EaseType.easeInQuart));

        // Only new pieces glow. With none saved before, every landing piece glows; with 2 new
        // pieces, slots C and L glow; with 1 new piece, only L glows.
        if (gotaPpuzzle == 0)
        {
            puzzleFX[meshIndex - 10] = Instantiate(fxFactory.InGameUIEffects[meshIndex], new Vector3(puzzle_ui_Move.transform.position.x, puzzle_ui_Move.transform.position.y, puzzle_ui_Move.transform.position.z - 1), Quaternion.identity) as GameObject;
            StartCoroutine(LightupNewPuzzle(puzzle_ui_Move));
        }
        else
        {
            if (newPuzzleCount == 2)
            {
                if (!puzzle_ui_Move.name.EndsWith("R"))
                {
                    puzzleFX[meshIndex - 10] = Instantiate(fxFactory.InGameUIEffects[meshIndex], new Vector3(puzzle_ui_Move.transform.position.x, puzzle_ui_Move.transform.position.y, puzzle_ui_Move.transform.position.z - 1), Quaternion.identity) as GameObject;
                    StartCoroutine(LightupNewPuzzle(puzzle_ui_Move));
                }
            }
            else if (newPuzzleCount == 1)
            {
                if (puzzle_ui_Move.name.EndsWith("L"))
                {
                    puzzleFX[meshIndex - 10] = Instantiate(fxFactory.InGameUIEffects[meshIndex], new Vector3(puzzle_ui_Move.transform.position.x, puzzle_ui_Move.transform.position.y, puzzle_ui_Move.transform.position.z - 1), Quaternion.identity) as GameObject;
                    StartCoroutine(LightupNewPuzzle(puzzle_ui_Move));
                }
            }
        }
    }

    /// <summary>
    /// Pulses _Blend between 0 and 1 in steps of 0.01 per frame, so each ramp takes about 100
    /// frames. This continues until 5 seconds of frame time have passed, then _Blend is left fully
    /// on at 1.
    /// </summary>
    IEnumerator LightupNewPuzzle(Transform puz)
    {
        Renderer rend = puz.GetComponent<Renderer>();
        Material mat = rend.material;

        float alpha = mat.GetFloat("_Blend");
        bool chk = true;

        float time = 5f;

        while (time >= 0)
        {
            yield return 0;
            if (chk)
            {
                if (alpha >= 1f)
                {
                    chk = false;
                    alpha = 1f;
                    mat.SetFloat("_Blend", alpha);
                    // Frames where the direction flips skip the time decrement, so the loop runs
                    // slightly longer than 5 seconds.
                    continue;
                }
                else
                {
                    alpha += 0.01f;
                    mat.SetFloat("_Blend", alpha);
                }
            }
            else
            {
                if (alpha <= 0f)
                {
                    chk = true;
                    alpha = 0f;
                    mat.SetFloat("_Blend", alpha);
                    continue;
                }
                else
                {
                    alpha -= 0.01f;
                    mat.SetFloat("_Blend", alpha);
                }
            }

            time -= Time.deltaTime;
        }

        mat.SetFloat("_Blend", 1f);
    }

    /// <summary>
    /// Counts incresePuzzleNum down only in slot order R, C, L: index 1 when it is 3, index 2 when
    /// it is 2 and index 3 when it is 1. With 2 new pieces, for example, a landing on slot R
    /// changes nothing, then C makes it 1 and L makes it 0.
    /// </summary>
    void StepTotalGoldPuzzle(int setPuzzleIndex)
    {
        if (incresePuzzleNum <= 0)
        {
            return;
        }
        else
        {
            if (setPuzzleIndex == 1)
            {
                if (incresePuzzleNum == 3)
                {
                    incresePuzzleNum--;
                }
            }
            else if (setPuzzleIndex == 2)
            {
                if (incresePuzzleNum == 2)
                {
                    incresePuzzleNum--;
                }
            }
            else if (setPuzzleIndex == 3)
            {
                if (incresePuzzleNum == 1)
                {
                    incresePuzzleNum--;
                }
            }
        }
    }

    public void MoveInScreen()
    {
        // Stops pending coroutines on this component, including a DeactivatePanel left from a
        // slide-out, before sliding the panel back in.
        StopAllCoroutines();
        EventPanel(1);
    }

    public void MoveOutScreen()
    {
        EventPanel(-1);
    }

    /// <summary>
    /// True when no golden piece was saved for this stage at the moment the current clear began.
    /// </summary>
    public bool FirstPlayed()
    {
		if (savedGotaPuzzle == 0)
		{
			return true;
		}
		else
		{
			return false;
		}
    }
}
