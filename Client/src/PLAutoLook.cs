/*
 * On start, sends a black-screen effect and a warning-timer-finished notification, then recenters
 * the Cardboard view if the SDK object exists.
 */
using KofEngine;
using UnityEngine;

public class PLAutoLook : MonoBehaviour 
{
	void Start () 
	{
        NotificationCenter.Instance.NotifyEvent(EventEnums.BlackScreenEffect, null, false);
        NotificationCenter.Instance.NotifyEvent(EventEnums.WarningTimerFinished, null, true);
        if (Cardboard.SDK != null)
        {
            Cardboard.SDK.Recenter();
        }
	}
}
