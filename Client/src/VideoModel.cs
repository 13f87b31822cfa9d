/*
 * Loads the video category list and per-category pages through the native network plugin and keeps
 * both for the UI to read by index. RequestVideo fetches the category list, which
 * ReceiveRequestVideo replaces wholesale; RequestCategoryVideo saves the category and page it asks
 * for, and ReceiveRequestCategoryVideo files the reply under that saved pair. Each request opens
 * Loading and each reply closes it. Clicks send a serialized DownloadInfo to the store plugin, and
 * results are broadcast through NotificationCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class VideoModel : MonoBehaviour
{
    public delegate void PageWithLogic(int pageAllCount);

    /// <summary>
    /// Receives the reply's HasMore flag after a category page reply is handled.
    /// </summary>
    public delegate void PageWithLogicForChild(bool flag);

    //请求视频分类的信息
    public class RequestCategory
    {
        public string category = null;//类别
        public int page = 0;//页数
    }

    public PageWithLogic action;

    public PageWithLogicForChild actionBool;

    //所有解析出来的分类
    private List<Category> mAllVideoCategory = new List<Category>();

    //所有解析出来的分类的下载信息，保存下来供以后点击事件使用
    private Dictionary<string, Dictionary<int, List<DownloadInfo>>> mAllCategoryPage = new Dictionary<string, Dictionary<int, List<DownloadInfo>>>();

    //当前请求的分页信息
    private RequestCategory mCurrentRequestCategory = new RequestCategory();

    /// <summary>
    /// 请求视频
    /// </summary>
    public void RequestVideo()
    {
        // 加载Loading
        KOFWindowManage.Instance.OpenLoading(UIPathEnum.Loading, Localization.Get("LoadingText"), null);

        //发送请求
        if (KOFMain.NetDataManagerPlugin != null)
        {
            // Passes this GameObject's name and the reply method name, ReceiveRequestVideo.
            KOFMain.NetDataManagerPlugin.Call("requestVideo", name, "ReceiveRequestVideo");
        }
        else
        {
            //没有插件就没有回复，关闭Loading
            KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);
        }
    }

    /// <summary>
    /// 根据类型和页数请求数据
    /// </summary>
    public void RequestCategoryVideo(string category, int page)
    {
        // 加载Loading
        KOFWindowManage.Instance.OpenLoading(UIPathEnum.Loading, Localization.Get("LoadingText"), null);

        //发送请求
        if (KOFMain.NetDataManagerPlugin != null)
        {
            // Saved only when the plugin exists, just before the call, because the reply handler
            // has no other way to know which category and page it belongs to; a second request
            // sent before the first reply overwrites them.
            mCurrentRequestCategory.category = category;
            mCurrentRequestCategory.page = page;
            KOFMain.NetDataManagerPlugin.Call("requestVideo", category, page, name, "ReceiveRequestCategoryVideo");
        }
        else
        {
            //没有插件就没有回复，关闭Loading
            KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);
        }
    }

    /// <summary>
    /// 请求点击按钮
    /// </summary>
    /// <param name="info">info</param>
    public void RequestClickButton(DownloadInfo info, bool isDetail = true)
    {
        // A null info or a missing store plugin skips the command; the server report below runs in
        // either case.
        if (KOFMain.StoreDownloadPlugin != null && info != null)
        {
            if (!isDetail)
            {
                // Feed and detail tags work as in RecommendModel but name the video source;
                // replies go to ReceiveDownloadInfo.
                KOFMain.StoreDownloadPlugin.Call("command", SimpleJson.SimpleJson.SerializeObject(info), "视频_feed", name, "ReceiveDownloadInfo");
            }
            else
            {
                KOFMain.StoreDownloadPlugin.Call("command", SimpleJson.SimpleJson.SerializeObject(info), "视频_detail", name, "ReceiveDownloadInfo");
            }
        }

        NotificationCenter.Instance.SendDownloadInfoToServer(info, "下载");
    }

    /// <summary>
    /// 接收视频
    /// </summary>
    /// <param name="data">data</param>
    public void ReceiveRequestVideo(string data)
    {
        //关闭Loading
        KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);

        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        NetModelManager.CategoryJasonData info = new NetModelManager.CategoryJasonData();
        NetModelManager.Instance.ParseCategoryData(data, ref info);

        if (info.AllCategory == null)
        {
            return;
        }

        // The list is cleared only after a non-empty reply that has a category array, so such a
        // failed reply leaves the previous categories in place.
        mAllVideoCategory.Clear();

        for (int i = 0; i < info.AllCategory.Length; i++)
        {
            mAllVideoCategory.Add(info.AllCategory[i]);
        }

        // The event carries no payload; listeners read the categories back through the getters.
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveCategoryVideo, null);
    }

    /// <summary>
    /// 接收视频
    /// </summary>
    /// <param name="data">data</param>
    public void ReceiveRequestCategoryVideo(string data)
    {
        //关闭Loading
        KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);

        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        NetModelManager.JasonData info = new NetModelManager.JasonData();
        NetModelManager.Instance.ParseData(data, ref info);

        Dictionary<int, List<DownloadInfo>> tempDictionary = null;

        // Takes the page map for the saved category, or starts a new one.
        if (mAllCategoryPage.ContainsKey(mCurrentRequestCategory.category))
        {
            tempDictionary = mAllCategoryPage[mCurrentRequestCategory.category];
        }
        else
        {
            tempDictionary = new Dictionary<int, List<DownloadInfo>>();
        }

        // A page already stored is kept and the new reply's items are dropped, yet the callback
        // and event still fire with the new HasMore.
        if (!tempDictionary.ContainsKey(mCurrentRequestCategory.page))
        {
            List<DownloadInfo> tempList = new List<DownloadInfo>();
            // A reply without a download list returns here before the page map is written back, so
            // nothing is stored and no event fires.
            if (info.AllDonwnloadInfo == null)
            {
                return;
            }

            for (int i = 0; i < info.AllDonwnloadInfo.Length; i++)
            {
                tempList.Add(info.AllDonwnloadInfo[i]);
            }

            tempDictionary.Add(mCurrentRequestCategory.page, tempList);
        }

        // For an existing category this reassigns the same map object it was read from.
        if (!mAllCategoryPage.ContainsKey(mCurrentRequestCategory.category))
        {
            mAllCategoryPage.Add(mCurrentRequestCategory.category, tempDictionary);
        }
        else
        {
            mAllCategoryPage[mCurrentRequestCategory.category] = tempDictionary;
        }

        if (actionBool != null)
        {
            actionBool(info.HasMore);
        }

        // Unlike the category-list event, this one carries HasMore inside a PageCtrl.
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveCategoryPageVideo, new PageCtrl(info.HasMore));
    }

    /// <summary>
    /// 接收点击按钮
    /// </summary>
    /// <param name="data">data</param>
    public void ReceiveDownloadInfo(string data)
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.ButtonStateChange, new ButtonState(data));
    }

    /// <summary>
    /// 返回所有分类的个数
    /// </summary>
    public int GetAllVideoCategoryCount()
    {
        if (mAllVideoCategory == null)
            return 0;

        return mAllVideoCategory.Count;

    }

    /// <summary>
    /// 通过指定下标获取分类
    /// </summary>
    public Category GetVideoCategoryInfoByIndex(int index)
    {
        // Any index outside 0 to Count-1 returns null instead of throwing.
        if (mAllVideoCategory == null || index < 0)
            return null;

        if (index >= mAllVideoCategory.Count)
            return null;

        return mAllVideoCategory[index];
    }

    /// <summary>
    /// 通过分类下标和视频下标获取视频的下载信息
    /// </summary>
    public DownloadInfo GetCategoryVideoDownloadInfo(int categoryIndex, int downloadInfoIndex)
    {
        // Items come from the Category's own download array, not from the paged cache filled by
        // ReceiveRequestCategoryVideo.
        Category category = GetVideoCategoryInfoByIndex(categoryIndex);

        if (category == null)
        {
            return null;
        }

        if (downloadInfoIndex < 0)
        {
            return null;
        }

        if (downloadInfoIndex >= category.AllDonwnloadInfo.Length)
        {
            return null;
        }

        return category.AllDonwnloadInfo[downloadInfoIndex];
    }

    /// <summary>
    /// 通过指定分类和页数返回这一页的下载信息个数
    /// </summary>
    public int GetCategoryOnePageNum(string category, int page)
    {
        // Returns 0 for an empty category name, a negative page, or a category or page not yet
        // received; e.g. if page 2 of a category arrived with 8 items, page 2 gives 8 and page 3
        // gives 0.
        if (mAllCategoryPage == null || string.IsNullOrEmpty(category) || page < 0)
            return 0;

        if (mAllCategoryPage.ContainsKey(category))
        {
            Dictionary<int, List<DownloadInfo>> tempDictionary = mAllCategoryPage[category];

            if (tempDictionary.ContainsKey(page))
            {
                return tempDictionary[page].Count;
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取对应的一页数据
    /// </summary>
    public DownloadInfo GetCategoryOnePageInfor(string category, int page, int index)
    {
        // The index is checked against the stored page's count, so 0 to Count-1 yields an item and
        // anything else returns null.
        if (mAllCategoryPage == null || string.IsNullOrEmpty(category) || page < 0 || index < 0)
            return null;

        if (mAllCategoryPage.ContainsKey(category))
        {
            Dictionary<int, List<DownloadInfo>> tempDictionary = mAllCategoryPage[category];

            if (tempDictionary.ContainsKey(page) && index < tempDictionary[page].Count)
            {
                return tempDictionary[page][index];
            }
        }
        return null;
    }
}
