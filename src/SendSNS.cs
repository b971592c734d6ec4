/*
 * Sets up Facebook and Google share buttons, labels both from the common UI text list, and hides
 * the whole panel when sharing is unavailable. The button callbacks map the clicked button's name
 * to a social service and request an app-sharing post for a stage clear or a trophy.
 */
using UnityEngine;

public class SendSNS : MonoBehaviour
{

    UILabel facebookBox;
    UILabel googleBox;

    void Awake()
    {
        facebookBox = transform.Find("Facebook_button").GetComponentInChildren<UILabel>();
        googleBox = transform.Find("Google_button").GetComponentInChildren<UILabel>();

        GameContext gContext = GameContext.GetInstance;
        // Both labels ask for entry 20 of the COMMON list, passing their own object.
        facebookBox.text = gContext.UIText.GetText(facebookBox.gameObject, UITextData.LIST.COMMON, 20);
        googleBox.text = gContext.UIText.GetText(googleBox.gameObject, UITextData.LIST.COMMON, 20);
    }
    void Start()
    {
        // Three checks each hide the panel and return early: no network, a guest account, or
        // Simplified Chinese as the language.
        if(!GameContext.GetInstance.IsNetWorkReachable())
        {
            gameObject.SetActive(false);
            return;
        }

        if (HubManager.Instance.IsGuest())
        {
            gameObject.SetActive(false);
            return;
        }

        if(GameContext.GetInstance.currentLanguage == LanguageState.Chinese_Sim)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    void MentionToSNS_StageClear(GameObject btn)

    {
        SNSManager.SocialServiceType serviceType = SNSManager.SocialServiceType.FACEBOOK;

        // An unrecognised button name keeps the Facebook default.
        switch (btn.name)
        {
            case "Facebook_button":
                serviceType = SNSManager.SocialServiceType.FACEBOOK;
		        break;
            case "Google_button":
                serviceType = SNSManager.SocialServiceType.GOOGLE_PLUS;
                break;
			default:
                break;
        }
		SNSManager.RequestSNS_AppSharing(serviceType, SNSManager.SNS_MSG_TYPE.STAGE_CLEARD);
		
		// At stage level 24, a theme-clear request follows the stage-clear one, so two posts are
		// requested.
		if(GameContext.GetInstance.stageLevel == 24){
			SNSManager.RequestSNS_AppSharing(serviceType, SNSManager.SNS_MSG_TYPE.THEME_CLEARD);
		}


    }



    void MentionToSNS_Trophy(GameObject btn)
    {
        SNSManager.SocialServiceType serviceType = SNSManager.SocialServiceType.FACEBOOK;

        // There is no default case here, so any other name falls back to Facebook.
        switch (btn.name)
        {
            case "Facebook_button":
                serviceType = SNSManager.SocialServiceType.FACEBOOK;
                break;
            case "Google_button":
                serviceType = SNSManager.SocialServiceType.GOOGLE_PLUS;
                break;
        }

        SNSManager.RequestSNS_AppSharing(serviceType, SNSManager.SNS_MSG_TYPE.TROPHY_CLEARD);
    }
}
