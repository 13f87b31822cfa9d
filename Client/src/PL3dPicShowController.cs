using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a single 3D picture on this renderer's material. On start it loads a path handed over by
/// the Java side, otherwise it opens the list.
/// </summary>
public class PL3dPicShowController : MonoBehaviour{
	private Transform mCacheTransform;
	private Renderer mMeshRender;
	private Material mMaterial;
	private AndroidJavaObject myjavaObj;
	private Texture2D mTexture2D;
	/// <summary>
	/// The address of the latest load; an earlier load, or one that return cleared, shows nothing.
	/// </summary>
	private string mLoadingUrl;
	
	void Awake ()
	{
		mCacheTransform = transform;
		mMeshRender = mCacheTransform.GetComponent<Renderer>();
		mMaterial = mMeshRender.material;
		NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);	
		NotificationCenter.Instance.AddEventHandler(EventEnums.ShowVedioList,ReceiveReturnButton);	
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.Return.ToString(),ReceiveReturnButton);	
	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowVedioList,ReceiveReturnButton);	
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.Return.ToString(),ReceiveReturnButton);	
	}
	
	void Start()
	{	
		myjavaObj = new AndroidJavaObject ("com.example.com.renmelia.seltezo.UnityTaskManage");
		if (myjavaObj != null) {
			// An empty path means nothing was handed over at launch, so the list is shown instead.
			string excutePath = myjavaObj.CallStatic<string> ("ExcuteTask");
			if (!string.IsNullOrEmpty (excutePath)) {
				string loaderPath = string.Format ("file://{0}", excutePath);
				StartCoroutine (GetTexture (loaderPath));
				NotificationCenter.Instance.NotifyEvent (EventEnums.HideDefaultUI, null);
			} else {
				NotificationCenter.Instance.NotifyEvent (EventEnums.ShowVedioList, null);
			}
		}
	}
	
	IEnumerator GetTexture(string url) {
		if (mMaterial == null)
		{
			yield break;
		}
		
		mLoadingUrl = url;
		WWW www = new WWW(url);
		yield return www;
		
		if (www.isDone && www.error == null && url == mLoadingUrl)
		{
			// On error the previous texture stays in place; a new one replaces and releases it.
			if (mTexture2D != null)
			{
				Destroy(mTexture2D);
			}
			mTexture2D = www.texture;
			mMaterial.mainTexture = mTexture2D;
		}
		www.Dispose();
		www = null;
	}
	
	void ReceiveOnTriggerEnter (object obj, System.EventArgs args)
	{
		if (args == null || this == null)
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
		if (mInfo != null)
		{		
			string loaderPath = string.Format("file://{0}",mInfo.filePath);
			// The item is counted as played when it is selected, before its texture has finished
			// loading.
			KOFHelperFunction.AddPlayedNum(UIDataFactory.UIDataType.Type3dPic,mInfo.id);
			StartCoroutine(GetTexture(loaderPath));
			//5. change the textTitle
			KOFHelperFunction.ChangeTextContent(temp.mCurrentVedio,"TextTitle",mInfo.title);	
		}
		//hide the list
		NotificationCenter.Instance.NotifyEvent (EventEnums.HideVedioList, null);
	}
	
	void ReceiveReturnButton(object obj, System.EventArgs args)
	{
		if (this == null)
		{
			return;	
		}
		
		if (mMaterial != null){
			// Clearing the texture on return or when the list is shown, and dropping the running
			// load, leaves no stale picture behind the list.
			mMaterial.mainTexture = null;
		}
		mLoadingUrl = null;
	}
}
