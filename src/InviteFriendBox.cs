/*
 * A single row in a friend-invite list. SetInviteUi and SetFriend fill the row with the friend's
 * id, name and social type, and start loading the photo in the background. InviteFriend checks the
 * parent list's swipe state and enableInvite flag, disables the row's collider, then sends the
 * invite through HubManager for social type 0 or 1. SetInviteUi must be called before
 * InviteFriend, which reads inviteUi without a null check.
 */
using UnityEngine;
using System;
using System.Collections;
using C2SHub2Plugin;

public class InviteFriendBox : MonoBehaviour
{
    string uid;
    int socialType;

    ControlUIPanel _cuipanel;

    InviteFriend inviteUi;

    public void SetInviteUi(InviteFriend ui)
    {
        inviteUi = ui;
    }

    /// <summary>
    /// Only type 0 changes the SNS sprite; other types keep the prefab's sprite. StartCoroutine
    /// needs the GameObject to be active.
    /// </summary>
    public void SetFriend(int inviteType, string userId, string uerName, string picture)
    {
        socialType = inviteType;
        uid = userId;

        if (socialType == 0)
        {
            UISprite type = transform.Find("SNS/Sprite").GetComponent<UISprite>();
            type.spriteName = "galrarexHub_long";
        }

        UILabel name = transform.Find("Name/DialogBox").GetComponent<UILabel>();
        name.text = uerName;


        StartCoroutine(SetPicture(picture));
    }

    /// <summary>
    /// Waits for the download. On error the texture stays as it was; the WWW object is disposed in
    /// both cases.
    /// </summary>
    IEnumerator SetPicture(String url)
    {
        UITexture userPhoto = transform.Find("Picture/Texture").GetComponent<UITexture>();

        WWW www = new WWW(url);

        yield return www;

        if (www.error != null)
        {
            Debug.Log("No WWW Texture");
        }
        else
        {
            userPhoto.mainTexture = www.texture;
        }

        www.Dispose();
    }

    void InviteFriend()
    {
        if (inviteUi.IsSwiped())
            return;


        if (!inviteUi.enableInvite)
        {

            return;
        }

        HubManager hub = HubManager.Instance;

        // Disabling the collider stops repeated taps from sending the same invite again.
        GetComponentInChildren<BoxCollider>().enabled = false;   //버튼 중지

        UISprite type = transform.Find("SNS/Sprite").GetComponent<UISprite>();
        // Appends "_touch", so the atlas needs a sprite with that suffix for each base sprite
        // name.
        type.spriteName += "_touch";

        GameContext gameContext = GameContext.GetInstance;
        gameContext.Audio.PlaySound("snd_UI_TrophyGet");

        // A type 0 invite switches off invites for the whole list and hides its confirm button; a
        // type 1 invite leaves them on.
        if (socialType == 0)
        {
            hub.InviteGame(uid, null);
            inviteUi.enableInvite = false;
            inviteUi.ConfirmButton.SetActive(false);
            cUIPanel.PopInviteNotice(true);
        }
        else if (socialType == 1)
        {
            hub.InviteGame(uid, SocialService.Facebook);
        }

    }

    /// <summary>
    /// Finds ControlUIPanels by name on first use and caches it.
    /// </summary>
    ControlUIPanel cUIPanel
    {
        get
        {
            if (_cuipanel == null)
            {
                _cuipanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
            }
            return _cuipanel;
        }
    }
}
