/*
 * Sends the unlock-rotation event whenever this object is enabled and the lock-rotation event
 * whenever it is disabled.
 */
using UnityEngine;

public class UILockSetting : MonoBehaviour
{

	void OnEnable()
	{
		NotificationCenter.Instance.NotifyEvent(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.UnLockSettingRotaion.ToString(), null, true);
	}

	void OnDisable()
	{
		NotificationCenter.Instance.NotifyEvent(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.LockSettingRotation.ToString(), null, true);
	}
}
