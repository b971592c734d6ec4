/*
 * Fills the DialogBox label with a tip from GameContext's UI text when this object wakes.
 */
using UnityEngine;

public class Tips : MonoBehaviour
{
    private UILabel dialogBox;

	void Awake()
    {
        GameContext gc = GameContext.GetInstance;

        dialogBox = GameObject.Find("DialogBox").GetComponent<UILabel>();

        dialogBox.text = string.Empty;
        dialogBox.text = gc.UIText.GetTipText();
    }
}
