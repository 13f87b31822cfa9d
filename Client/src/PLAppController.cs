/*
 * Launches the app linked to a video tile. At start it asks for the video list. When
 * OnEnterVedioImage brings VedioArgs, it turns the entered object's name into an index and looks
 * up VideoInfo. It then calls the Android plugin's static openApk with the main activity and file
 * path, hides the list, counts a TypeApp play and writes the title into the tile's TextTitle.
 */
using UnityEngine;
using System;

public class PLAppController : MonoBehaviour
{
	private AndroidJavaObject mOpenAppObj=null;

	void Awake()
	{
		NotificationCenter.Instance.AddEventHandler (EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);

		mOpenAppObj = new AndroidJavaObject ("com.landelia.TEST.ApkUtils");
		if(mOpenAppObj == null){
			Debug.LogError("The android plugin com.landelia.TEST.ApkUtils is null ");
		}
	}

	private void Start()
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
		
		// The index comes only from the entered object's name, so tile naming has to match the
		// indices UIDataFactory uses.
		int index = KOFHelperFunction.GetStringNumBySymble (vedioArgs.mCurrentVedio.name);
		UIData2dVideoList.VideoInfo vedioInfo = UIDataFactory.Instance.GetVideoInfo(index);
		if (vedioInfo != null) {
			// open this app.
			if(mOpenAppObj != null){
				// The call is static on the Java class, so the instance only supplies the class
				// for the call.
				mOpenAppObj.CallStatic("openApk",KOFMain.MainActivity,vedioInfo.filePath);
			}else{
				Debug.LogError("The android plugin com.landelia.TEST.ApkUtils is null ");
			}
			// The list is hidden even when the plugin is missing and nothing was opened.
			NotificationCenter.Instance.NotifyEvent(EventEnums.HideVedioList,null);

			// add play num.
			KOFHelperFunction.AddPlayedNum(UIDataFactory.UIDataType.TypeApp,vedioInfo.id);

			// change the vedio image title.
			KOFHelperFunction.ChangeTextContent(vedioArgs.mCurrentVedio,"TextTitle",vedioInfo.title);
			
		}else{
			// An unknown index leaves the list visible and records no play.
			Debug.LogError(string.Format("Cannot find the videoInfo by index {0}",index));
			return;
		}
	}
	
}
