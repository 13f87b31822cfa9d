/*
 * Main entry component. Awake resets its transform and initialises the network models. Start opens
 * the shared Cardboard window and the sky prefab, then either the main UI or the launcher guide,
 * both parented to this transform. When the Cardboard window finishes loading, the view is
 * recentered after a 0.2-second wait. OnDestroy closes all windows and frees the cached textures.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主入口脚本
/// </summary>
public class ProjectMgr : MonoBehaviour 
{
	private Transform mCacheTransform;
	void Awake()
	{
		mCacheTransform = transform;
		mCacheTransform.localPosition = Vector3.zero;
		mCacheTransform.rotation = Quaternion.identity;
		mCacheTransform.localScale = Vector3.one;

		//网络初始化
		NetModelManager.Instance.InitAllModel ();
	}

	void OnDestroy()
	{
		//销毁所有窗口界面
		KOFWindowManage.Instance.ClearWindow ();
		//销毁内存中的图片
		KOFCacheTexture.Instance.ClearMemoryCache ();
	}

	void Start()
	{
		//加载公用ui
		LoadPublicUI ();
		//加载主界面
		LoadMainUI ();
		
	}

	/// <summary>
	/// 加载公用ui
	/// </summary>
	void LoadPublicUI()
	{
		KOFWindowManage.Instance.OpenWindow (UIPathEnum.CardboardMain,null,"Top", LoadCardboardFinished);
		KofEngine.ResourcesLoadManage.LoadPrefab (UIPathEnum.MainSky, null, null);


	}

	void LoadCardboardFinished()
	{
		StartCoroutine(this.SlowRecenter());
	}

	System.Collections.IEnumerator SlowRecenter() 
	{
		yield return new WaitForSeconds(0.2f);
		//自动重置视野方向
		if( Cardboard.SDK != null )
			Cardboard.SDK.Recenter();
	}

	/// <summary>
	/// 加载主界面
	/// </summary>
	void LoadMainUI ()
	{
		// The guide opens only while this PlayerPrefs key is absent.
		if (PlayerPrefs.HasKey ("LauncherNewGuide")) 
		{
			KOFWindowManage.Instance.OpenWindow(UIPathEnum.UIMain,mCacheTransform,"UI",null);
		}
		else
		{
			KOFWindowManage.Instance.OpenWindow(UIPathEnum.UILauncherNewGuide, mCacheTransform,"UI",null);

		}

	}


}
