/*
 * Attaches event lists to the clips of a legacy Animation component. SetAnimtationEvent builds an
 * AniSoundEvent from the model, walks its per-animation entries, and passes each entry's event
 * array to AddAnimationEvent. AddAnimationEvent looks up the clip by state name and adds every
 * event to that clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AniTimeLineSound : MonoBehaviour {
    public static void SetAnimtationEvent(Animation ani, AniSoundEvent.AnimationModel aniModel)
    {
        AniSoundEvent aniSoundEvent = new AniSoundEvent(aniModel);

        List<AniSoundEvent.AniEventInfo> aniInfoData = aniSoundEvent.aniEventList;

        foreach (AniSoundEvent.AniEventInfo aniEventInfo in aniInfoData)
        {
            AddAnimationEvent(ani, aniEventInfo.aniName, aniEventInfo.GetAnimationEvent());
        }
    }

    static void AddAnimationEvent(Animation ani, string targetAni, AnimationEvent[] setEvents)
    {
        // The state name is used as given, so it must match a state in the Animation exactly.
        AnimationClip aniclip = ani[targetAni].clip;

        foreach (AnimationEvent evt in setEvents)
        {
            aniclip.AddEvent(evt);
        }
    }

    static void AddAnimationEvent(Animation ani, string targetAni, List<AnimationEvent> setEvents)
    {
        char[] trimS = { '\r', '\n' };
        // Trailing \r and \n characters are removed before the name is used as the state key.
        string fineTarget = targetAni.TrimEnd(trimS);

        AnimationClip aniclip = ani[fineTarget].clip;

        foreach (AnimationEvent evt in setEvents)
        {
            aniclip.AddEvent(evt);
        }
    }
}
