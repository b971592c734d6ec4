using UnityEngine;
using System.Collections.Generic;
using C2SHub2Plugin;

/// <summary>
/// The leaderboard's invite page: one InviteFriendBox per friend who can still be invited, the hub friends who
/// do not play yet first, then the Facebook friends, cloned from the template row "FriendList/Friends/Friend"
/// 24 apart. Dragging the list scrolls it, and a drag is not taken as a tap on a friend (IsSwiped). A hub
/// invitation turns enableInvite off and hides ConfirmButton until the page is opened again.
/// </summary>
public class InviteFriend : MonoBehaviour
{
    public GameObject ConfirmButton;
    public bool enableInvite = true;

    private GameObject friendBase;
    private List<GameObject> friends = new List<GameObject>();

    private Vector3 touchOldPosition = Vector3.zero;
    private float totalMoveDistance;
    private bool swiped;
    /// <summary>
    /// A drag shorter than this (in pixels) is still a tap.
    /// </summary>
    private float swipeDistance = 10.0f;

    void Awake()
    {
        friendBase = transform.Find("FriendList/Friends/Friend").gameObject;
        friendBase.SetActive(false);
    }

    void OnEnable()
    {
        enableInvite = true;
        ConfirmButton.SetActive(true);
        swiped = false;
        MakeFriendList();
    }

    void Update()
    {
        Vector3 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            // A new touch starts as a tap; it becomes a swipe once it has moved far enough.
            swiped = false;
            totalMoveDistance = 0;
            touchOldPosition = pos;
        }
        else if (Input.GetMouseButton(0))
        {
            float delta = pos.y - touchOldPosition.y;
            totalMoveDistance += delta;
            touchOldPosition = pos;
            if (Mathf.Abs(totalMoveDistance) > swipeDistance)
            {
                swiped = true;
                friendBase.transform.parent.Translate(0.0f, delta, 0.0f);
            }
        }
    }

    public bool IsSwiped()
    {
        return swiped;
    }

    /// <summary>
    /// Closes the page and the invite notice; back to the stage picker when the page was opened from there,
    /// otherwise back to the leaderboard.
    /// </summary>
    public void Confirm()
    {
        ControlUIPanel cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
        cUIPanel.PopInviteNotice(false);
        gameObject.SetActive(false);

        LeaderBoard board = cUIPanel.leaderBoard;
        if (board.GetFrom())
        {
            board.OpenFromStages(false);
            GameContext gc = GameContext.GetInstance;
            cUIPanel.SetSceneState(ControlUIPanel.SceneState.STAGES, true);
            GameObject.Find("Stages").GetComponent<StageSelectNew>().PopuiSelectStage(gc.ThemeLevel, gc.LayerLevel);
        }
        else
        {
            board.ActiveLeaderBoard();
        }
    }

    private void MakeFriendList()
    {
        foreach (GameObject friend in friends)
        {
            Destroy(friend);
        }
        friends.Clear();
        friendBase.transform.parent.localPosition = Vector3.zero;

        HubManager hub = HubManager.Instance;
        AddFriends(0, hub.GetHubFriendListNotGame());
        AddFriends(1, hub.GetFriendDatList(SocialService.Facebook));
    }

    private void AddFriends(int inviteType, HubManager.FriendData[] list)
    {
        if (list == null)
        {
            return;
        }

        foreach (HubManager.FriendData data in list)
        {
            // The template is shown just long enough to be cloned, so each row starts active.
            friendBase.SetActive(true);
            GameObject row = Instantiate(friendBase) as GameObject;
            friendBase.SetActive(false);

            row.name = "Friend" + (friends.Count + 1).ToString("000");
            row.transform.parent = friendBase.transform.parent;
            row.transform.localPosition = friendBase.transform.localPosition + new Vector3(0.0f, -24.0f * friends.Count, 0.0f);

            InviteFriendBox box = row.GetComponent<InviteFriendBox>();
            box.SetInviteUi(this);
            box.SetFriend(inviteType, data.uid, data.name, data.pictureURL);
            friends.Add(row);
        }
    }
}
