/*
 * Raises ShowVedioList and then StopPlayVideo, in that order, to every listener.
 */
using UnityEngine;

public class UIMenuBtnListener : MonoBehaviour {
    public void  doWindow()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.ShowVedioList, null);

        NotificationCenter.Instance.NotifyEvent(EventEnums.StopPlayVideo, null);
    }
}
