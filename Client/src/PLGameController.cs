/*
 * Handles a tile entry the same way as the app controller, but records the play under TypeGame.
 * The entered tile's name gives the index into UIDataFactory's video info. That entry's file path
 * goes to the plugin's static openApk together with the main activity. Then the list is hidden and
 * the tile's TextTitle is set. No message is sent when no info is found, and the list stays shown.
 */
using UnityEngine;
using System;
using KOFSDK;

public class PLGameController : MonoBehaviour {
	private AndroidJavaObject mOpenAppObj = null;

	void Awake()
	{
		NotificationCenter.Instance.AddEventHandler (EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);

		mOpenAppObj = new AndroidJavaObject ("com.landelia.TEST.ApkUtils");
		if(mOpenAppObj == null){
			Debug.LogError("The android plugin com.landelia.TEST.ApkUtils is null ");
		}
	}

	void Start()
	{
		NotificationCenter.Instance.NotifyEvent(EventEnums.ShowVedioList,null);
	}

	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);
	}

	void ReceiveOnTriggerEnter(System.Object obj,EventArgs args){
		if (args == null || this == null) {
			return;
		}
		
		VedioArgs vedioArgs = args as VedioArgs;
		if (vedioArgs == null) {
			return;
		}

		int index = KOFHelperFunction.GetStringNumBySymble (vedioArgs.mCurrentVedio.name);
		UIData2dVideoList.VideoInfo vedioInfo = UIDataFactory.Instance.GetVideoInfo(index);
		if (vedioInfo != null) {
			// open this app.
			if(mOpenAppObj != null){
				// Passes the main activity and the video's file path to the plugin's static
				// openApk.
				mOpenAppObj.CallStatic("openApk",KOFMain.MainActivity,vedioInfo.filePath);
			}else{
				Debug.LogError("The android plugin com.landelia.TEST.ApkUtils is null ");
			}
			// Sent even when the plugin object is missing.
			NotificationCenter.Instance.NotifyEvent(EventEnums.HideVedioList,null);
			
			// add play num.
			KOFHelperFunction.AddPlayedNum(UIDataFactory.UIDataType.TypeGame,vedioInfo.id);
            
			// change the vedio image title.
			KOFHelperFunction.ChangeTextContent(vedioArgs.mCurrentVedio,"TextTitle",vedioInfo.title);
			
		}else{
			Debug.LogError(string.Format("Cannot find the videoInfo by index {0}",index));
			return;
		}
	}
}
