/*
 * doWindow broadcasts StopPlayVideo and teleport broadcasts PlayVideo through NotificationCenter,
 * both with no payload.
 */
using UnityEngine;

public class StopPlayVideo : MonoBehaviour
{
	public void doWindow()
	{
		NotificationCenter.Instance.NotifyEvent(global::EventEnums.StopPlayVideo, null, true);
	}
	public void teleport()
	{
		NotificationCenter.Instance.NotifyEvent(global::EventEnums.PlayVideo, null, true);
	}
}
