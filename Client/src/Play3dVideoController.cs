/*
 * Drives a MediaPlayerCtrl on the same object through notification events. When the player reports
 * ready, it asks an Android Java object for a path. A non-empty path is loaded and the entry and
 * hide-list events are raised; an empty one raises ShowVedioList. Picking a list entry loads that
 * entry's file, counts a play and retitles the entry. PlayVideo and StopPlayVideo map to Play and
 * Stop, and ShowVedioList stops, unloads and blanks the mesh texture. Every handler added in Awake
 * is removed in OnDestroy, so the two lists must stay in step.
 */
using UnityEngine;

public class Play3dVideoController : MonoBehaviour {
	private MediaPlayerCtrl mScrMedia;
	private AndroidJavaObject myjavaObj;
	
	private MeshRenderer mMeshRender = null;

	void Awake()
	{
		mScrMedia = GetComponent<MediaPlayerCtrl>();
		mMeshRender = GetComponent<MeshRenderer>();
		NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);
		NotificationCenter.Instance.AddEventHandler(EventEnums.PlayVideo,ReceivePlayVideo);
		NotificationCenter.Instance.AddEventHandler(EventEnums.StopPlayVideo,ReceiveStopPlayVideo);
		NotificationCenter.Instance.AddEventHandler(EventEnums.MediaPlayerCtrlReady,ReceiveMediaPlayerCtrlReady);
		NotificationCenter.Instance.AddEventHandler(EventEnums.ShowVedioList,ReceiveShowList);
	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.PlayVideo,ReceivePlayVideo);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.StopPlayVideo,ReceiveStopPlayVideo);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.MediaPlayerCtrlReady,ReceiveMediaPlayerCtrlReady);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowVedioList,ReceiveShowList);
	}
	
	void ReceiveOnTriggerEnter (object obj, System.EventArgs args)
	{
		// In Unity a destroyed component compares equal to null, so an event that reaches a
		// destroyed controller stops here.
		if (args == null || mScrMedia == null || this == null)
		{
			return ;
		}
		
		VedioArgs temp = args as VedioArgs;
		if (temp == null)
		{
			return;
		}
		//1. get the video index
		int index = KOFHelperFunction.GetStringNumBySymble(temp.mCurrentVedio.name,'_');
		//2. get the data info
		UIData2dVideoList.VideoInfo mInfo = UIDataFactory.Instance.GetVideoInfo(index);
		// An index with no video info loads nothing and leaves the list shown.
		if (mInfo != null)
		{
			//3. create the load path
			string loaderPath = string.Format("file://{0}",mInfo.filePath);
			//4. load the video
			mScrMedia.Load(loaderPath);
			// The play is counted under Type3dVideo with the info's id before the list is hidden.
			KOFHelperFunction.AddPlayedNum(UIDataFactory.UIDataType.Type3dVideo,mInfo.id);
			//6. hide the list
			NotificationCenter.Instance.NotifyEvent (EventEnums.HideVedioList, null);
			//7. change the textTitle
			KOFHelperFunction.ChangeTextContent(temp.mCurrentVedio,"TextTitle",mInfo.title);
			//8. baidu event
			if (KOFMain.BaiduPlugin != null) {
				KOFMain.BaiduPlugin.Call("onEvent","UnityPlayVideo",mInfo.title);
			}
		}
	}
	
	void ReceivePlayVideo(object obj, System.EventArgs args)
	{
		if (mScrMedia != null)
		{
			mScrMedia.Play();
		}
	}
	
	void ReceiveStopPlayVideo(object obj, System.EventArgs args)
	{
		if (mScrMedia != null)
		{
			mScrMedia.Stop();
		}
	}
	
	void ReceiveMediaPlayerCtrlReady (object obj, System.EventArgs args)
	{
		
		if (mScrMedia != null) {
			myjavaObj = new AndroidJavaObject ("com.example.com.renmelia.seltezo.UnityTaskManage");
			if (myjavaObj != null) {
				string excutePath = myjavaObj.CallStatic<string> ("ExcuteTask");
				if (!string.IsNullOrEmpty (excutePath)) {
					string loaderPath = string.Format ("file://{0}", excutePath);
					// The OnEnterVedioImage raised next carries null args, so this class's own
					// entry handler returns at once and only listeners that ignore args, such as
					// the play button, react.
					mScrMedia.Load (loaderPath);
					//play the UIPlayBtn
					NotificationCenter.Instance.NotifyEvent (EventEnums.OnEnterVedioImage, null);
					NotificationCenter.Instance.NotifyEvent (EventEnums.HideVedioList, null);
				} else {
					NotificationCenter.Instance.NotifyEvent (EventEnums.ShowVedioList, null);
				}
			}
		}			
	}
	
	void ReceiveShowList(object obj, System.EventArgs args)
	{
		if (this == null)
		{
			return;
		}
		if (mScrMedia != null)
		{
			// Stop runs before UnLoad, and the material texture is cleared afterwards, so the
			// surface no longer shows the video texture once the list is back.
			mScrMedia.Stop();
			mScrMedia.UnLoad();
		}
		if (mMeshRender != null)
		{
			mMeshRender.material.mainTexture = null;
		}
	}
}
