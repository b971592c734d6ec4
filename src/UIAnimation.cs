/*
 * Animates a UI object's local position and the alpha of its first UISprite. MoveUI starts an
 * iTween move whose completion callback, ArriveAtDestination, clears the moving flag and turns the
 * collider back on; SetPostion instead jumps there at once by destroying running tweens. FadeUI
 * runs the FadeIn or FadeOut coroutine by name, and BounceUI starts a looping oscillation around
 * the last MoveUI target. Awake caches the transform, the collider and the starting local position
 * that BackToOrinalPostion and SetOrinalPostion return to.
 */
using UnityEngine;
using System.Collections;

/* UI를 움직일 수 있는 clss 입니다 
 * 
 * 사용 예제
 * 
 *  --  MoveUI(움직일 목표 position, 모션 시간, 모션 타입, 시작 남는 시간, 사운드)
 *  if(Input.GetKeyDown(KeyCode.Q))
 *   {
 *      MoveUI(new Vector3(0,0,0), 2f, iTween.EaseType.easeInOutExpo,0,"Ui_Click");
 *   }
 *   
 *   -- FadeUI(페이드타입(IN,OUT))
 *   if(Input.GetKeyDown(KeyCode.Z))
 *   {
 *      FadeUI(UIAnimation.Fade.OUT);
 *   }
 *   if(Input.GetKeyDown(KeyCode.C))
 *   {
 *      FadeUI(UIAnimation.Fade.IN);
 *   }
 *  
 *   -- BackToOrinalPostion() : 다시 원위치로 ~
 *   -- BounceUI(방향,움직일 거리, 속도) 
 *      . 속도 0.05f 이상을 권장 합니다.
 *   -- SetPostion : 강제로 Position 지정
 *   
 *   - 니즈에 맞게 수정해서 사용하시면 됩니다.
 */

public class UIAnimation : MonoBehaviour {
    public enum Direction { LEFT, RIGHT, DOWN, UP };
    public enum Fade { OUT, IN };

    /// <summary>
    /// Cached in Awake and null when the object has no collider; every use checks it before
    /// touching the collider.
    /// </summary>
    private Collider myCollider;
    private Transform myTrans;

    /// <summary>
    /// True from the start of MoveUI until ArriveAtDestination; SetPostion reads it to finish a
    /// move whose tween it has destroyed.
    /// </summary>
    private bool isMove = false;
    /// <summary>
    /// Set by Bounce when it starts; while it is true, BounceUI starts no second coroutine.
    /// </summary>
    private bool bounceEnable = false;

    /// <summary>
    /// Local position captured in Awake, the home position for BackToOrinalPostion and
    /// SetOrinalPostion.
    /// </summary>
    private Vector3 originalPos = Vector3.zero;

    /// <summary>
    /// Last destination passed to MoveUI, zero until then; Bounce oscillates relative to it rather
    /// than to the current position.
    /// </summary>
    private Vector3 targetPos = Vector3.zero;

    public bool IsMove {
        get { return isMove; }
    }

	public void MoveUI (Vector3 toPosition, float moveTime, 
                      iTween.EaseType easeType, float delayTime = 0, string clipName = "") {

        // myTrans stays null until Awake runs, which Unity delays while the object is inactive, so
        // it is fetched here.
        if (myTrans == null)
            myTrans = transform;

        // Already there: no tween starts, and isMove, the collider and the active state are left
        // unchanged.
        if (toPosition == myTrans.localPosition)
            return;

        // The object is activated so the tween can run, and the collider stays off until
        // ArriveAtDestination re-enables it.
        gameObject.SetActive(true);
        if(myCollider != null)
            myCollider.enabled = false;

        isMove = true;

        // A sound plays only when a clip name is given; the default empty string skips it.
        if (clipName != string.Empty) {
            GameContext context = GameContext.GetInstance;
            context.Audio.PlaySound(clipName);
        }

        targetPos = toPosition;

        // oncomplete names the method iTween calls on this object when the move ends, and islocal
        // makes the position a local position.
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", toPosition,
            "islocal", true,
            "time", moveTime,
            "easeType", easeType,
            "delay", delayTime,
            "oncomplete", "ArriveAtDestination"
        ));
    }

    /// <summary>
    /// Destroys the iTween components on this object, but not on its children, so a running move
    /// cannot overwrite the new position. A destroyed tween never reaches its oncomplete, so
    /// ArriveAtDestination is called here when a move was pending. Relies on myTrans, so Awake or
    /// MoveUI must have run first.
    /// </summary>
    public void SetPostion(Vector3 setPosition) {
        iTween[] coms = myTrans.GetComponents<iTween>();

        foreach (iTween com in coms) {
            Destroy(com);
        }
        
        myTrans.localPosition = setPosition;

        if (isMove)
            ArriveAtDestination();
    }

    #region UI Feature Methods

    /// <summary>
    /// Tweens back to the position recorded in Awake; like MoveUI, it does nothing if the object is
    /// already there.
    /// </summary>
    public void BackToOrinalPostion( float moveTime, iTween.EaseType easeType = iTween.EaseType.easeOutQuint) {
        MoveUI(originalPos, moveTime, easeType);
    }

    public void SetOrinalPostion() {
        SetPostion(originalPos);
    }

    public Vector3 GetOrigianlPosition() {
        return originalPos;
    }

    /// <summary>
    /// Reads the alpha of the first UISprite on this object or its children: OUT counts as finished
    /// at alpha 0 or below, and IN at 1 or above. Returns false while myTrans is unset.
    /// </summary>
    public bool IsFinishFade(Fade fadeType) {
        if (myTrans == null)
            return false;

        UISprite logoSprite = myTrans.GetComponentInChildren<UISprite>();
        if (fadeType == Fade.OUT) {
            if (logoSprite.color.a <= 0)
                return true;
        }
        else {
            if (logoSprite.color.a >= 1)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The string form of StartCoroutine lets StopCoroutine halt the opposite fade by name, so
    /// starting one fade cancels the other and the two never fight over alpha.
    /// </summary>
    public void FadeUI(Fade fadeType) {
        gameObject.SetActive(true);

        if (fadeType == Fade.OUT) {
            StopCoroutine("FadeIn");
            StartCoroutine("FadeOut");
        }
        else {
            StopCoroutine("FadeOut");
            StartCoroutine("FadeIn");
        }
    }

    /// <summary>
    /// speed is the distance moved in each 0.01-second step, so a larger value gives a faster
    /// bounce.
    /// </summary>
    public void BounceUI(Direction dir, float distance, float speed = 0.01f) {
        if (bounceEnable == false)
        {
            StartCoroutine(Bounce(dir, distance, speed));
        }
    }

    #endregion

    #region UI Corutines

    /// <summary>
    /// Steps by speed every 0.01 seconds away from targetPos until it passes targetPos plus or
    /// minus distance, snaps to that extreme, then steps back until it passes targetPos and snaps
    /// there, repeating while bounceEnable is true. LEFT and UP move toward +x and +y, while RIGHT
    /// and DOWN move toward -x and -y. The snaps also reset the other two axes to targetPos.
    /// Example: with LEFT, targetPos.x 0, distance 10 and speed 0.5, it takes 21 steps out to 10.5,
    /// snaps to 10, then 21 steps back to -0.5 and snaps to 0.
    /// </summary>
    IEnumerator Bounce(Direction dir, float distance, float speed) {
        
        // True while heading out to the extreme, false while heading back to targetPos.
        bool returnValue = true;
        bounceEnable = true;
        switch (dir) {
            case Direction.LEFT:
                while (bounceEnable) {
                    if (returnValue) {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x + speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.x > targetPos.x + distance) {
                            returnValue = false;
                            myTrans.localPosition = new Vector3(targetPos.x + distance, targetPos.y, targetPos.z);
                        }
                    }
                    else {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x - speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.x < targetPos.x) {
                            returnValue = true;
                            myTrans.localPosition = targetPos;
                        }
                    }
                }
                break;

            case Direction.DOWN:
                while (bounceEnable) {
                    if (returnValue) {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y - speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.y < targetPos.y - distance) {
                            returnValue = false;
                            myTrans.localPosition = new Vector3(targetPos.x, targetPos.y - distance, targetPos.z);
                        }
                    }
                    else {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y + speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.y > targetPos.y) {
                            returnValue = true;
                            myTrans.localPosition = targetPos;
                        }
                    }
                }
                break;

            case Direction.RIGHT:
                while (bounceEnable) {
                    if (returnValue) {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x - speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.x < targetPos.x - distance) {
                            returnValue = false;
                            myTrans.localPosition = new Vector3(targetPos.x - distance, targetPos.y, targetPos.z);
                        }
                    }
                    else {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x + speed, myTrans.localPosition.y, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.x > targetPos.x) {
                            returnValue = true;
                            myTrans.localPosition = targetPos;
                        }
                    }
                }
                break;

            case Direction.UP:
                while (bounceEnable) {
                    if (returnValue) {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y + speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.y > targetPos.y + distance) {
                            returnValue = false;
                            myTrans.localPosition = new Vector3(targetPos.x, targetPos.y + distance, targetPos.z);
                        }
                    }
                    else {
                        myTrans.localPosition = new Vector3(myTrans.localPosition.x, myTrans.localPosition.y - speed, myTrans.localPosition.z);
                        yield return new WaitForSeconds(0.01f);

                        if (myTrans.localPosition.y < targetPos.y) {
                            returnValue = true;
                            myTrans.localPosition = targetPos;
                        }
                    }
                }
                break;
        }
        yield return 0;
    }

    /// <summary>
    /// Turns the collider off first, then lowers alpha by 0.1 each frame until it reaches 0 or
    /// below, so a fully opaque sprite vanishes in about ten frames. The collider stays off; only
    /// FadeIn or ArriveAtDestination turns it back on.
    /// </summary>
    IEnumerator FadeOut() {
        if(myCollider != null)
            myCollider.enabled = false;

        UISprite logoSprite = myTrans.GetComponentInChildren<UISprite>();
        while (logoSprite.color.a > 0) {
            logoSprite.color = new Color(logoSprite.color.r, logoSprite.color.g, logoSprite.color.b, logoSprite.color.a - 0.1f);
            yield return 0;
        }

        yield return 0;
    }

    /// <summary>
    /// Raises alpha by 0.1 per frame until it reaches 1 or above, and only then re-enables the
    /// collider, so the collider returns only once the sprite is fully shown.
    /// </summary>
    IEnumerator FadeIn() {
        if (myTrans == null) {
            yield break;
        }
        UISprite logoSprite = myTrans.GetComponentInChildren<UISprite>();

        while (logoSprite.color.a < 1) {
            logoSprite.color = new Color(logoSprite.color.r, logoSprite.color.g, logoSprite.color.b, logoSprite.color.a + 0.1f);
            yield return 0;
        }

        if (myCollider != null)
            myCollider.enabled = true;

        yield return 0;
    }

    /// <summary>
    /// Completion callback named in MoveUI's oncomplete; SetPostion also calls it directly.
    /// </summary>
    void ArriveAtDestination() {
        if (myCollider != null)
            collider.enabled = true;

        isMove = false;
    }

    /// <summary>
    /// Unlike SetPostion, this also destroys iTween components on child objects.
    /// </summary>
    void RemoveItweenScript() {
        iTween[] coms = myTrans.GetComponentsInChildren<iTween>();

        foreach (iTween com in coms) {
            Destroy(com);
        }
    }

    #endregion

    /// <summary>
    /// originalPos is taken here, before any MoveUI, so it records the position the object had when
    /// it first woke.
    /// </summary>
    void Awake() {
        myCollider = collider;
        myTrans = transform;
        originalPos = myTrans.localPosition;
    }

}
