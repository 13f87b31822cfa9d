/*
 * Turns a page-dot press into a SwitchPage event. The event carries the number that
 * GetStringNumBySymble reads from this object's name with '_'. A negative result sends nothing.
 */
using UnityEngine;

public class UIPointBtnListener : MonoBehaviour {

	private Transform mCacheTransform;
	
	void Awake ()
	{
		mCacheTransform = transform;
	}
	
	public void DoAction()
	{
		if (mCacheTransform == null) {
			return;
		}
		int pageNums = KOFHelperFunction.GetStringNumBySymble (mCacheTransform.name, '_');
		if (pageNums >= 0) {
			NotificationCenter.Instance.NotifyEvent (EventEnums.SwitchPage, new SwitchPageArgs (pageNums));
		}
	}
}
