/*
 * Decides once per scene start whether to play a first-run guide animation or go straight to its
 * finished state, using a static first-run flag and a NewGuide.txt marker file in persistent data.
 * While the guide plays, head rotation tracking is off and the crosshair is hidden.
 * AcrossAnimationFinished raises a chain of notifications (EnableSky, warning UI or
 * WarningTimerFinished, BlackScreenEffect) that other components react to. Rotation tracking comes
 * back when WarningTimerFinished arrives.
 */
using UnityEngine;
using System;
using KOFSDK;


public class AcrossAnimationListener : MonoBehaviour {
	
	public GameObject AcrossEffect = null;
	public GameObject DragEffect = null;
	public GameObject CrossHair = null;

	private Transform mCacheTransform =null;
	private CardboardHead mCardBoardHead = null;

	/// <summary>
	/// Static, so it outlives scene reloads: only the first start in a process can play the guide.
	/// </summary>
	private static bool IsFirst = true;

	void Start () {
		
		NotificationCenter.Instance.AddEventHandler (EventEnums.WarningTimerFinished, ReceiveWarningFinished);

		mCacheTransform = transform;

		Transform trans = mCacheTransform.FindChild("CardboardMain/Head");
		if (trans != null) {
			mCardBoardHead = trans.GetComponent<CardboardHead>();
			if(mCardBoardHead != null)
			{
				// On the first start tracking stays off until ReceiveWarningFinished turns it on;
				// later starts track at once.
				mCardBoardHead.trackRotation = !IsFirst;
			}else{
				Debug.LogWarning("Cannot find the CardboardHead");
			}
		}
		
		// show AcrossFinger.
		string fileName = string.Format("{0}/{1}", Application.persistentDataPath, "NewGuide.txt");
		// The guide plays only on the first start with no marker file; WarningController writes
		// that file when the guide is skipped through JumpNewGuide.
		if (IsFirst && System.IO.File.Exists (fileName) == false) {
			IsFirst = false;
			Animator animator = mCacheTransform.GetComponent<Animator>();
			if(animator != null){
				// The guide animation only runs once this Animator is enabled.
				animator.enabled = true;
			}

            if (CrossHair != null){
				CrossHair.SetActive(false);
			}
		} else {
			// The skip path runs both finishing steps at once, so the sky and crosshair appear
			// without the animation.
			AcrossAnimationFinished();
			EnableSky();
		}

	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.WarningTimerFinished, ReceiveWarningFinished);
	}


	public void AcrossAnimationFinished()
	{
		NotificationCenter.Instance.NotifyEvent(EventEnums.AcrossAnimationFinished, null, false);

		if (AcrossEffect != null){
			Destroy (AcrossEffect);
		}

		NotificationCenter.Instance.NotifyEvent (EventEnums.EnableSky, null, false);
		NotificationCenter.Instance.NotifyEvent (EventEnums.StartDisapperEffect, null, false);

		string fileName = string.Format("{0}/{1}", Application.persistentDataPath, "NewGuide.txt");
		// With the marker file the warning UI is requested first; without it WarningTimerFinished
		// is raised here directly.
		if (System.IO.File.Exists (fileName)) {
			NotificationCenter.Instance.NotifyEvent (EventEnums.ShowWaringUI, null, false);
		} else {
			NotificationCenter.Instance.NotifyEvent (EventEnums.WarningTimerFinished, null, false);
		}

		NotificationCenter.Instance.NotifyEvent (EventEnums.BlackScreenEffect, null, false);
		Cardboard.SDK.Recenter();
	}

	public void EnableSky()
	{
		if(DragEffect != null)
		{
			Destroy(DragEffect);
		}
		if (CrossHair != null) {
			CrossHair.SetActive(true);
		}
	}
	
	private void ReceiveWarningFinished(System.Object obj ,EventArgs args)
	{
		// `this == null` uses Unity's overloaded equality, which also reports a destroyed
		// component whose handler is still registered.
		if(this == null || mCardBoardHead == null)
		{
			return;
		}
		
		mCardBoardHead.trackRotation = true;
	}
}
