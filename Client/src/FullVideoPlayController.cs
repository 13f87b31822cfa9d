/*
 * Loads a local video into the sibling MediaPlayerCtrl when the player signals it is ready, and
 * unloads it on a stop event. The file comes from the current UIOpenTask task. When that task's ID
 * is not yet marked as read, the preference plugin records it.
 */
using UnityEngine;
public class FullVideoPlayController : MonoBehaviour {

    private MediaPlayerCtrl mMediaPlayerCtrl = null;

    void Awake() {
        mMediaPlayerCtrl = GetComponent<MediaPlayerCtrl>();
        NotificationCenter.Instance.AddEventHandler(EventEnums.MediaPlayerCtrlReady, ReceiveMediaPlayReady);
        NotificationCenter.Instance.AddEventHandler(EventEnums.StopPlayVideo, ReceiveMediaStop);
    }

    void OnDestroy() {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.MediaPlayerCtrlReady, ReceiveMediaPlayReady);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StopPlayVideo, ReceiveMediaStop);
    }

    void ReceiveMediaPlayReady(object obj, System.EventArgs args) {
        // Unity compares a destroyed component equal to null, so a notification that arrives after
        // destruction is ignored.
        if (this == null)
            return;
        UIOpenTask.UITask curTask = UIOpenTask.Instance.GetTask();
        if (curTask != null && mMediaPlayerCtrl != null && !string.IsNullOrEmpty(curTask.FilePath)) {
            mMediaPlayerCtrl.Load(string.Format("file://{0}", curTask.FilePath));
            // Only a task ID that the plugin does not yet report as read is saved again.
            if (!KOFMain.PreferencePlugin.Call<bool>("GetIsRead", new object[] { curTask.ID })) {
                KOFMain.PreferencePlugin.Call("SaveReadedName", new object[] { curTask.ID });
            }
        }
    }

    void ReceiveMediaStop(object obj, System.EventArgs args) {
        if (this == null)
            return;
        if (mMediaPlayerCtrl != null) {
            mMediaPlayerCtrl.UnLoad();
        }
    }
}
