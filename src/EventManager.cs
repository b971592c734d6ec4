/*
 * Loads the scripted event sequence for the current level from text data when the object wakes,
 * then each frame walks that sequence and fires the handler of each event whose turn has come.
 * SetEvent parses the event table for the map's sub type into levelEvent, an ordered list of
 * RoomsEvent entries that each hold a list of Room2Action entries. CreatEvent, driven by Update,
 * gathers game, room, character and input state and passes it to those handlers. ResetEvent clears
 * the per-run flags so the same parsed sequence can play again. Levels are matched by theme times
 * one hundred plus stage, so theme 2 stage 5 is 205. Awake parses before any Update runs, and
 * Start finds the talk bubble before the first dialog check.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Parsed event sequence for the current level; stays null when no block in the data matches,
    /// and then ResetEvent and CreatEvent do nothing.
    /// </summary>
    public Room2LevelEvent levelEvent;
    /// <summary>
    /// Replaced in Start by the component found on the talk_bubble object; CreatEvent reads it to
    /// tell when a dialog has ended.
    /// </summary>
    public Talk_Bubble talkBubbleScript;
    /// <summary>
    /// When found and reporting its hide state as true, CreatEvent skips the frame, so events do
    /// not advance while the UI is hidden.
    /// </summary>
    InGameUIControl uiControl;
    /// <summary>
    /// Raw event table text and dialog script text, kept from the last SetEvent call.
    /// </summary>
    string contents;
    string scripts;
    /// <summary>
    /// Chooses which event table to parse: the stage's map sub type when the current stage is a
    /// GameField, otherwise sub type 1. A null stage also gets sub type 1, because the as cast then
    /// yields null.
    /// </summary>
    public void SetEventData()
    {
        GameField field = GameContext.GetInstance.stage as GameField;
        if (field != null)
        {
            SetEvent(field.mapSubType);
        }
        else
        {
            SetEvent(1);
        }
    }
    // Use this for initialization
    void Awake()
    {
        // Parsing here, before any Start or Update, means levelEvent is built before CreatEvent
        // first runs.
        SetEventData();
    }
    void Start()
    {
        // Looked up by name, so the scene needs objects named talk_bubble and UI; if either object
        // is missing, Find returns null and this line throws.
        talkBubbleScript = GameObject.Find("talk_bubble").GetComponent<Talk_Bubble>();
        uiControl = GameObject.Find("UI").GetComponentInChildren<InGameUIControl>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs the event check every frame; all gating happens inside CreatEvent.
        CreatEvent();

    }
    /// <summary>
    /// Rearms the parsed events so the same level can replay without reparsing. Every event loses
    /// its started, active and cleared flags, and every action loses its progress counters.
    /// Dialog-finished events get isAfterDialog back so they can fire again.
    /// </summary>
    public void ResetEvent()
    {
        if (levelEvent == null)
        {
            return;
        }
        GameContext context = GameContext.GetInstance;
        int themaLevel = context.ThemeLevel;
        int stageLevel = context.stageLevel;

        // Builds the same combined index as SetEvent for themes 1 to 4, e.g. theme 3 stage 7
        // becomes 307. Any other theme, including 99, leaves stageLevel as it is, so levelIndex is
        // then compared to the bare stage number.
        switch (themaLevel)
        {
            case 1:
                stageLevel += 100;
                break;
            case 2:
                stageLevel += 200;
                break;
            case 3:
                stageLevel += 300;
                break;
            case 4:
                stageLevel += 400;
                break;
        }
        // Nothing is reset when the parsed block belongs to another level.
        if (levelEvent.levelIndex == stageLevel)
        {
            // Stops before the last slot, because each EventEnd grows the array to step + 1 and
            // leaves a spare slot past the final parsed event.
            for (int i = 0; i < levelEvent.events.Length - 1; i++)
            {
                // Uses an exact match here, while SetEvent sets the same flag for any name
                // starting with onDialogFinished.
                if (levelEvent.events[i].eventName.Equals("onDialogFinished"))
                {
                    levelEvent.events[i].isAfterDialog = true;
                }
                else
                {
                    levelEvent.events[i].isAfterDialog = false;
                }
                levelEvent.events[i].isEventClear = false;
                levelEvent.events[i].eventStart = false;
                levelEvent.events[i].isEvent = false;
                // Skips the last action slot for the same reason: ActionEnd grows the actions
                // array to actionCount + 1.
                for (int j = 0; j < levelEvent.events[i].actions.Length - 1; j++)
                {
                    levelEvent.events[i].actions[j].isAction = false;
                    levelEvent.events[i].actions[j].loopCount = 0;
                    levelEvent.events[i].actions[j].isTargetSelected = false;
                }
            }
        }

    }
    /// <summary>
    /// Advances the event sequence by one frame. Events are visited in array order and cleared ones
    /// are skipped. The first uncleared event whose prerequisite is not yet cleared ends the walk,
    /// so later events wait. Every other uncleared event is dispatched on its eventName to the
    /// matching RoomsEvent handler, along with trigger data taken from the character state, the
    /// focused room, mouse input or the context.
    /// </summary>
    void CreatEvent()
    {
        GameContext context = GameContext.GetInstance;
        if (context.isGameStart == false)
        {
            return;
        }

        // These are read before the UI and levelEvent checks, so once the game has started, the
        // stage and its main character are read even on frames that do nothing else.
        RoomManager roomManager = RoomManager.GetInstance;
        Character character = context.stage.mainCharacter;
        // A null focus room blocks most handlers below; onDollDead and onRoomMoveSelf fire without
        // one.
        Room room = roomManager.GetFocusRoom();
        int stageLevel = context.stageLevel;

        if (uiControl != null && uiControl.GetHideState() == true)
        {
            return;
        }
        int themaLevel = context.ThemeLevel;
        // Same combined index as SetEvent, with theme 99 mapping to 9900, e.g. theme 99 stage 2
        // gives 9902. Themes not listed leave the stage number unchanged.
        switch (themaLevel)
        {
            case 1:
                stageLevel += 100;
                break;
            case 2:
                stageLevel += 200;
                break;
            case 3:
                stageLevel += 300;
                break;
            case 4:
                stageLevel += 400;
                break;
            case 99:
                stageLevel += 9900;
                break;
        }
        if (levelEvent == null)
        {
            return;
        }
        // Events only run when the parsed block matches the level being played.
        if (stageLevel == levelEvent.levelIndex)
        {
            // Visits every slot but the last, which is the spare slot EventEnd leaves at the end
            // of the array.
            for (int i = 0; i < levelEvent.events.Length - 1; i++)
            {
                if (levelEvent.events[i].isEventClear == false)
                {
                    // If the next event has already cleared or started, this one is marked cleared
                    // and the rest of this frame is skipped. An event that a later one has moved
                    // past therefore never fires afterwards.
                    if (i + 1 < levelEvent.events.Length - 1)
                    {
                        if (levelEvent.events[i + 1].isEventClear == true || levelEvent.events[i + 1].eventStart == true)
                        {
                            levelEvent.events[i].isEventClear = true;

                            return;
                        }
                    }
                    // A prevEventNum of -1 means no prerequisite. Any other value indexes events,
                    // and while that event is not cleared the walk stops here, so this event and
                    // all later ones wait.
                    if (levelEvent.events[i].prevEventNum != -1)
                    {
                        if (levelEvent.events[levelEvent.events[i].prevEventNum].isEventClear != true)
                        {
                            break;
                        }
                    }


                    // Names not listed here are never dispatched, though they still count in the
                    // clear and prerequisite checks above.
                    switch (levelEvent.events[i].eventName)
                    {
                        case "onAnneMoved":
                            // The handler is polled every frame while isEvent stays false and a
                            // focus room exists.
                            if (levelEvent.events[i].isEvent == false && room != null)
                            {
                                levelEvent.events[i].onAnneMoved();
                            }
                            break;

                        case "onObjectUse":
                            string objType = null;

                            // Maps the character's current state to the object name the event
                            // compares against; states not listed leave it null.
                            switch (character.State)
                            {
                                case CharacterState.ClosetLeave:
                                    objType = "Closet";
                                    break;
                                case CharacterState.CallPutDown:
                                    objType = "Phone";
                                    break;
                                case CharacterState.Ladder:
                                    objType = "Ladder";
                                    break;
                                case CharacterState.Magnetic:
                                    objType = "Magnetic";
                                    break;
                                case CharacterState.Ventilation:
                                    objType = "Ventilator_Switch";
                                    break;
                                case CharacterState.CompassJump:
                                    objType = "Compass";
                                    break;
                                default:
                                    break;
                            }
                            // Later assignments win: holding any key overrides the bomb flag, and
                            // the bomb flag overrides the character state. For example, a
                            // character on a ladder who holds key 1 reports Key.
                            if (context.AnnBombUse == true)
                            {
                                objType = "Bomb";
                            }
                            if (character.IsGetKey(0) || character.IsGetKey(1) || character.IsGetKey(2))
                            {
                                objType = "Key";
                            }

                            if (levelEvent.events[i].isEvent == false && room != null)
                            {
                                // Called every frame while the event is inactive; objType is null
                                // when no listed state, bomb or key applies.
                                levelEvent.events[i].OnObjectUse(objType);
                                objType = null;
                            }

                            break;

                        case "onRoomMoved":
                            if (levelEvent.events[i].isEvent == false && room != null)
                            {
                                if (levelEvent.events[i].prevEventNum >= 0)
                                {
                                    if (levelEvent.events[levelEvent.events[i].prevEventNum].isEventClear == true)
                                    {
                                        levelEvent.events[i].OnRoomMoved();
                                    }
                                }
                                else
                                {
                                    levelEvent.events[i].OnRoomMoved();
                                }
                            }
                            break;

                        case "onLampUse":
                            // The lamp event is armed when mouse button 0 is released and the UI
                            // camera's ray, limited to the UI layer, hits a collider tagged
                            // UI_Lamp. The ray is as long as the camera's far plane distance minus
                            // its near plane distance.
                            if (Input.GetMouseButtonUp(0) == true)
                            {
                                Camera UICamera = GameObject.Find("UI").GetComponentInChildren<Camera>();
                                Ray ray = UICamera.ScreenPointToRay(Input.mousePosition);
                                RaycastHit hit;
                                if (Physics.Raycast(ray, out hit, UICamera.far - UICamera.near, 1 << LayerMask.NameToLayer("UI")) == true)
                                {
                                    if (hit.transform.gameObject != null && hit.collider.tag == "UI_Lamp")
                                    {
                                        if (levelEvent.events[i].isEvent == false)
                                        {
                                            levelEvent.events[i].isEvent = true;
                                        }
                                    }
                                }
                            }
                            // Once armed, OnLampUse runs on every frame that has a focus room;
                            // isEvent is not cleared here.
                            if (levelEvent.events[i].isEvent == true && room != null)
                            {
                                levelEvent.events[i].OnLampUse();
                            }
                            break;

                        case "onDollCombine":
                            if (levelEvent.events[i].isEvent == false)
                            {
                                WodenDollBody dollBody = null;
                                int partsCount = 0;
                                // With a doll body on stage, the part count comes from the spawned
                                // clone found by name; without one, the count is 6.
                                if (context.stage.dollBody != null)
                                {
                                    dollBody = GameObject.Find("wodenDollBody(Clone)").GetComponentInChildren<WodenDollBody>();
                                    partsCount = dollBody.GetPartCount();
                                }
                                else
                                {
                                    partsCount = 6;
                                }
                                if (room != null)
                                {
                                    // The two checks are independent: the marionette path waits
                                    // until its initial animation flag is false, while a doll body
                                    // starts the handler coroutine directly.
                                    if (context.stage.marionette != null)
                                    {
                                        WodenDoll wd = context.stage.marionette.GetComponent<WodenDoll>();
                                        if (wd != null)
                                        {
                                            if ( wd.DollInitialAnimation == false )
                                                StartCoroutine(levelEvent.events[i].OnDollCombine(partsCount));
                                        }
                                    }
                                    if (context.stage.dollBody != null)
                                    {
                                        StartCoroutine(levelEvent.events[i].OnDollCombine(partsCount));
                                    }
                                }
                            }
                            break;

                        case "onDollDead":
                            // Needs only a marionette on stage, not a focus room.
                            if (levelEvent.events[i].isEvent == false)
                            {

                                if (context.stage.marionette != null)
                                {
                                    levelEvent.events[i].OnDollDead();
                                }
                            }
                            break;

                        case "onDialogFinished":
                            // isAfterDialog is set at parse time and by ResetEvent; the event
                            // fires only once the talk bubble also reports its dialog finished.
                            if (levelEvent.events[i].isAfterDialog == true && talkBubbleScript.GetDialogFinished() == true)
                            {
                                // For this event, prevEventNum and prevActionNum are passed on as
                                // the event step and the script index, and OnDialogFinished also
                                // gets the whole levelEvent.
                                int step = levelEvent.events[i].prevEventNum;
                                int scriptIndex = levelEvent.events[i].prevActionNum;
                                if (room != null)
                                {
                                    levelEvent.events[i].OnDialogFinished(levelEvent, step, scriptIndex);
                                }
                            }
                            break;
                        case "onRoomMoveSelf":
                            // Unlike the room events, this one does not need a focus room.
                            if (levelEvent.events[i].isEvent == false)
                            {
                                levelEvent.events[i].OnRoomMoveSelf();
                            }
                            break;
                        case "onItemUse":
                            // IAP Item Event
                            if (room != null && context.iapEventStart == true)
                            {
                                levelEvent.events[i].onItemUse(context.usedIapItem, 1);
                            }

                            break;

                    }

                }
                else
                {
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Parses the event table for one map sub type into a fresh levelEvent. The table is read line
    /// by line, and each line is split on commas into key=value tokens. Lines are ignored until a
    /// LevelIndex line whose value equals theme times one hundred plus stage, e.g. 205 for theme 2
    /// stage 5. Parsing then continues until the next LevelEnd token. If no block matches,
    /// levelEvent stays null.
    /// </summary>
    void SetEvent(int subMap)
    {
        GameContext context = GameContext.GetInstance;
        // subMap is 1-based, so sub type 3 reads table entry 2.
        contents = context.eventData.GetEventData(subMap - 1);
        scripts = context.eventData.GetsSripts();
        // Dialog scripts are separated by '*', and a ScriptIndex value selects one piece; e.g.
        // ScriptIndex=2 takes the text between the second and third '*'.
        string[] word = scripts.Split('*');
        bool read = false;
        int step = 0;
        int actionCount = 0;
        // Cleared so that a call finding no matching block leaves nothing from an earlier parse.
        levelEvent = null;
        string[] styleWord = contents.Split('\n');
        foreach (string textLine in styleWord)
        {
            if (textLine.StartsWith("LevelIndex") == true)
            {
                string[] Idx = textLine.Split('=');
                // The text between the first and second '=' must parse as an integer, or int.Parse
                // throws.
                if (context.ThemeLevel * 100 + context.stageLevel == int.Parse(Idx[1]))
                {
                    read = true;
                }
            }
            // Once a match sets read, the same line is also tokenized, so its LevelIndex token
            // creates levelEvent before any event key needs it.
            if (read == true)
            {
                string[] styleContents = textLine.Split(',');
                // Keys are tested by prefix in this order, so a key must be tested before any
                // shorter key it starts with, as TargetRoom is tested before Target.
                foreach (string textContent in styleContents)
                {
                    if (textContent.StartsWith("LevelIndex"))
                    {
                        if (levelEvent == null)
                        {
                            levelEvent = new Room2LevelEvent();
                        }
                        string[] tempText = textContent.Split('=');
                        levelEvent.levelIndex = int.Parse(tempText[1]);
                    }
                    else if (textContent.StartsWith("*EventIndex"))
                    {
                        // Each event block must open with *EventIndex, because the other event
                        // keys assume events[step] already exists.
                        if (levelEvent.events[step] == null)
                        {
                            levelEvent.events[step] = new RoomsEvent();
                        }
                        string[] tempText = textContent.Split('=');
                        levelEvent.events[step].eventIndex = int.Parse(tempText[1]);
                    }
                    else if (textContent.StartsWith("EventName"))
                    {
                        string[] tempText = textContent.Split('=');
                        // A value of the literal text null leaves the field untouched, here and
                        // for the keys below.
                        if (tempText[1] != "null")
                        {
                            levelEvent.events[step].eventName = tempText[1];
                            // Dialog-finished events start armed, so CreatEvent can fire them as
                            // soon as the dialog ends.
                            if (tempText[1].StartsWith("onDialogFinished"))
                            {
                                levelEvent.events[step].isAfterDialog = true;
                            }
                            else
                            {
                                levelEvent.events[step].isAfterDialog = false;
                            }

                        }

                    }
                    else if (textContent.StartsWith("PrevEventNum"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            levelEvent.events[step].prevEventNum = int.Parse(tempText[1]);

                        }

                    }
                    else if (textContent.StartsWith("PrevActionNum"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            levelEvent.events[step].prevActionNum = int.Parse(tempText[1]);

                        }

                    }
                    else if (textContent.StartsWith("TargetRoom"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            levelEvent.events[step].targetRoomID = int.Parse(tempText[1]);
                        }
                    }
                    else if (textContent.StartsWith("EventPos"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            // The value holds two space-separated integers, e.g. "3 4" sets
                            // goalPos to (3, 4).
                            string[] temp = tempText[1].Split(' ');
                            levelEvent.events[step].goalPos.x = int.Parse(temp[0]);
                            levelEvent.events[step].goalPos.y = int.Parse(temp[1]);
                        }
                    }
                    else if (textContent.StartsWith("ObjectType"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            levelEvent.events[step].objType = tempText[1];
                        }
                    }
                    else if (textContent.StartsWith("IAPItem"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            // Unrecognised names set NoItem. The ActionIAPItem mapping below
                            // instead leaves the value unchanged for unknown names and spells the
                            // master key as Key rather than MasterKey.
                            switch (tempText[1])
                            {
                                case "RemoteGear":
                                    levelEvent.events[step].iapItemType = IAPItem.RemoteGear;
                                    break;
                                case "Phone":
                                    levelEvent.events[step].iapItemType = IAPItem.Phone;
                                    break;
                                case "MasterKey":
                                    levelEvent.events[step].iapItemType = IAPItem.Masterkey;
                                    break;
                                case "Bomb":
                                    levelEvent.events[step].iapItemType = IAPItem.Bomb;
                                    break;
                                case "Bless":
                                    levelEvent.events[step].iapItemType = IAPItem.Bless;
                                    break;
                                case "Magnet":
                                    levelEvent.events[step].iapItemType = IAPItem.Magnetic;
                                    break;
                                case "Compass":
                                    levelEvent.events[step].iapItemType = IAPItem.Compass;
                                    break;
                                default:
                                    levelEvent.events[step].iapItemType = IAPItem.NoItem;
                                    break;
                            }
                        }
                    }
                    else if (textContent.StartsWith("PhoneOrder"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            levelEvent.events[step].iapItemUseOrder = int.Parse(tempText[1]);
                        }
                    }
                    else if (textContent.StartsWith("Actions"))
                    {
                        if (levelEvent != null && levelEvent.events[step] != null)
                        {
                            // Actions opens an action block at the current actionCount; Target,
                            // GuideType and the other action keys write into that slot and so must
                            // follow it.
                            if (levelEvent.events[step].actions[actionCount] == null)
                            {
                                levelEvent.events[step].actions[actionCount] = new Room2Action();
                            }
                            string[] tempText = textContent.Split('=');
                            if (tempText[1] != "null")
                            {
                                levelEvent.events[step].actions[actionCount].name = tempText[1];
                            }
                        }
                    }
                    else if (textContent.StartsWith("Target"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].actor = tempText[1];
                        }
                    }
                    else if (textContent.StartsWith("GuideType"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].guideType = tempText[1];
                        }
                    }
                    else if (textContent.StartsWith("GuidePos"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null")
                        {
                            string[] temp = tempText[1].Split(' ');
                            // InvariantCulture makes the period the decimal separator whatever the
                            // device locale, so 1.5 parses the same everywhere.
                            levelEvent.events[step].actions[actionCount].guideTarget.x = float.Parse(temp[0], CultureInfo.InvariantCulture);
                            levelEvent.events[step].actions[actionCount].guideTarget.y = float.Parse(temp[1], CultureInfo.InvariantCulture);
                        }
                    }
                    else if (textContent.StartsWith("ActionObjectType"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].objType = tempText[1];
                        }
                    }
                    else if (textContent.StartsWith("ActionIAPItem"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            switch (tempText[1])
                            {
                                case "RemoteGear":
                                    levelEvent.events[step].actions[actionCount].iapItem = IAPItem.RemoteGear;
                                    break;
                                case "Phone":
                                    levelEvent.events[step].actions[actionCount].iapItem = IAPItem.Phone;
                                    break;
                                case "Bomb":
                                    levelEvent.events[step].actions[actionCount].iapItem = IAPItem.Bomb;
                                    break;
                                case "Bless":
                                    levelEvent.events[step].actions[actionCount].iapItem = IAPItem.Bless;
                                    break;
                                case "Magnet":
                                    levelEvent.events[step].actions[actionCount].iapItem = IAPItem.Magnetic;
                                    break;
                                case "Key":
                                    levelEvent.events[step].actions[actionCount].iapItem = IAPItem.Masterkey;
                                    break;
                                case "Compass":
                                    levelEvent.events[step].actions[actionCount].iapItem = IAPItem.Compass;
                                    break;
                            }
                        }
                    }
                    else if (textContent.StartsWith("ActionRoom"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].targetRoomID = int.Parse(tempText[1]);
                        }
                    }
                    else if (textContent.StartsWith("ScriptIndex"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].scriptIndex = int.Parse(tempText[1]);
                            // The script text is copied in at parse time, so the index must be
                            // below the number of '*'-separated pieces or the lookup throws.
                            levelEvent.events[step].actions[actionCount].scriptContent = word[levelEvent.events[step].actions[actionCount].scriptIndex];
                        }
                    }
                    else if (textContent.StartsWith("Loop"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].loopState = int.Parse(tempText[1]);
                        }
                    }
                    else if (textContent.StartsWith("Time"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].time = float.Parse(tempText[1], CultureInfo.InvariantCulture);
                        }

                    }
                    else if (textContent.StartsWith("AniType"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            levelEvent.events[step].actions[actionCount].aniType = tempText[1];
                        }

                    }
                    else if (textContent.StartsWith("WodenDollPart"))
                    {
                        string[] tempText = textContent.Split('=');
                        if (tempText[1] != "null" && levelEvent != null && levelEvent.events[step] != null)
                        {
                            // Stored on the event, not on the current action.
                            levelEvent.events[step].eventPartsNum = int.Parse(tempText[1]);
                        }

                    }
                    else if (textContent.StartsWith("ActionEnd"))
                    {
                        // Closing an action moves to the next slot and grows the array to
                        // actionCount + 1 when needed, which leaves one spare slot after the last
                        // action.
                        actionCount++;
                        if (levelEvent != null && levelEvent.events[step] != null && actionCount >= levelEvent.events[step].actions.Length)
                        {
                            Array.Resize(ref levelEvent.events[step].actions, actionCount + 1);
                        }
                    }
                    else if (textContent.StartsWith("EventEnd"))
                    {
                        // Closing an event moves to the next slot, restarts action numbering and
                        // grows the events array to step + 1 when needed.
                        step++;
                        actionCount = 0;

                        if (levelEvent != null && step >= levelEvent.events.Length)
                        {
                            Array.Resize(ref levelEvent.events, step + 1);
                        }

                    }
                    else if (textContent.StartsWith("LevelEnd"))
                    {
                        // The first LevelEnd after a match ends the parse, so later blocks with
                        // the same index are never read.
                        step = 0;
                        actionCount = 0;
                        read = false;
                        return;
                    }
                }
            }

        }
        return;
    }

    /// <summary>
    /// Coroutine for StartCoroutine: shows fx's renderer, waits five seconds of scaled game time,
    /// then hides it again.
    /// </summary>
    IEnumerator ShowTutorialFX(GameObject fx)
    {
        fx.renderer.enabled = true;
        yield return new WaitForSeconds(5f);
        fx.renderer.enabled = false;
    }
}
