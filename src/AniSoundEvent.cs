using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 애니메이션 타임라인에 붙는 사운드 이벤트 목록
/// Per model, the clips that play sounds and when: each event calls AnimationFunction.PlaySound on
/// the animated object with the sound name (AniTimeLineSound.SetAnimtationEvent adds them).
/// </summary>
public class AniSoundEvent
{
    public enum AnimationModel
    {
        ANN,
        MARIONETTE,
    }

    public class AniEventInfo
    {
        public string aniName;

        // 이벤트 시간(초)과 사운드 이름
        private float[] times;
        private string[] sounds;

        public AniEventInfo(string aniName, float[] times, string[] sounds)
        {
            this.aniName = aniName;
            this.times = times;
            this.sounds = sounds;
        }

        public AnimationEvent[] GetAnimationEvent()
        {
            AnimationEvent[] events = new AnimationEvent[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                events[i] = new AnimationEvent();
                events[i].functionName = "PlaySound";
                events[i].time = times[i];
                events[i].stringParameter = sounds[i];
            }
            return events;
        }
    }

    public List<AniEventInfo> aniEventList = new List<AniEventInfo>();

    public AniSoundEvent(AnimationModel model)
    {
        switch (model)
        {
            case AnimationModel.ANN:
                // 걸음 소리는 한 걸음마다, 사다리는 한 칸마다
                aniEventList.Add(new AniEventInfo(Character.AniWalk, new float[] { 0.2f, 0.6f }, new string[] { "snd_Ann_step", "snd_Ann_step" }));
                aniEventList.Add(new AniEventInfo(Character.AniLadder, new float[] { 0.3f }, new string[] { "snd_Ann_ladder" }));
                aniEventList.Add(new AniEventInfo(Character.AniDie, new float[] { 0.1f }, new string[] { "snd_Ann_die" }));
                break;
            case AnimationModel.MARIONETTE:
                aniEventList.Add(new AniEventInfo("awake", new float[] { 0.1f }, new string[] { "snd_Marionette_awake" }));
                aniEventList.Add(new AniEventInfo("die", new float[] { 0.1f }, new string[] { "snd_Marionette_die" }));
                break;
        }
    }
}
