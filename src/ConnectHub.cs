/*
 * Joins the hub when the user is a guest, and otherwise shows the hub manager's dialog.
 */
using UnityEngine;

public class ConnectHub : MonoBehaviour
{
    private void Connect()
    {
        HubManager hubMgr = HubManager.Instance;
        if (hubMgr.IsGuest())
        {
            hubMgr.HubJoin();
        }
        else
        {
            hubMgr.ShowDialog();
        }
    }
}
