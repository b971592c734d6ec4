using UnityEngine;


public class TutorialMain : MonoBehaviour
{
   
    void Awake()
    {
        GameContext context = GameContext.GetInstance;
        // Creates the tutorial stage for the current level before any Start runs, since
        // TutorialItemUI and TutorialGearUI read context.stage.
        context.stage = new TutorailField(context.stageLevel);
        context.stage.SetGameData();
        context.Audio.PlayBGM("Rooms_Spring", true);
   }

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }

}
