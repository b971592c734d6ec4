using UnityEngine;

public class InGameUI_Lamp : MonoBehaviour {

    private Animation myAnimation;

	// Use this for initialization
	void Start () {
        myAnimation = animation;
	}
	
	// Update is called once per frame
	void Update () {
        PlayAnimation();
	}

    void PlayAnimation()
    {
        // Fades back to "idle" when no clip is playing, so any other clip runs once and then
        // returns.
        if(myAnimation.isPlaying == false)
        {
            myAnimation.CrossFade("idle");
        }
    }
}
