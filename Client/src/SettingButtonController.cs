/*
 * Shows or hides this object's Table/Return child in response to the enable and disable
 * return-button events. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class SettingButtonController : MonoBehaviour
{
	private Transform mCacheTransform;

	void Awake()
	{
		this.mCacheTransform = this.transform;
		NotificationCenter.Instance.AddEventHandler(EventEnums.EnableSettingReturnButton,ReceiveEnableReturnButton);
		NotificationCenter.Instance.AddEventHandler(EventEnums.DisableSettingReturnButton,ReceiveDisableReturnButton);
	}

	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.EnableSettingReturnButton,ReceiveEnableReturnButton);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.DisableSettingReturnButton,ReceiveDisableReturnButton);
	}

	void ReceiveDisableReturnButton (object obj, System.EventArgs args)
	{
		// Unity's overloaded == makes a destroyed component compare equal to null, so an event
		// that arrives late is ignored.
		if (null == this)
		{
			return;
		}
		KOFHelperFunction.SetVisible(this.mCacheTransform,"Table/Return",false);
	}

	void ReceiveEnableReturnButton (object obj, System.EventArgs args)
	{
		if (null == this)
		{
			return;
		}
		KOFHelperFunction.SetVisible(this.mCacheTransform,"Table/Return",true);
	}
}
