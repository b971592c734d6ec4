/*
 * Scaleform logo movie that takes input focus when created; its end-frame callback sets
 * endGalrarexLogo and destroys the movie.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class GalrarexMovie : Movie 
{
    public bool endGalrarexLogo = false;

    public GalrarexMovie(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
	{
        SetFocus(true);
    }

    public void EndFrameLogoIntro()
    {
        endGalrarexLogo = true;
        sfMgr.DestroyMovie(this);
    }
}
