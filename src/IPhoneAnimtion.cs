/*
 * Implemented by objects that play the phone on and off animations.
 */
using UnityEngine;

public interface IPhoneAnimtion {

    void PlayAnimationPhoneOn();

    void PlayAnimationPhoneOff();
}
