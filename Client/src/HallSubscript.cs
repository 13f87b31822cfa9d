/*
 * Shows a count from UIDataFactory for DataType on this object's Text and its parent's Image, kept
 * hidden until WarningTimerFinished. Awake registers before Start runs, so a notification that
 * arrives first is remembered in IsFinished and applied in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HallSubscript : MonoBehaviour {

	public UIDataFactory.UIDataType DataType;

	private Transform mCacheTransform = null;
	private Text mTextSubscript = null;
	private Image mImage = null;
	private bool IsFinished = false;

	void Awake(){
		NotificationCenter.Instance.AddEventHandler (EventEnums.WarningTimerFinished, ReceiveWarningTimerFinished);
	}

	void OnDestroy(){
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.WarningTimerFinished, ReceiveWarningTimerFinished);
	}

	void Start () {
		mCacheTransform = transform;
		mTextSubscript = mCacheTransform.GetComponent<Text>();
		if(mTextSubscript != null){
			mTextSubscript.text = UIDataFactory.Instance.GetDataNumStr(DataType);
			// The text is filled now but visible only once the timer has finished.
			mTextSubscript.enabled = IsFinished;
		}

		// The parent Image is only ever switched on here. Its hidden state before the finish comes
		// from the scene.
		mImage = mCacheTransform.parent.GetComponent<Image>();
		if(IsFinished && mImage != null){
			mImage.enabled = true;
		}
	}

	void ReceiveWarningTimerFinished(System.Object obj , EventArgs args){
		if(this == null){
			return;
		}
		// On a later start the timer finishes before Start has found the references.
		IsFinished = true;
		if(mTextSubscript != null){
			mTextSubscript.enabled = true;
		}
		if(mImage != null){
			mImage.enabled = true;
		}
	}

}
