/*
 * Builds a paged grid of video thumbnails from the data for mDataType, six per page in two rows of
 * three. On its first showing, the list clones the Page_ template once per page and an Image_
 * template once per item, as Page_{n} and VideoRawImage_{i}. SwitchPage then prepares that page's
 * thumbnails. Each CreateThumbFinished path found in mTextureIndexDic is loaded into
 * mTexture2DList at its index and set on the matching RawImage, which is found by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIShow2dVideoList : MonoBehaviour {
	/// <summary>
	/// Where an item sits: its page, its row within the page and its column within the row. All
	/// three are zero for a negative index.
	/// </summary>
	public class PageData
	{
		public int PageNum = 0;
		public int RowNum = 0;
		public int ColumnNum = 0;
	}

	public UIDataFactory.UIDataType mDataType = UIDataFactory.UIDataType.TypeNone;
	
	private readonly int ROWNUMS = 2;
	private readonly int COLUMNNUMS = 3;
	
	private Transform cacheTransform;
	private Transform clonePage = null;
	
	private List<GameObject> mAllPages;
	/// <summary>
	/// Holds one slot per video index. A null slot means no texture has loaded yet and allows
	/// GetTexture to fetch one.
	/// </summary>
	private List<Texture2D> mTexture2DList;
	/// <summary>
	/// Maps a thumbnail path to the video index that requested it. The first index for a path is
	/// kept, and later duplicates are skipped.
	/// </summary>
	private Dictionary<string,int> mTextureIndexDic;
	
	private GridLayoutGroup mGridLayoutGroup;
	
	void Awake()
	{
		cacheTransform = transform;
		clonePage = cacheTransform.FindChild("Page_");
		mAllPages = new List<GameObject>();
		mTexture2DList = new List<Texture2D>();
		mTextureIndexDic = new Dictionary<string, int>();
		
		mGridLayoutGroup = GetComponent<GridLayoutGroup>();
		
		NotificationCenter.Instance.AddEventHandler(EventEnums.ShowVedioList,ReceiveShowVedioList);
		NotificationCenter.Instance.AddEventHandler(EventEnums.HideVedioList,ReceiveHideVideoList);
		NotificationCenter.Instance.AddEventHandler(EventEnums.SwitchPage,ReceiveSwitchPage);
		NotificationCenter.Instance.AddEventHandler(EventEnums.CreateThumbFinished,ReceiveCreateThumbFinished);
	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowVedioList,ReceiveShowVedioList);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.HideVedioList,ReceiveHideVideoList);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.SwitchPage,ReceiveSwitchPage);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.CreateThumbFinished,ReceiveCreateThumbFinished);
	}
	
	IEnumerator LoadTextures() {
		// Once pages exist, showing the list again keeps the existing items and builds nothing.
		if(mAllPages.Count > 0)
		{
			yield break;
		}
		
		List<UIData2dVideoList.VideoInfo> VideoList = UIDataFactory.Instance.GetData(mDataType);
		if (VideoList == null) {
			NotificationCenter.Instance.NotifyEvent(EventEnums.ShowDefaultUI,null);
			yield break;
		}
		if (VideoList.Count <= 0)
		{
			NotificationCenter.Instance.NotifyEvent(EventEnums.ShowDefaultUI,null);
			yield break;
		}
		NotificationCenter.Instance.NotifyEvent(EventEnums.HideDefaultUI,null);
		CreateAllPage(VideoList.Count);
		
		mTexture2DList.Clear();
		for (int index = 0;index < VideoList.Count;index ++)
		{	
			// The null slot is added before cloning, because CreateRawImage rejects an index at or
			// past the list's count. Yielding after each item spreads the cloning over frames.
			mTexture2DList.Add(null);
			CreateRawImage(mTexture2DList.Count - 1);
			yield return 0;
		}
		
		NotificationCenter.Instance.NotifyEvent(EventEnums.Create2dVideoListDone,null);
		// CreatePoints gets the page count. The grid layout is then switched off, so it stops
		// repositioning the cloned items.
		NotificationCenter.Instance.NotifyEvent(EventEnums.CreatePoints,new SwitchPageArgs(mAllPages.Count));
		
		if (mGridLayoutGroup != null)
		{
			mGridLayoutGroup.enabled = false;
		}
	}
	
	IEnumerator GetTexture(string url,int index) {
		if (mTexture2DList == null)
		{
			yield break;
		}
		// An index past the slots, or a slot that already holds a texture, starts no download.
		if (mTexture2DList.Count <= index)
		{
			yield break;
		}
		
		if (mTexture2DList[index] != null)
		{
			yield break;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		// A failed load leaves the slot null, so a later CreateThumbFinished for the same path can
		// try again.
		if (www.isDone && www.error == null)
		{
			mTexture2DList[index] = www.texture;
			SetRawImageTexture(index);
		}
		www.Dispose();
		www = null;
	}
	
	void ClearAllPage()
	{
		if (mAllPages == null)
		{
			return;
		}
		if (mAllPages.Count == 0)
		{
			return;
		}
		
		for (int i = 0;i < mAllPages.Count;i ++)
		{
			// Destroy takes effect only at the end of the frame. Renaming first stops
			// FindChild("Page_n") from finding a page that is being removed.
			mAllPages[i].name = string.Format("DestroyPage_{0}",i);
			Destroy(mAllPages[i]);
		}
		mAllPages.Clear();
	}
	
	void CreateAllPage(int totalVideoNums)
	{
		if (totalVideoNums <= 0 || clonePage == null)
		{
			return ;
		}
		
		// The page count is the ceiling of the videos over six. For 13 videos the remainder is 1,
		// so 13 / 6 = 2, plus 1, gives 3 pages; 12 videos give exactly 2.
		int restVideoNums = totalVideoNums % (COLUMNNUMS * ROWNUMS);
		
		int totalPageNums = restVideoNums != 0 ? (totalVideoNums / (COLUMNNUMS * ROWNUMS)) + 1 : totalVideoNums / (COLUMNNUMS * ROWNUMS);
		
		ClearAllPage();
		for (int pageIndex = 0;pageIndex < totalPageNums;pageIndex ++)
		{
			GameObject cloneObj = Instantiate(clonePage.gameObject);
			Vector3 clonePosition = clonePage.localPosition;
			Quaternion cloneRotation = clonePage.localRotation;
			
			// SetParent keeps the world pose by default, so the template's local position and
			// rotation are copied back after reparenting.
			cloneObj.transform.SetParent(cacheTransform);
			
			cloneObj.transform.localPosition = clonePosition;
			cloneObj.transform.localRotation = cloneRotation;
			cloneObj.name = string.Format("Page_{0}",pageIndex);
			cloneObj.gameObject.SetActive(true);
			mAllPages.Add(cloneObj);
		}
	}
	
	IEnumerator LoadOnePageImage(int pageNum)
	{
		if (pageNum < 0 || mTextureIndexDic == null)
		{
			yield break;
		}
		
		int onePageNum = ROWNUMS * COLUMNNUMS;
		// Page n covers video indexes 6n to 6n+5; page 2, for example, gives 12 to 17. Indexes
		// with no info are skipped.
		int startIndex = pageNum * onePageNum;
		int endIndex = (pageNum + 1) * onePageNum;
		
		for (int i = startIndex;i < endIndex;i ++)
		{
			UIData2dVideoList.VideoInfo mInfo = UIDataFactory.Instance.GetVideoInfo(i);
			if (mInfo == null)
			{
				continue;
			}
	
			if(mDataType != UIDataFactory.UIDataType.Type3dVideo)
			{
				// Types other than Type3dVideo get their thumbnail path from CreateThumb on every
				// page switch. Type3dVideo keeps its stored thumbPath and raises
				// CreateThumbFinished here directly.
				mInfo.thumbPath = UIDataFactory.Instance.CreateThumb(mInfo.filePath,mInfo.title);
			}
			
			if (!string.IsNullOrEmpty(mInfo.thumbPath) && !mTextureIndexDic.ContainsKey(mInfo.thumbPath))
			{
				mTextureIndexDic.Add(mInfo.thumbPath,i);
			}
			
			if (mDataType == UIDataFactory.UIDataType.Type3dVideo) {
				NotificationCenter.Instance.NotifyEvent(EventEnums.CreateThumbFinished,new CreateThumbArgs(mInfo.thumbPath),false);
			}
			else {
				UIDataFactory.Instance.NotifyCreateThumbFinished(mInfo.thumbPath);
			}
			// Handling one item per end of frame spreads a page's thumbnail work over several
			// frames.
			yield return new WaitForEndOfFrame();
		}
	}
	
	void SetRawImageTexture(int index)
	{
		if (mTexture2DList == null)
		{
			return;
		}
		
		if (mTexture2DList.Count <= index || index < 0)
		{
			return;		
		}
		
		Texture2D mTexture = mTexture2DList[index];
		
		PageData mPageData = GetPageData(index);
		
		Transform pageObj = cacheTransform.FindChild(string.Format("Page_{0}",mPageData.PageNum));
		if (pageObj == null)
		{
			return;
		}
		// The item is found by name under its page, so it must already have been cloned by
		// CreateRawImage with the same index.
		Transform itemObj = pageObj.FindChild(string.Format("VideoRawImage_{0}",index));
		if (itemObj == null)
		{
			return;
		}
		RawImage rawObj = itemObj.GetComponent<RawImage>();
		if (rawObj != null)
		{
			rawObj.texture = mTexture;
		}
	}
	
	void CreateRawImage(int index)
	{
		if (mTexture2DList == null)
		{
			return;
		}
		
		if (mTexture2DList.Count <= index || index < 0)
		{
			return;		
		}
		
		Texture2D mTexture = mTexture2DList[index];
		
		PageData mPageData = GetPageData(index);
		
		Transform pageObj = cacheTransform.FindChild(string.Format("Page_{0}",mPageData.PageNum));
		if (pageObj == null)
		{
			return;
		}
		Transform sourceObj = pageObj.FindChild("Image_");
		if (sourceObj == null)
		{
			return;	
		}
		
		GameObject cloneObj = Instantiate(sourceObj.gameObject);
		
		Vector3 sourcePosition = sourceObj.localPosition;
		Quaternion sourceRotation = sourceObj.localRotation;
		cloneObj.name = string.Format("VideoRawImage_{0}",index);
		// As with pages, the local pose is restored after reparenting under the page.
		cloneObj.transform.SetParent(pageObj);
		cloneObj.transform.localPosition = sourcePosition;
		cloneObj.transform.localRotation = sourceRotation;
		
		RawImage rawObj = cloneObj.GetComponent<RawImage>();
		if (rawObj == null)
		{
			rawObj = cloneObj.AddComponent<RawImage>();
		}
		
		if (mTexture != null)
		{
			rawObj.texture = mTexture;
		}
		
		UIData2dVideoList.VideoInfo mInfo = UIDataFactory.Instance.GetVideoInfo(index);
		if (mInfo != null && KOFMain.PreferencePlugin != null) {
			// The title gets a red prefix unless the preference plugin reports the id as read or
			// the type is TypeNone. With no info or no plugin, the template's text stays.
			if (KOFMain.PreferencePlugin.Call<bool> ("GetIsRead", mInfo.id) || mDataType == UIDataFactory.UIDataType.TypeNone) {
				KOFHelperFunction.ChangeTextContent (cloneObj.transform, "TextTitle", mInfo.title);				
			} else {
				KOFHelperFunction.ChangeTextContent (cloneObj.transform, "TextTitle", string.Format ("<color=red>【新】</color>{0}", mInfo.title));	
			}
		}
		cloneObj.SetActive(true);
	}
	
	PageData GetPageData(int index)
	{
		PageData PageInfo = new PageData();
		if (index < 0)
		{
			return PageInfo;
		}
		
		// For index 10: page 10 / 6 = 1, row (10 - 6) / 3 = 1, and column 10 - 6 - 3 = 1.
		PageInfo.PageNum = index / (COLUMNNUMS * ROWNUMS);
		PageInfo.RowNum = (index - (PageInfo.PageNum * COLUMNNUMS * ROWNUMS)) / COLUMNNUMS;
		PageInfo.ColumnNum = index - (PageInfo.PageNum * COLUMNNUMS * ROWNUMS) - (PageInfo.RowNum * COLUMNNUMS);
		return PageInfo;
	}
	
	IEnumerator SetBNGZapperActionEnable()
	{
		if (cacheTransform == null)
		{
			yield break;
		}
		// This runs after the list is activated. GetComponentsInChildren without arguments skips
		// inactive objects, so any item still inactive is left unchanged.
		BNG_ZapperAction[] allAction = cacheTransform.GetComponentsInChildren<BNG_ZapperAction>();
		if (allAction != null && allAction.Length > 0)
		{
			for (int i = 0;i < allAction.Length;i ++)
			{
				allAction[i].canActivate = true;
			}
		}
	}
	
	void ReceiveShowVedioList(object obj, System.EventArgs args)
	{
		if (cacheTransform == null || this == null)
		{
			return;
		}
		cacheTransform.gameObject.SetActive(true);
		StartCoroutine(SetBNGZapperActionEnable());
		StartCoroutine(LoadTextures());
	}
	
	void ReceiveHideVideoList(object obj, System.EventArgs args)
	{
		// The hide is deferred by 0.05 seconds instead of happening at once.
		Invoke("HideShowUIList",0.05f);
	}
	
	void HideShowUIList()
	{
		if (cacheTransform == null || this == null)
		{
			return;
		}
		cacheTransform.gameObject.SetActive(false);
	}
	
	void ReceiveSwitchPage(object obj, System.EventArgs args)
	{
		if (this == null || args == null)
		{
			return;
		}
		
		SwitchPageArgs temp = args as SwitchPageArgs;
		if (temp == null)
		{
			return;
		}
		
		StartCoroutine(LoadOnePageImage(temp.mPageNum));
	}
	
	void ReceiveCreateThumbFinished(object obj, System.EventArgs args)
	{
		if (this == null || args == null || mTextureIndexDic == null)
		{
			return;
		}
		
		CreateThumbArgs temp = args as CreateThumbArgs;
		if (temp == null)
		{
			return;
		}
		
		if (string.IsNullOrEmpty(temp.mThumbPath))
		{
			return;
		}
		
		if (mTextureIndexDic.ContainsKey(temp.mThumbPath))
		{
			int index = mTextureIndexDic[temp.mThumbPath];
			
			string loaderPath = string.Empty;
			if (mDataType == UIDataFactory.UIDataType.Type3dVideo) {
				loaderPath = temp.mThumbPath;
			}
			else {
				loaderPath = string.Format ("file://{0}", temp.mThumbPath);
			}
			StartCoroutine(GetTexture(loaderPath,index));	
		}
	}
}
