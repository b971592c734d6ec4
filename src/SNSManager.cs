/*
 * Builds and sends share posts for stage, theme and trophy clears to Facebook or Google+.
 * RequestSNS_AppSharing reads a title and description from the common UI text list, using the
 * message type's value as the text index. It fills placeholder tokens through
 * ApplyUserInfoToSNSStrings, picks an image and a link, and hands the result to the hub manager.
 * TrophyName must be set before a trophy share, because the trophy token is filled from that
 * static field.
 */
using System;
using System.Text;
using UnityEngine;
using C2SHub2Plugin;

public class SNSManager
{
    /// <summary>
    /// The values double as indices into the common text list: the type's own value gives the
    /// title, and the entries after it give descriptions.
    /// </summary>
    public enum SNS_MSG_TYPE
    {
        STAGE_CLEARD = 300,
        THEME_CLEARD = 302,
        TROPHY_CLEARD = 307,
    }

    public enum SocialServiceType
    {
        FACEBOOK  = 0,
        GOOGLE_PLUS = 1
    }

    // 사용할것인지 테스트 할건지
    public static bool facebook = true;
    /// <summary>
    /// Set through the TrophyName setter and put in place of the trophy token when a trophy share
    /// is built.
    /// </summary>
    private static string trophyName = string.Empty;
    private static TrophyPanel.TrophyState trophyState = TrophyPanel.TrophyState.NONE;

    // 치환할 토큰들
    private static readonly string TOKEN_USER = "(user)";
    private static readonly string TOKEN_STAGE = "X-X";
    private static readonly string TOKEN_SCORE = "Y";
    /// <summary>
    /// The theme and trophy tokens are the same text; each message type only replaces the token for
    /// its own case.
    /// </summary>
    private static readonly string TOKEN_THEME = "XX";
    private static readonly string TOKEN_TROPHY = "XX";
    private static readonly string linkURL_FacebookAppcenter = "https://www.facebook.com/appcenter/YOUR_FACEBOOK_APP_ID?preview=1&locale=en_US";
    private static readonly string linkURL_GalrarexAppcenter = "http://m.game-publisher.example";

    public static void RequestSNS_AppSharing(SocialServiceType service, SNS_MSG_TYPE type)
    {

        GameContext gameContext = GameContext.GetInstance;
        UITextData uiText = gameContext.UIText;

        string msgName = uiText.GetText(UITextData.LIST.COMMON, (int)type);
        string msgDesc = string.Empty;
        string msgUrl = null;
        switch (type)
        {
            case SNS_MSG_TYPE.THEME_CLEARD:
                // Theme descriptions are indexed by theme level; for example, ThemeLevel 2 reads
                // text 302 + 2 = 304.
                msgDesc = uiText.GetText(UITextData.LIST.COMMON, (int)type + gameContext.ThemeLevel);
                msgUrl = "http://cdn.game-publisher.example/images/rooms/theme.jpg";
                break;
            case SNS_MSG_TYPE.STAGE_CLEARD:
                msgDesc = uiText.GetText(UITextData.LIST.COMMON, (int)type + 1);
                msgUrl = "http://cdn.game-publisher.example/images/rooms/stage.jpg";
                break;
            case SNS_MSG_TYPE.TROPHY_CLEARD:
                msgDesc = uiText.GetText(UITextData.LIST.COMMON, (int)type + 1);
                msgUrl = "http://cdn.game-publisher.example/images/rooms/trophy.jpg";
                break;
        }


        //App로 이동하기 Parameter
        HubManager.SocialShareParam appShareSocial;
        // Both the title and the description go through token replacement with the same message
        // type, so the title can carry tokens too.
        appShareSocial.name = ApplyUserInfoToSNSStrings( msgName, type);
        appShareSocial.desc = ApplyUserInfoToSNSStrings( msgDesc, type);
        appShareSocial.link = linkURL_GalrarexAppcenter;
        appShareSocial.pictureURL = msgUrl;
        appShareSocial.text = string.Empty;

        // Facebook shares link to the app-center page, and other services keep the link set above.
        if (service == SocialServiceType.FACEBOOK)
        {
            appShareSocial.link = linkURL_FacebookAppcenter;
        }

        HubManager.Instance.RequestAppShare(GetSocialServiceName(service), appShareSocial);
    }

    private static string GetSocialServiceName(SocialServiceType type)
    {
        if (type == SocialServiceType.FACEBOOK)
            return SocialService.Facebook;

        return SocialService.GooglePlus;
    }

    /// <summary>
    /// Joins the theme and stage levels with a hyphen; for example, theme 3 and stage 12 give
    /// "3-12". With test set, the result is a fixed "1-2".
    /// </summary>
    private static string GetStageString(bool test = false)
    {
        StringBuilder sb = new StringBuilder();

        if (test)
        {
            return "1-2";
        }

        sb.Append(GameContext.GetInstance.ThemeLevel.ToString());
        sb.Append("-");
        sb.Append(GameContext.GetInstance.stageLevel.ToString());

        return sb.ToString();
    }

    private static string ApplyUserInfoToSNSStrings(string defaultText, SNS_MSG_TYPE messageType)
    {
        SaveDataManager sdm = SaveDataManager.GetInstance;

        // The user token is replaced first, for every type, by the saved name followed by a space.
        defaultText = defaultText.Replace(TOKEN_USER, sdm.UserName + " ");

        switch (messageType)
        {
            case SNS_MSG_TYPE.STAGE_CLEARD:
                defaultText = defaultText.Replace(TOKEN_STAGE, GetStageString(false));
                // The score token is filled with the saved score for the current theme and stage
                // levels.
                defaultText = defaultText.Replace(TOKEN_SCORE, sdm.GetStageScore(GameContext.GetInstance.ThemeLevel, GameContext.GetInstance.stageLevel).ToString());
                break;
            case SNS_MSG_TYPE.THEME_CLEARD:
                // The theme token becomes the theme's name, read from common text 308 plus the
                // theme level.
                defaultText = defaultText.Replace(TOKEN_THEME,
                                GameContext.GetInstance.UIText.GetText(UITextData.LIST.COMMON,
                                308 + GameContext.GetInstance.ThemeLevel));
                break;
            case SNS_MSG_TYPE.TROPHY_CLEARD:
                defaultText = defaultText.Replace(TOKEN_TROPHY, trophyName);
                break;
        }

        return defaultText;
    }

    // 입력한 메세지SNS SHARE
    public static void TestGUI()
    {
        // The buttons sit in the right tenth of the screen, stacked in 10% height steps. The first
        // button switches between FB and GP, and the others share to the selected service.
        if (UnityEngine.GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.1f, Screen.width * 0.1f, Screen.height * 0.1f), facebook ? "FB" : "GP"))
        {
            facebook = !facebook;
        }

        if (UnityEngine.GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.2f, Screen.width * 0.1f, Screen.height * 0.1f), "Stage"))
        {
            RequestSNS_AppSharing(facebook == true ? SocialServiceType.FACEBOOK : SocialServiceType.GOOGLE_PLUS, SNS_MSG_TYPE.STAGE_CLEARD);
        }

        if (UnityEngine.GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.3f, Screen.width * 0.1f, Screen.height * 0.1f), "Theme"))
        {
            RequestSNS_AppSharing(facebook == true ? SocialServiceType.FACEBOOK : SocialServiceType.GOOGLE_PLUS, SNS_MSG_TYPE.THEME_CLEARD);
        }

        if (UnityEngine.GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.4f, Screen.width * 0.1f, Screen.height * 0.1f), "Trophy"))
        {
            RequestSNS_AppSharing(facebook == true ? SocialServiceType.FACEBOOK : SocialServiceType.GOOGLE_PLUS, SNS_MSG_TYPE.TROPHY_CLEARD);
        }
    }

    /// <summary>
    /// Write-only setters that pass trophy details in before a share is requested.
    /// </summary>
    public static string TrophyName { set { trophyName = value; } }
    public static TrophyPanel.TrophyState TrophyState { set { trophyState = value; } }
}
