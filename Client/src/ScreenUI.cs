/*
 * Shows a countdown for ResetPoseTime seconds, then blacks out the screen, recenters the Cardboard
 * view, closes the screen window, announces WarningTimerFinished and hides itself. Start schedules
 * RestView once, and OnDestroy drops that call if it is still pending.
 */
using UnityEngine;

public class ScreenUI : MonoBehaviour
{
	private Transform mCacheTransform;
	private float mCurrentTime;
	public float ResetPoseTime = 2.0f;

	void Awake()
	{
		this.mCacheTransform = this.transform;
	}

	// Use this for initialization
	void Start()
	{
		Invoke("RestView", ResetPoseTime);
	}

	void OnDestroy()
	{
		if (this.IsInvoking("RestView"))
		{
			this.CancelInvoke("RestView");
		}
	}

	// Update is called once per frame
	void Update()
	{
		this.mCurrentTime += Time.deltaTime;
		// The cast truncates toward zero. With the default 2.0, 0.4 s elapsed shows 1 and 1.2 s
		// elapsed shows 0.
		int time = (int)(ResetPoseTime - this.mCurrentTime);
		KOFHelperFunction.ChangeTextContent(this.mCacheTransform,"Panel/Destripe/Text",time.ToString());
	}


	void RestView()
	{
		NotificationCenter.Instance.NotifyEvent(EventEnums.BlackScreenEffect, null);
		Cardboard.SDK.Recenter();
		KOFWindowManage.Instance.CloseWindow(UIPathEnum.SreenUIPath);
		NotificationCenter.Instance.NotifyEvent(EventEnums.WarningTimerFinished,null,true);
		this.gameObject.SetActive(false);

		if (this.IsInvoking("RestView"))
		{
			this.CancelInvoke("RestView");
		}
	}
}
