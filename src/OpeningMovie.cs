/*
 * Opening movie that ends the same way on a button click or on its last frame. OpeningEnd clears
 * isPlay, destroys the movie and runs OnEndMovieEvent.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;
using System;

public class OpeningMovie : RoomsMovie
{
    public OpeningMovie(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
	{
        SetFocus(true);
    }
    
    public void OnButton1Clicked()
    {
        OpeningEnd();
    }
    
    public void EndFrame()
    {
        OpeningEnd();
    }
    
    public void OnRegisterLocalNameCallback (Value flashValue)
	{
		flashValue.SetMember("Lang", SetLanguage());
	}
	
	private void OpeningEnd()
	{
        isPlay = false;
        DestoryMovie();
        if(OnEndMovieEvent != null)
        {
            OnEndMovieEvent();
            // The handler is cleared after it runs, so a second end call does not run it again.
            OnEndMovieEvent = null;
        }
	}

    public System.Action OnEndMovieEvent;
}
