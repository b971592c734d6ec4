/*
 * Builds the version label once in Awake as the localized prefix, a space and
 * ComponentSwitch.Version, adding "_QA" when QA_Version is set.
 */
using UnityEngine;

public class VersionCheck : MonoBehaviour
{
    private UILabel label;

    void Awake()
    {
	GameContext context = GameContext.GetInstance;

	if ( label == null )       { label = GetComponent<UILabel>(); }
	string versionStr =  context.UIText.GetText(label.gameObject, UITextData.LIST.COMMON, 100 ) + " " + ComponentSwitch.Version;
	if ( ComponentSwitch.QA_Version == true ) {versionStr = versionStr + "_QA"; }
	label.text = versionStr;
    }
}
