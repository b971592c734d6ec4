/*
 * Story movie that ends through RoomsMovie.EndMovie, sends its language and starting page to the
 * Flash side, and turns horizontal swipes into page turns on the Flash object it receives at
 * registration.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class StoryMovie : RoomsMovie
{
    private const float limitDelta = 10f;
    private float startX;

    // 드레그 받았을 때 호출 하는 대상
    private Scaleform.GFx.Value root;

    public StoryMovie(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
	{
        SetFocus(true);
    }

    public void OnButton1Clicked()
    {
        EndMovie();
    }
    
    public void EndFrame()
    {
        EndMovie();
    }
    
    public void OnRegisterLocalNameCallback(Scaleform.GFx.Value flashValue, Scaleform.GFx.Value flashValue2)
    {
        flashValue.SetMember("Lang", SetLanguage());
        GameContext gameContext = GameContext.GetInstance;
        // From stage 20 on, the page is the stage minus 20, so stage 23 opens page 3; below stage
        // 20, no page is set.
        if(gameContext.stageLevel >= 20)
        {
            flashValue.SetMember("page", gameContext.stageLevel - 20);
        }

        root = flashValue2;
    }

    public override void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                startX = Input.touches[0].position.x;
            }
            else if(Input.touches[0].phase == TouchPhase.Ended )
            {
                float moveV = Input.touches[0].position.x - startX;
                // A swipe counts only when the first touch moves more than 10 units horizontally
                // between its start and end. A rightward swipe goes to the previous page and a
                // leftward swipe to the next page.
                if (moveV > limitDelta)
                {
                    DragEvent(true);
                }
                else if (moveV < -limitDelta)
                {
                    DragEvent(false);
                }
            }
        }
    }

    void DragEvent(bool rightDrag)
    {
        string sfFunctionName = rightDrag ? "onEventPrev" : "onEventNext";
        Value returnInfo = new Value();
        Value[] parms = new Value[0];
        // Swipes that happen before registration supplies the Flash object are ignored.
        if (root != null)
        {
            root.Invoke(sfFunctionName, parms, ref returnInfo);
        }
    }
}
