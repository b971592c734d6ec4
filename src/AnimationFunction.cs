/*
 * Animation-event receiver that plays the sound named in the event's string parameter.
 */
using UnityEngine;

public class AnimationFunction : MonoBehaviour {

    public void PlaySound(AnimationEvent e)
    {
        GameContext gameContext = GameContext.GetInstance;
        gameContext.Audio.PlaySound(e.stringParameter);
    }

}
