/*
 * Fetches game listings through a native plugin and caches them for the UI. RequestGame and
 * RequestCategoryGame open a loading window and ask the plugin to answer by calling
 * ReceiveRequestGame or ReceiveRequestCategoryGame on this object by name. Those handlers parse
 * the reply with NetModelManager, store it, and announce it through NotificationCenter events. The
 * category list is replaced on each reply, while category pages are cached by category name and
 * page number. The Get methods read these caches with bounds checks and return 0 or null instead
 * of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

public class GameModel : MonoBehaviour {

	public delegate void PageWithLogic(int pageAllCount);
	public delegate void PageWithLogicForChild(bool flag);
	public PageWithLogic action;
	/// <summary>
	/// Receives the HasMore flag of each category page reply that gets as far as the
	/// ReceiveCategoryPageGame event.
	/// </summary>
	public PageWithLogicForChild actionBool;
	private int game_Start;
	private int game_end;
	/// <summary>
	/// 所有游戏类别.
	/// </summary>
	private List<Category> mAllGameCategory = new List<Category>();

	/// <summary>
	/// 所有的小游戏类别的分页信息.
	/// </summary>
	private Dictionary<string, Dictionary<int, List<DownloadInfo>>> mAllCategoryPage = new Dictionary<string, Dictionary<int, List<DownloadInfo>>>();

	/// <summary>
	/// 请求类别详情时的信息.
	/// </summary>
	private RequestCategory mCurrentRequestCategory = new RequestCategory();

	/// <summary>
	/// Category and page of the latest RequestCategoryGame call; ReceiveRequestCategoryGame stores
	/// each reply under these values.
	/// </summary>
	public class RequestCategory
	{
		public string category;
		public int page;
	}

	/// <summary>
	/// pan在当前的page.
	/// </summary>
	public int page = 1;

	/// <summary>
	/// 当前页面的游戏数量
	/// </summary>
	private int pageCount = 10;

	/// <summary>
	/// 请求小游戏.
	/// </summary>
	public void RequestGame()
	{
		// The Receive methods close this loading window, or the request itself when there is no
		// plugin to reply.
		KOFWindowManage.Instance.OpenLoading(UIPathEnum.Loading, Localization.Get("LoadingText"), null);
		if (null != KOFMain.NetDataManagerPlugin)
		{
			// Passes this object's name and the callback method's name, so the plugin can answer
			// through ReceiveRequestGame.
			KOFMain.NetDataManagerPlugin.Call("requestGame", name, "ReceiveRequestGame");
		}
		else
		{
			KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);
		}
	}

	/// <summary>
	/// 请求小游戏.
	/// </summary>
	public void RequestCategoryGame(string category, int page)
	{
		KOFWindowManage.Instance.OpenLoading(UIPathEnum.Loading, Localization.Get("LoadingText"), null);
		if (null != KOFMain.NetDataManagerPlugin)
		{
			// Set before the call because the reply handler reads them to choose which cache slot
			// to fill.
			mCurrentRequestCategory.category = category;
			mCurrentRequestCategory.page = page;
			KOFMain.NetDataManagerPlugin.Call("requestGame", category, page, name, "ReceiveRequestCategoryGame");
		}
		else
		{
			KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);
		}
	}

	/// <summary>
	/// 点击下载按钮.
	/// </summary>
	public void RequestClickButton(DownloadInfo info, bool isDetail = true)
	{
		if (null != KOFMain.StoreDownloadPlugin && null != info)
		{
			if (!isDetail)
			{
				// isDetail only picks the source label sent with the serialized info; either way
				// the plugin answers through ReceiveDownloadInfo.
				KOFMain.StoreDownloadPlugin.Call("command", SimpleJson.SimpleJson.SerializeObject(info), "游戏_feed", name, "ReceiveDownloadInfo");
			}
			else
			{
				KOFMain.StoreDownloadPlugin.Call("command", SimpleJson.SimpleJson.SerializeObject(info), "游戏_detail", name, "ReceiveDownloadInfo");
			}
		}
		
		// Sits outside the check, so the server report is sent even without a download plugin or
		// when info is null.
		NotificationCenter.Instance.SendDownloadInfoToServer(info, "下载");
	}

	/// <summary>
	/// 接受请求数据.
	/// </summary>
	public void ReceiveRequestGame(string data)
	{
		// Closed first so the loading window goes away even when the reply is empty or has no
		// categories.
		KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);

		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		NetModelManager.CategoryJasonData info = new NetModelManager.CategoryJasonData();
		NetModelManager.Instance.ParseCategoryData(data, ref info);

		// Without categories the previous list is kept and no event is sent.
		if (null == info.AllCategory)
		{
			return;
		}

		// Each successful reply replaces the whole list rather than adding to it.
		mAllGameCategory.Clear();
		for (int i = 0; i < info.AllCategory.Length; i++)
		{
			mAllGameCategory.Add(info.AllCategory[i]);
		}

		NotificationCenter.Instance.NotifyEvent(global::EventEnums.ReceiveCategoryGame, null, false);
	}

	/// <summary>
	/// 接受请求数据.
	/// </summary>
	public void ReceiveRequestCategoryGame(string data)
	{
		KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		NetModelManager.JasonData info = new NetModelManager.JasonData();
		NetModelManager.Instance.ParseData(data, ref info);

        
		Dictionary<int, List<DownloadInfo>> dicPage = null;
		// Cache goes category name, then page number, then that page's games; a first reply for
		// category RPG page 2 creates the inner dictionary, adds page 2 to it, then stores it
		// under RPG.
		if (mAllCategoryPage.ContainsKey(mCurrentRequestCategory.category))
		{
			dicPage = mAllCategoryPage[mCurrentRequestCategory.category];
		}
		else
		{
			dicPage = new Dictionary<int, List<DownloadInfo>>();
		}

		// A cached page is never overwritten; a repeat reply for it only reports HasMore again.
		if (!dicPage.ContainsKey(mCurrentRequestCategory.page))
		{
			if (null == info.AllDonwnloadInfo)
			{
				// Returns before any event, and a newly created inner dictionary is not stored.
				return;
			}

			List<DownloadInfo> list = new List<DownloadInfo>();
			for (int i = 0; i < info.AllDonwnloadInfo.Length; i++)
			{
				list.Add(info.AllDonwnloadInfo[i]);
			}
			dicPage.Add(mCurrentRequestCategory.page, list);
		}

        if (!mAllCategoryPage.ContainsKey(mCurrentRequestCategory.category))
        {
            mAllCategoryPage.Add(mCurrentRequestCategory.category, dicPage);
        }
        else
        {
            mAllCategoryPage[mCurrentRequestCategory.category] = dicPage;
        }


		// Called before the event, so this listener sees HasMore first.
		if (null != actionBool)
		{
            actionBool(info.HasMore);
		}

		NotificationCenter.Instance.NotifyEvent(global::EventEnums.ReceiveCategoryPageGame, new PageCtrl(info.HasMore), false);
	}

	/// <summary>
	/// 接受Download的信息.
	/// </summary>
	public void ReceiveDownloadInfo(string data)
	{
		// The plugin's raw string is passed on unparsed, wrapped in ButtonState.
		NotificationCenter.Instance.NotifyEvent(global::EventEnums.ButtonStateChange, new ButtonState(data), false);
	}

	/// <summary>
	/// 获取请求的类别数量.
	/// </summary>
	public int GetAllGameCategoryCount()
	{
		if (null == mAllGameCategory)
		{
			return 0;
		}

		return mAllGameCategory.Count;
	}

	/// <summary>
	/// 获取某一类的小游戏.
	/// </summary>
	public Category GetGameCategoryInfoByIndex(int index)
	{
		if (null == mAllGameCategory || index < 0)
		{
			return  null;
		}

		if (mAllGameCategory.Count <= index)
		{
			return null;
		}

		return mAllGameCategory[index];
	}

	/// <summary>
	/// 获取某个类型中的游戏详情.
	/// </summary>
	public DownloadInfo GetCategoryGameDownloadInfo(int categoryIndex, int downloadInfoIndex)
	{
		Category info = GetGameCategoryInfoByIndex(categoryIndex);
		if (null == info)
		{
			return null;
		}

		if (downloadInfoIndex < 0)
		{
			return null;
		}

		// Reads Category.AllDonwnloadInfo, not the apps array.
		if (downloadInfoIndex >= info.AllDonwnloadInfo.Length)
		{
			return null;
		}

		return info.AllDonwnloadInfo[downloadInfoIndex];
	}

	/// <summary>
	/// 获取一页的数量.
	/// </summary>
	public int GetCategoryOnePageNum(string category, int page)
	{
		if (null == mAllCategoryPage || string.IsNullOrEmpty(category) || page < 0)
		{
			return 0;
		}

		if (mAllCategoryPage.ContainsKey(category))
		{
			Dictionary<int, List<DownloadInfo>> dicPage = mAllCategoryPage[category];
			if (dicPage.ContainsKey(page))
			{
				// 0 also comes back for a page not cached yet, so an empty page and an unloaded
				// one look the same.
				return dicPage[page].Count;
			}
		}
		return 0;
	}

	/// <summary>
	/// 获取某一页的某一个游戏信息.
	/// </summary>
	public DownloadInfo GetCategoryOnePageInfor(string category, int page, int index)
	{
		if (null == mAllCategoryPage || string.IsNullOrEmpty(category) || page < 0 || index < 0)
		{
			return null;
		}

		if (mAllCategoryPage.ContainsKey(category))
		{
			Dictionary<int, List<DownloadInfo>> dicPage = mAllCategoryPage[category];
			if (dicPage.ContainsKey(page) && index < dicPage[page].Count)
			{
				return dicPage[page][index];
			}
		}
		return null;
	}

}
