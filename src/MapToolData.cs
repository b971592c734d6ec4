/*
 * Keeps the bubble test flag across scenes; on waking it initializes GameContext, persists itself
 * and loads MapTool.
 */
using UnityEngine;

public class MapToolData : MonoBehaviour
{
	public bool bubbleTest;

    void Awake()
    {
        GameContext gameContext = GameContext.GetInstance;
        gameContext.InitGameContext();
        DontDestroyOnLoad(this.gameObject);
        Application.LoadLevelAsync("MapTool");
    }
}
