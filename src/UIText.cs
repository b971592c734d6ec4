/*
 * Each time the object is enabled, sets its UILabel's text from the UITextData entry chosen by
 * textType and textID.
 */
using UnityEngine;

public class UIText : MonoBehaviour {

    public UITextData.LIST textType;
    public int textID;

    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

	void OnEnable () {
        if (textID != 0)
        {
            label.text = GameContext.GetInstance.UIText.GetText(label.gameObject, textType, textID);
        }
	}
}
