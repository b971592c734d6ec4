/// <summary>
/// Declares two callbacks, each taking a push ID and a remaining-callback count.
/// </summary>
public interface DRATADEXPushCallback
{
    void onReceivedGCMPush(int pushID, int remainPushCallback);
    void onReceivedLocalPush(int pushID, int remainPushCallback);
}
