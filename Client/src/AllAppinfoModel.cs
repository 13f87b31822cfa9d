/*
 * Caches the app catalog and the download lists as a Unity singleton component. Server listings
 * (recommended, category, child-category pages, tabs and private videos) are fetched by coroutines
 * that show a loading window, parse the reply through NetModelManager and keep one AppInfo
 * instance per id in mAllAppInfo; the per-list dictionaries and page caches all point at that
 * shared instance. Download records arrive from device replies, folder scans and recommendation
 * requests, and are registered once per id in mAllDownloadInfo through SaveDownloadInfo. The
 * notification handlers subscribed in Start then change those records' status and byte counts.
 * Each Get method only returns what its matching Request has already stored, and most requests
 * overwrite the shared mTotalPage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SimpleJson;
using Common;

/// <summary>
/// 所有的游戏信息
/// </summary>
public class AllAppinfoModel : UnitySingleton<AllAppinfoModel>
{
    /// <summary>
    /// Event names used on NotificationCenter. Start subscribes handlers to the first two, and
    /// those handlers expect an ObjectParamArgs&lt;string&gt; carrying a JSON download list.
    /// </summary>
    public class MineDownLoadEvent
    {
        public static readonly string ReceiveAllDownloadVideo = "ReceiveAllDownloadVideo";
        public static readonly string ReceiveAllDownloadGame = "ReceiveAllDownloadGame";
        public static readonly string ReceiveAllLocalVideo = "ReceiveAllLocalVideo";
        public static readonly string ReciveDetailAppinfoEvent = "ReciveDetailAppinfoEvent";
    }

    /// <summary>
    /// Rows per page sent with recommended-video requests and video child-category requests;
    /// GetRmVideo callers slice the cache with the same page size in mind.
    /// </summary>
    private const int panorama_request = 12;

    /// <summary>
    /// Rows per page sent with recommended-game and game child-category requests.
    /// </summary>
    private const int game_request = 12;

    /// <summary>
    /// Rows per page for the VIDEO_2D (private video) listing and child-category requests.
    /// </summary>
    private const int movie_request = 10;

    /// <summary>
    /// 总共多少个数据
    /// </summary>
    private int mTotalPage = 0;
    /// <summary>
    /// 总款的吐槽APP数
    /// </summary>
    private int mTotalApp = 0;

    /// <summary>
    /// 页数
    /// </summary>
    private int page = 1;

    /// <summary>
    /// 视频页数
    /// </summary>
    private int mVideopage_index = 1;

    /// <summary>
    /// 游戏页数
    /// </summary>
    private int mGamepage_index = 1;

    /// <summary>
    /// 页面的开始
    /// </summary>
    private int page_start = 0;
    /// <summary>
    /// 页面的结束
    /// </summary>
    private int page_end = 0;

    /// <summary>
    /// 我的视频的开始和结束
    /// </summary>
    private int Minevideo_Start = 0;
    /// <summary>
    /// Minevideo_Start and Minevideo_end are shared by the downloaded, personal and other-folder
    /// video requests, so whichever ran last is echoed back in its ShowDataCount event.
    /// </summary>
    private int Minevideo_end = 0;

    /// <summary>
    /// 我的游戏的开始和结束
    /// </summary>
    private int Minegame_Start = 0;
    /// <summary>
    /// Range stored by RequestDownloadGame and echoed back in the ReceiveDownloadGame event once
    /// the device reply arrives.
    /// </summary>
    private int Minegame_end = 0;

    /// <summary>
    /// 本地视频的开始和结束
    /// </summary>
    private int Minelocalvideo_Start = 0;
    /// <summary>
    /// Range stored by RequestLocalVideo and sent with the ReceiveLocalVideo event.
    /// </summary>
    private int Minelocalvideo_end = 0;

    /// <summary>
    /// 所有的App信息
    /// </summary>
    private Dictionary<long, AppInfo> mAllAppInfo = new Dictionary<long, AppInfo>();
    /// <summary>
    /// 所有下载的信息
    /// </summary>
    private Dictionary<long, DownloadInfo> mAllDownloadInfo = new Dictionary<long, DownloadInfo>();

    /// <summary>
    /// 所有的推荐视频数据
    /// </summary>
    private Dictionary<long, AppInfo> mAllRMVideoDataAppinfo = new Dictionary<long, AppInfo>();

    /// <summary>
    /// 所有的推荐游戏数据
    /// </summary>
    private Dictionary<long, AppInfo> mAllRMGameDataAppinfo = new Dictionary<long, AppInfo>();

    /// <summary>
    /// 所有视频的分类 方便切换app下级关系管理
    /// </summary>
    private List<Category> mAllVideoCategory = new List<Category>();
    /// <summary>
    /// 所有视频的分类 App 方便切换app下级关系管理
    /// </summary>
    private Dictionary<string, Dictionary<int, List<AppInfo>>> mAllVideoCategoryChildPage = new Dictionary<string, Dictionary<int, List<AppInfo>>>();

    /// <summary>
    /// 所有游戏的分类 方便切换app下级关系管理
    /// </summary>
    private List<Category> mAllGameCategory = new List<Category>();
    /// <summary>
    /// 所有游戏的分类 App 方便切换app下级关系管理
    /// </summary>
    private Dictionary<string, Dictionary<int, List<AppInfo>>> mAllGameCategoryChildPage = new Dictionary<string, Dictionary<int, List<AppInfo>>>();
   
    /// <summary>
    /// 所有的私人视频数据
    /// </summary>
    private Dictionary<long, AppInfo> mAllPrivateVideoDataAppinfo = new Dictionary<long, AppInfo>();

    /// <summary>
    /// 私人视频详情对应的5个推荐title
    /// </summary>
    public Dictionary<long, AppInfo> mAllDetailRecommendAppinfo = new Dictionary<long, AppInfo>();
   
    /// <summary>
    /// 私人视频详情推荐对应的id
    /// </summary>
    public long[] mPrivateDetailId = new long[5];
   
    /// <summary>
    /// 所有的下载视频
    /// </summary>
    private Dictionary<long, DownloadInfo> mAllDownloadVideo = new Dictionary<long, DownloadInfo>();

    /// <summary>
    /// 所有的下载游戏
    /// </summary>
    private Dictionary<long, DownloadInfo> mAllDownloadGame = new Dictionary<long, DownloadInfo>();

    /// <summary>
    /// 我下载的本地视频
    /// </summary>
    private Dictionary<long, DownloadInfo> mAllLocalVideo = new Dictionary<long, DownloadInfo>();

    /// <summary>
    /// 我下载的私人视频
    /// </summary>
    private Dictionary<long, DownloadInfo> mAllPersonalVideo = new Dictionary<long, DownloadInfo>();
    /// <summary>
    /// 我下载的暴风视频
    /// </summary>
    private Dictionary<long, DownloadInfo> mAllBaoFeng = new Dictionary<long, DownloadInfo>();

    /// <summary>
    /// Key of the synthetic entry that SortVideo adds to mAllDownloadVideo when the personal folder
    /// holds files; its mCompareTime of long.MaxValue puts it first in GetAllDownloadVideoInfo.
    /// </summary>
    public static readonly long PersonEnterId = -1;
    /// <summary>
    /// Key of the synthetic entry for the second scanned folder; SortVideo gives it mCompareTime
    /// long.MinValue so it sorts last.
    /// </summary>
    public static readonly long BaoFengId = -2;

    /// <summary>
    /// Store root path read in Start. Every scanned folder path is built from it by string
    /// replacement, so folder scans return 0 until Start has run.
    /// </summary>
    private static string mLocalPath = null;
    /// <summary>
    /// Folder path computed by SearchPersonVideoFloder; it is kept when a later call passes a null
    /// or empty path.
    /// </summary>
    private string LocalPersonalPath = null;
    /// <summary>
    /// Folder path computed by SearchVideoFloder; like LocalPersonalPath, it survives calls with an
    /// empty path.
    /// </summary>
    private string baoFengPath = null;

    /// <summary>
    /// Tab category arrays stay null until the matching RequestTab coroutine parses a non-null
    /// result; a failed request keeps the previous array.
    /// </summary>
    private TabCategory[] mTabVideoCategory = null;
    private TabCategory[] mTabCategoryGame = null;
    private TabCategory[] mTabCategoryPrivateVideo = null;

    /// <summary>
    /// 本地视频有多少次请求过
    /// </summary>
    private int RequestLocalVideoTime = 0;
    /// <summary>
    /// Reads the store root before anything else can scan folders, then subscribes the download and
    /// delete handlers. Each subscription here has a matching removal in OnDestroy.
    /// </summary>
    private void Start()
    {
        mLocalPath = Singleton<QuaroNo.Api.TORDEZODevice>.Instance.TORDEZOClient.GetStoreRootPath();

        NotificationCenter.Instance.AddEventHandler(AndroidEvents.AndroidReceive_DownloadProcess, OnReceiveDownloadProgress);
        NotificationCenter.Instance.AddEventHandler(AndroidEvents.AndroidReceive_DownloadFinish, OnReceiveDownloadFinish);
        NotificationCenter.Instance.AddEventHandler(AndroidEvents.AndroidReceive_BtnStateChange, OnReceiveBtnStateChange);
        NotificationCenter.Instance.AddEventHandler(DetailInfo_Wnd.DetailInfo_Events.DeleteSuccess, ReceiveDeleteSuccessBtnClick);

        NotificationCenter.Instance.AddEventHandler(MineDownLoadEvent.ReceiveAllDownloadVideo, ReceiveAllDownloadVideoFromTelvetra);
        NotificationCenter.Instance.AddEventHandler(MineDownLoadEvent.ReceiveAllDownloadGame, ReceiveAllDownloadGameFromTelvetra);

    }

    /// <summary>
    /// Removes exactly the handler pairs added in Start, so the notification center holds no
    /// delegates into a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(AndroidEvents.AndroidReceive_DownloadProcess, OnReceiveDownloadProgress);
        NotificationCenter.Instance.RemoveEventHandler(AndroidEvents.AndroidReceive_DownloadFinish, OnReceiveDownloadFinish);
        NotificationCenter.Instance.RemoveEventHandler(AndroidEvents.AndroidReceive_BtnStateChange, OnReceiveBtnStateChange);
        NotificationCenter.Instance.RemoveEventHandler(DetailInfo_Wnd.DetailInfo_Events.DeleteSuccess, ReceiveDeleteSuccessBtnClick);

        NotificationCenter.Instance.RemoveEventHandler(MineDownLoadEvent.ReceiveAllDownloadVideo, ReceiveAllDownloadVideoFromTelvetra);
        NotificationCenter.Instance.RemoveEventHandler(MineDownLoadEvent.ReceiveAllDownloadGame, ReceiveAllDownloadGameFromTelvetra);
    }

    /// <summary>
    /// 获得推荐视频
    /// </summary>
    public List<AppInfo> GetRmVideo(int start,int end,int page_index)
    {
        // The dictionary is created with the field and never reassigned in this class, so this
        // only guards against outside changes.
        if (mAllRMVideoDataAppinfo == null)
            return null;
       
        List<AppInfo> lstInfo = new List<AppInfo>();
        long[] keys = GetAllRMVideoAppinfoKeys();

        for (int k = start; k < mAllRMVideoDataAppinfo.Count && k < end; k++)
        {
            // Skips negative positions when the caller passes a negative start.
            if (k < 0 || k >= keys.Length)
                continue;
           
            if (!mAllRMVideoDataAppinfo.ContainsKey(keys[k]))
                continue;

            lstInfo.Add(mAllRMVideoDataAppinfo[keys[k]]);
        }

        return lstInfo;
    }
    /// <summary>
    /// 请求推荐视频
    /// </summary>
    public IEnumerator RequestRmdVideo(int start, int end, int page_index)
    {
        page_start = start;
        page_end = end;
        mVideopage_index = page_index;
        page = page_index;

        string host = UrlKeep.DOMAIN + "/launcher/recommends/detail?";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "VIDEO");
        pp.AddParam("page", page + "");
        pp.AddParam("rows", panorama_request);

        // The loading window is opened in its own coroutine without waiting and closed once the
        // request coroutine returns, whether or not it succeeded.
        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        // The error is only logged and processing goes on; an empty reply is caught below by the
        // data check.
        if (UnitySingleton<KOFNetManager>.Instance.GetErrCode(pp) != (int)NetCommon.CommonError.NoError)
        {
            Debug.LogError("KOFNetManager.Instance receive error ");
            // 检查网络，退出等操作内部处理了，因此调用方不需要在处理错误逻辑
        }

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        // A missing or empty reply leaves the cache and mTotalPage untouched.
        if (string.IsNullOrEmpty(data))
            yield break;

        JsonObject jasonObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);
        if (jasonObj == null || (!jasonObj.ContainsKey("apps")))
            yield break;

        string subString = jasonObj["apps"].ToString();

        bool hasMore;
        // hasMore is parsed into a local only. Both "hasMore" and "total" are read by indexer, so
        // the reply must contain them; TryParse sets mTotalPage to 0 when total is not an integer.
        bool.TryParse(jasonObj["hasMore"].ToString(), out hasMore);
        int.TryParse(jasonObj["total"].ToString(), out mTotalPage);
        AppInfo[] appinfo = null;

        Singleton<NetModelManager>.Instance.ParseAppInfoListData(subString, ref appinfo);
       
        if (appinfo == null)
            yield break;

        // Ids already in the recommended list are skipped, so requesting the same page again adds
        // nothing. A new id is first registered in mAllAppInfo as a clone, and the list stores
        // that shared instance, so every list holding the id sees the same object.
        for (int i = 0; i < appinfo.Length; i++)
        {
            if (!mAllRMVideoDataAppinfo.ContainsKey(appinfo[i].id))
            {
                if (!mAllAppInfo.ContainsKey(appinfo[i].id))
                    mAllAppInfo.Add(appinfo[i].id, appinfo[i].Clone());

                mAllRMVideoDataAppinfo.Add(appinfo[i].id, mAllAppInfo[appinfo[i].id]);
            }
        }
    }
    /// <summary>
    /// 根据数据获得推荐视频
    /// </summary>
    public AppInfo GetRmVideoAppinfoByID(long id)
    {
        if (mAllRMVideoDataAppinfo == null)
            return null;

        if (mAllRMVideoDataAppinfo.ContainsKey(id))
            return mAllRMVideoDataAppinfo[id];
        return null;
    }
    /// <summary>
    /// 获取视频数据的key
    /// </summary>
    public long[] GetAllRMVideoAppinfoKeys()
    {
        if (mAllRMVideoDataAppinfo == null)
            return null;

        long[] keys = new long[mAllRMVideoDataAppinfo.Keys.Count];
        mAllRMVideoDataAppinfo.Keys.CopyTo(keys, 0);

        return keys;
    }


    /// <summary>
    /// 获得推荐游戏
    /// </summary>
    public List<AppInfo> GetRmGame(int start, int end, int page_index)
    {
        if (mAllRMGameDataAppinfo == null)
            return null;

        long[] keys = GetAllRMGameAppinfoKeys();
        List<AppInfo> lstInfo = new List<AppInfo>();
       
        for (int k = start; k < mAllRMGameDataAppinfo.Count && k < end; k++)
        {          
            if (mAllRMGameDataAppinfo[keys[k]]==null)
                continue;

            lstInfo.Add(mAllRMGameDataAppinfo[keys[k]]);
        }

        return lstInfo;
    }

    /// <summary>
    /// 请求推荐游戏
    /// </summary>
    public IEnumerator RequestRmdGame(int start, int end, int page_index)
    {
        page_start = start;
        page_end = end;
        mGamepage_index = page_index;
        page = page_index;

        string host = UrlKeep.DOMAIN + "/launcher/recommends/detail?";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "GAME");
        pp.AddParam("page", page + "");
        pp.AddParam("rows", game_request);

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        JsonObject jasonObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);
        if (jasonObj == null || (!jasonObj.ContainsKey("apps")))
            yield break;

        string subString = jasonObj["apps"].ToString();

        bool hasMore;
        bool.TryParse(jasonObj["hasMore"].ToString(), out hasMore);
        int.TryParse(jasonObj["total"].ToString(), out mTotalPage);

        AppInfo[] appinfo = null;

        Singleton<NetModelManager>.Instance.ParseAppInfoListData(subString, ref appinfo);

        if (appinfo == null)
            yield break;

        // Same merge rule as the video cache: first sighting of an id clones it into mAllAppInfo,
        // and later requests for that id are ignored.
        for (int i = 0; i < appinfo.Length; i++)
        {
            if (!mAllRMGameDataAppinfo.ContainsKey(appinfo[i].id))
            {
                if (!mAllAppInfo.ContainsKey(appinfo[i].id))
                    mAllAppInfo.Add(appinfo[i].id, appinfo[i].Clone());

                mAllRMGameDataAppinfo.Add(appinfo[i].id, mAllAppInfo[appinfo[i].id]);
            }
        }
    }
   
    /// <summary>
    /// 根据数据获得推荐游戏
    /// </summary>
    public AppInfo GetRmGameAppinfoByID(long id)
    {
        // Returns null until RequestRmdGame has stored the id.
        if (mAllRMGameDataAppinfo == null)
            return null;

        if (mAllRMGameDataAppinfo.ContainsKey(id))
            return mAllRMGameDataAppinfo[id];
        return null;
    }
    /// <summary>
    /// 获取游戏数据的key
    /// </summary>
    public long[] GetAllRMGameAppinfoKeys()
    {
        // Snapshot of the recommended game keys, used by GetRmGame to turn positions into ids.
        if (mAllRMGameDataAppinfo == null)
            return null;

        long[] keys = new long[mAllRMGameDataAppinfo.Keys.Count];
        mAllRMGameDataAppinfo.Keys.CopyTo(keys, 0);

        return keys;
    }

    /// <summary>
    /// 前往视频的数据
    /// </summary>
    /// <returns>需要展示的数据</returns>
    public List<Category> RequestVideoCategory()
    {
        return mAllVideoCategory;
    }

    /// <summary>
    /// 请求视频的分类
    /// </summary>
    public IEnumerator RequestCategoryVideo()
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/index";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "VIDEO");

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);

        if (jsonObject.ContainsKey("categories"))
        {
            data = jsonObject["categories"].ToString();
            data = "0:" + data;
        }
        else
        {
            yield break;
        }
      
        NetModelManager.CategoryJasonData jasonData = new NetModelManager.CategoryJasonData();

        Singleton<NetModelManager>.Instance.ParseCategoryData(data, ref jasonData);

        // A failed parse leaves AllCategory null and keeps the previous categories.
        if (jasonData.AllCategory == null)
            yield break;

        // Cleared only after a successful parse, so the list is never emptied by a failed request.
        mAllVideoCategory.Clear();

        for (int i = 0; i < jasonData.AllCategory.Length; i++)
        {
            Category category = jasonData.AllCategory[i];

            // Each app inside a category is swapped for the shared instance from mAllAppInfo,
            // cloning it there on first sight, so category views and other lists share one object
            // per id.
            for (int k = 0; k < category.apps.Length; k++)
            {
                if (!mAllAppInfo.ContainsKey(category.apps[k].id))
                    mAllAppInfo.Add(category.apps[k].id, category.apps[k].Clone());

                category.apps[k] = mAllAppInfo[category.apps[k].id];                
            }

            mAllVideoCategory.Add(category);
        }
    }

    /// <summary>
    /// 获取视频分类数量
    /// </summary>
    public int GetAllVideoCategoryCount()
    {
        if (mAllVideoCategory == null)
            return 0;

        return mAllVideoCategory.Count;       
    }

    /// <summary>
    /// 根据下标获得视频分类
    /// </summary>
    public Category GetVideoCategoryAppinfoIosByIndex(int index)
    {
        if (mAllVideoCategory == null || index < 0)
            return null;

        if (index >= mAllVideoCategory.Count)
            return null;

        return mAllVideoCategory[index];
    }

    /// <summary>
    /// 获得相应的二级子分类的第一页数据
    /// </summary>
    /// <returns>需要展示的数据</returns>
    public List<AppInfo> RequestChildVideo(string category, int page)
    {
        return GetVideoCategoryOnePageInfor(category, page);
    }

    /// <summary>
    /// 请求二级分类
    /// </summary>
    public IEnumerator RequestCategoryChildVideo(string category, int page,string type="VIDEO")
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/detail";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", type);
        pp.AddParam("category", category);
        pp.AddParam("page", page.ToString());
        pp.AddParam("rows", panorama_request);

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        data = "0:" + data;

        NetModelManager.JasonData jasonData = new NetModelManager.JasonData();

        Singleton<NetModelManager>.Instance.ParseData(data, ref jasonData);
        mTotalPage = jasonData.totlePage;

        // Reuses the category's existing page map so earlier pages stay when a new one is added.
        Dictionary<int, List<AppInfo>> mAllPage = null;

        if (mAllVideoCategoryChildPage.ContainsKey(category))
            mAllPage = mAllVideoCategoryChildPage[category];
        else
            mAllPage = new Dictionary<int, List<AppInfo>>();

        if (!mAllPage.ContainsKey(page))
        {
            List<AppInfo> onePageInfo = new List<AppInfo>();

            // A null app list ends the coroutine before anything is stored, so a category seen for
            // the first time is not registered with an empty map.
            if (jasonData.AllAppInfo == null)
                yield break;

            // Each app is stored in the page as the shared mAllAppInfo instance, cloning it there
            // on first sight.
            for (int k = 0; k < jasonData.AllAppInfo.Length; k++)
            {
                if (!mAllAppInfo.ContainsKey(jasonData.AllAppInfo[k].id))
                    mAllAppInfo.Add(jasonData.AllAppInfo[k].id, jasonData.AllAppInfo[k].Clone());

                onePageInfo.Add(mAllAppInfo[jasonData.AllAppInfo[k].id]);
            }

            mAllPage.Add(page, onePageInfo);
        }

        // Registers the page map for a new category. For a known category it assigns the same map
        // it already held.
        if (!mAllVideoCategoryChildPage.ContainsKey(category))
            mAllVideoCategoryChildPage.Add(category, mAllPage);
        else
            mAllVideoCategoryChildPage[category] = mAllPage;


    }

    /// <summary>
    /// 获取某个父类下作品数量
    /// </summary>
    public int GetVideoCategoryPageCount(string category)
    {
        if (mAllVideoCategoryChildPage == null || string.IsNullOrEmpty(category))
            return 0;

        if (mAllVideoCategoryChildPage.ContainsKey(category))
        {
            Dictionary<int, List<AppInfo>> keyCategory = mAllVideoCategoryChildPage[category];
            return keyCategory.Keys.Count;
        }

        return 0;
    }

    /// <summary>
    ///获取视频二级类的一页数据
    /// </summary>
    public List<AppInfo> GetVideoCategoryOnePageInfor(string category, int page)
    {
        if (mAllVideoCategoryChildPage == null || string.IsNullOrEmpty(category) || page < 0)
            return null;

        if (mAllVideoCategoryChildPage.ContainsKey(category))
        {
            Dictionary<int, List<AppInfo>> keyCategory = mAllVideoCategoryChildPage[category];

            if (keyCategory.ContainsKey(page))
                return keyCategory[page];
        }

        return null;
    }
  

    /// <summary>
    /// 请求游戏分类一级
    /// </summary>
    public IEnumerator RequestCategoryGame()
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/index";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "GAME");

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);
        if (jsonObject.ContainsKey("categories"))
        {
            data = jsonObject["categories"].ToString();
            data = "0:" + data;
        }
        else
        {
            yield break;
        }

        NetModelManager.CategoryJasonData jasonData = new NetModelManager.CategoryJasonData();

        Singleton<NetModelManager>.Instance.ParseCategoryData(data, ref jasonData);

        if (jasonData.AllCategory == null)
            yield break;

        // Cleared only after parsing succeeded, so a failed request leaves the previous categories
        // visible.
        mAllGameCategory.Clear();

        for (int i = 0; i < jasonData.AllCategory.Length; i++)
        {
            Category category = jasonData.AllCategory[i];

            for (int k = 0; k < category.apps.Length; k++)
            {
                if (!mAllAppInfo.ContainsKey(category.apps[k].id))
                    mAllAppInfo.Add(category.apps[k].id, category.apps[k].Clone());

                category.apps[k] = mAllAppInfo[category.apps[k].id];
            }

            mAllGameCategory.Add(category);
        }

    }

    /// <summary>
    /// 前往游戏的数据
    /// </summary>
    /// <returns>需要展示的数据</returns>
    public List<Category> RequestGameCategory()
    {
        return mAllGameCategory;
    }

    /// <summary>
    /// 获取游戏分类数量
    /// </summary>
    public int GetAllGameCategoryCount()
    {
        if (mAllGameCategory == null)
            return 0;

        return mAllGameCategory.Count;        
    }


    /// <summary>
    /// 根据下标获得游戏分类
    /// </summary>
    public Category GetGameCategoryInfoByIndex(int index)
    {
        if (mAllGameCategory == null || index < 0)
            return null;

        if (mAllGameCategory.Count <= index)
            return null;

        return mAllGameCategory[index];
    }

    

    /// <summary>
    /// 请求二级分类
    /// </summary>
    public IEnumerator RequestCategoryChildGame(string category, int page)
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/detail";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "GAME");
        pp.AddParam("category", category);
        pp.AddParam("page", page.ToString());
        pp.AddParam("rows", game_request);

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        data = "0:" + data;

        NetModelManager.JasonData jasonData = new NetModelManager.JasonData();

        Singleton<NetModelManager>.Instance.ParseData(data, ref jasonData);
        mTotalPage = jasonData.totlePage;

        Dictionary<int, List<AppInfo>> mAllPage=null;

        if (mAllGameCategoryChildPage.ContainsKey(category))
            mAllPage = mAllGameCategoryChildPage[category];
        else
            mAllPage = new Dictionary<int, List<AppInfo>>();

        if (!mAllPage.ContainsKey(page))
        {
            List<AppInfo> onePageInfo = new List<AppInfo>();

            // A null app list ends the coroutine before the page or a new category map is stored.
            if (jasonData.AllAppInfo == null)
                yield break;

            for (int k = 0; k < jasonData.AllAppInfo.Length; k++)
            {
                if (!mAllAppInfo.ContainsKey(jasonData.AllAppInfo[k].id))
                    mAllAppInfo.Add(jasonData.AllAppInfo[k].id, jasonData.AllAppInfo[k].Clone());

                onePageInfo.Add(mAllAppInfo[jasonData.AllAppInfo[k].id]);
            }

            mAllPage.Add(page, onePageInfo);
        }

        if (!mAllGameCategoryChildPage.ContainsKey(category))
            mAllGameCategoryChildPage.Add(category, mAllPage);
        else
            mAllGameCategoryChildPage[category] = mAllPage;

    }

    /// <summary>
    /// 获得相应的二级子分类的第一页数据
    /// </summary>
    /// <returns>需要展示的数据</returns>
    public List<AppInfo> RequestChildGame(string category, int page)
    {
        return GetGameCategoryOnePageInfor(category, page);
    }

    /// <summary>
    /// 获取游戏二级类的数量
    /// </summary>
    public int GetGameCategoryOnePageNum(string category, int page)
    {
        if (mAllGameCategoryChildPage == null || string.IsNullOrEmpty(category) || page < 0)
            return 0;

        if (mAllGameCategoryChildPage.ContainsKey(category))
        {
            Dictionary<int, List<AppInfo>> keyCategory = mAllGameCategoryChildPage[category];

            if (keyCategory.ContainsKey(page))
            {
                return keyCategory[page].Count;
            }
        }

        return 0;
    }

    /// <summary>
    ///  获取游戏二级类的一页数据
    /// </summary>
    public List<AppInfo> GetGameCategoryOnePageInfor(string category, int page)
    {
        if (mAllGameCategoryChildPage == null || string.IsNullOrEmpty(category) || page < 0)
            return null;

        if (mAllGameCategoryChildPage.ContainsKey(category))
        {
            Dictionary<int, List<AppInfo>> keyCategory = mAllGameCategoryChildPage[category];

            if (keyCategory.ContainsKey(page))
                return keyCategory[page];
        }

        return null;
    }


    /// <summary>
    /// 获得私密片源视频
    /// </summary>
    public List<AppInfo> GetPrivateVideo(int start, int end, int page_index)
    {
        if (mAllPrivateVideoDataAppinfo == null)
            return null;

        List<AppInfo> lstInfo = new List<AppInfo>();
        long[] keys = GetAllPrivateVideoAppinfoKeys();

        for (int k = start; k < mAllPrivateVideoDataAppinfo.Count && k < end; k++)
        {
            if (!mAllPrivateVideoDataAppinfo.ContainsKey(keys[k]))
                continue;

            lstInfo.Add(mAllPrivateVideoDataAppinfo[keys[k]]);
        }

        return lstInfo;
    }

    /// <summary>
    /// 请求视频
    /// </summary>
    public IEnumerator RequestPrivatedVideo(int start, int end, int page_index)
    {
        page_start = start;
        page_end = end;
        mVideopage_index = page_index;
        page = page_index;

        string host = UrlKeep.DOMAIN + "/launcher/applists/detail?";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "VIDEO_2D");
        pp.AddParam("page", page + "");
        pp.AddParam("rows", movie_request);

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        JsonObject jasonObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);
        if (jasonObj == null || (!jasonObj.ContainsKey("apps")))
            yield break;

        string subString = jasonObj["apps"].ToString();

        bool hasMore;
        bool.TryParse(jasonObj["hasMore"].ToString(), out hasMore);
        int.TryParse(jasonObj["total"].ToString(), out mTotalPage);
        AppInfo[] appinfo = null;

        Singleton<NetModelManager>.Instance.ParseAppInfoListData(subString, ref appinfo);

        if (appinfo == null)
            yield break;

        // Skips ids already in the private cache; new ones are registered in mAllAppInfo first and
        // the private list keeps the shared instance.
        for (int i = 0; i < appinfo.Length; i++)
        {
            if (!mAllPrivateVideoDataAppinfo.ContainsKey(appinfo[i].id))
            {
                if (!mAllAppInfo.ContainsKey(appinfo[i].id))
                    mAllAppInfo.Add(appinfo[i].id, appinfo[i].Clone());

                mAllPrivateVideoDataAppinfo.Add(appinfo[i].id, mAllAppInfo[appinfo[i].id]);
            }
        }
    }

    /// <summary>
    /// 请求私人视频二级分类
    /// </summary>
    public IEnumerator RequestPrivatedChildVideo(string category, int page)
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/detail";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "VIDEO_2D");
        pp.AddParam("category", category);
        pp.AddParam("page", page.ToString());
        pp.AddParam("rows", movie_request);

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        data = "0:" + data;

        NetModelManager.JasonData jasonData = new NetModelManager.JasonData();

        Singleton<NetModelManager>.Instance.ParseData(data, ref jasonData);
        mTotalPage = jasonData.totlePage;

        Dictionary<int, List<AppInfo>> mAllPage = null;

        if (mAllVideoCategoryChildPage.ContainsKey(category))
            mAllPage = mAllVideoCategoryChildPage[category];
        else
            mAllPage = new Dictionary<int, List<AppInfo>>();

        // When the page number is already cached, its apps are not added to the private list
        // again.
        if (!mAllPage.ContainsKey(page))
        {
            List<AppInfo> onePageInfo = new List<AppInfo>();

            if (jasonData.AllAppInfo == null)
                yield break;

            for (int k = 0; k < jasonData.AllAppInfo.Length; k++)
            {
                // An app first loaded from another list joins the private list with its cached
                // AppInfo.
                if (!mAllAppInfo.ContainsKey(jasonData.AllAppInfo[k].id))
                {
                    mAllAppInfo.Add(jasonData.AllAppInfo[k].id, jasonData.AllAppInfo[k].Clone());
                }            
                if (!mAllPrivateVideoDataAppinfo.ContainsKey(jasonData.AllAppInfo[k].id))
                    mAllPrivateVideoDataAppinfo.Add(jasonData.AllAppInfo[k].id, mAllAppInfo[jasonData.AllAppInfo[k].id]);

                onePageInfo.Add(mAllAppInfo[jasonData.AllAppInfo[k].id]);
            }

            mAllPage.Add(page, onePageInfo);
        }

        if (!mAllVideoCategoryChildPage.ContainsKey(category))
            mAllVideoCategoryChildPage.Add(category, mAllPage);
        else
            mAllVideoCategoryChildPage[category] = mAllPage;
      



        // Reads the page stored above or cached earlier; an empty page ends here, otherwise the
        // first entry is logged.
        if (mAllPage[page].Count == 0)
            yield break;

        UIDebug.Log(mAllPage[page][0]);
        UIDebug.Log(mAllPage[page][0].id);
    }

    /// <summary>
    /// 请求私人视频详情界面的推荐界面
    /// </summary>
    public IEnumerator RequestPrivatedRecommDetail(long id)
    {
        string host = UrlKeep.DOMAIN + "/app/recommend/"+id+"?";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("count", 5);

        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<Loading_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot")));
        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<Loading_Wnd>();

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);
        if (string.IsNullOrEmpty(data))
            yield break;
     
        AppInfo[] mAppinfo = null;
        Singleton<NetModelManager>.Instance.ParseAppInfoListData(data, ref mAppinfo);

        if (mAppinfo == null)
            yield break;

        // Only the slots covered by the reply are overwritten: with 3 results, slots 0 to 2 get
        // the new ids and slots 3 and 4 keep the ids from an earlier request.
        for (int i = 0; i < mPrivateDetailId.Length && i < mAppinfo.Length;i++)
            mPrivateDetailId[i] = mAppinfo[i].id;

        // Cleared only after a non-null parse, so a failed request keeps the previous
        // recommendations.
        mAllDetailRecommendAppinfo.Clear();

        for (int i = 0; i < mAppinfo.Length; i++)
        {
            // Uses Add, so a reply listing the same id twice throws on the second one.
            // SaveDownloadInfo keeps an existing record for an id, so a converted record is stored
            // only the first time that id is seen.
            mAllDetailRecommendAppinfo.Add(mAppinfo[i].id,mAppinfo[i].Clone());
            SaveDownloadInfo(mAppinfo[i].ConvertToDownLoadInfo());
        }
    }

    /// <summary>
    /// 根据数据获得私人视频视频
    /// </summary>
    public AppInfo GetPrivateVideoAppinfoByID(long id)
    {
        if (mAllPrivateVideoDataAppinfo == null)
            return null;

        if (mAllPrivateVideoDataAppinfo.ContainsKey(id))
            return mAllPrivateVideoDataAppinfo[id];
        return null;
    }
    /// <summary>
    /// 获取私人数据的key
    /// </summary>
    public long[] GetAllPrivateVideoAppinfoKeys()
    {
        if (mAllPrivateVideoDataAppinfo == null)
            return null;

        long[] keys = new long[mAllPrivateVideoDataAppinfo.Keys.Count];
        mAllPrivateVideoDataAppinfo.Keys.CopyTo(keys, 0);

        return keys;
    }

    /// <summary>
    /// 总个数
    /// </summary>
    /// <returns></returns>
    public int GetTotalPage()
    {
        return mTotalPage;
    }

    /// <summary>
    /// 通过id获得app
    /// </summary>
    public DownloadInfo GetDownloadInfoByID(long id)
    {
        if (mAllDownloadInfo.ContainsKey(id))
            return mAllDownloadInfo[id];

        return null; 
    }

    /// <summary>
    /// 通过id获得app
    /// </summary>
    public AppInfo GetAppInfoByID(long id)
    {
        if (mAllAppInfo.ContainsKey(id))
            return mAllAppInfo[id];

        return null;
    }
    /// <summary>
    /// Only the first record saved for an id is kept, and later saves with the same id are ignored.
    /// The state handlers therefore always change that first instance, wherever it came from.
    /// </summary>
    public void SaveDownloadInfo(DownloadInfo info)
    {
        if(!mAllDownloadInfo.ContainsKey(info.mId))
            mAllDownloadInfo.Add(info.mId, info);       
    }

    /// <summary>
    /// 收到下载程度的消息
    /// </summary>
    private void OnReceiveDownloadProgress(object obj, System.EventArgs args,ref bool isIntercept)
    {
        // Unity's overloaded equality makes this==null true for a destroyed component, so late
        // notifications do nothing.
        if (this == null || transform == null)
            return;

        ObjectParamArgs<ButtonState> param = args as ObjectParamArgs<ButtonState>;
        if (param == null)
            return;

        if (mStateDic.ContainsKey(param.mParam.mID))
            mStateDic[param.mParam.mID] = param.mParam;
        else
            mStateDic.Add(param.mParam.mID, param.mParam);

       
        CancelInvoke("DataCahceSaveDownloadData");
        Invoke("DataCahceSaveDownloadData", 2);
    }
    /// <summary>
    /// 收到下载完成消息
    /// </summary>
    private void OnReceiveDownloadFinish(object obj, System.EventArgs args,ref bool isIntercept)
    {
        if (this == null || transform == null)
            return;

        ObjectParamArgs<ButtonState> param = args as ObjectParamArgs<ButtonState>;
        if (param == null)
            return;

        long id = param.mParam.mID;

        DownloadInfo info = GetDownloadInfoByID(id);

       
        if(info!=null&&!string.IsNullOrEmpty(info.mApkType))
        {
            // The video test runs first, so a type string containing both the video and game
            // markers is treated as a video.
            if (info.mApkType.Contains(GlobalDefine.TYPE_VIDEO))
            {
                info.mStatus = 5;
                info.mIfDownLoadedFinishd = true;
            }
                
            else if (info.mApkType.Contains(GlobalDefine.TYPE_GAME))
            {
                info.mStatus = 4;
                info.mIfDownLoadedFinishd = true;
            }
              

            if (mStateDic.ContainsKey(id))
                mStateDic.Remove(id);

        }
    }


    /// <summary>
    /// 按键状态发生变化
    /// </summary>
    private void OnReceiveBtnStateChange(object obj, System.EventArgs args, ref bool isIntercept)
    {
        if (this == null || transform == null)
            return;

        ObjectParamArgs<ButtonState> param = args as ObjectParamArgs<ButtonState>;
        if (param == null)
            return;

        long id = param.mParam.mID;

        Debug.Log("OnReceiveBtnStateChange : " + id);

        // A string with no colon, or with more than one, does not give exactly two parts and is
        // ignored.
        string[] infos = param.mParam.mButtonState.Split(':');
        if (infos.Length == 2)
        {
            // 右下角按键状态设为正确状态
            DownloadInfo info = GetDownloadInfoByID(id);
            if (info == null)
                return;

            string state = infos[1].ToUpper();
            state = state.Trim();
            state = state.Replace(" ", string.Empty);

            // Known labels map to statuses 0 to 5, using the same 4 and 5 as the finish handler.
            // Any unknown label falls to the default and resets the status to 0.
            switch (state)
            {
                case "下载":
                    {
                        info.mStatus = 0;
                        break;
                    }
                case "继续":
                    {
                        info.mStatus = 2;
                        break;
                    }
                case "暂停":
                    {
                        info.mStatus = 3;

                        break;
                    }
                case "等待WIFI":
                    {
                        info.mStatus = 1;

                        break;
                    }
                case "等待空间":
                    {
                        info.mStatus = 1;

                        break;
                    }
                case "打开":
                    {
                        info.mStatus = 5;

                        break;
                    }
                case "安装":
                    {
                        info.mStatus = 4;

                        break;
                    }
                default:
                    {
                        info.mStatus = 0;

                        break;
                    }
            }
        }

    }
    /// <summary>
    /// 更新数据
    /// </summary>
    private void DataCahceSaveDownloadData()
    {
        if (mStateDic == null)
            return;

        foreach (long id in mStateDic.Keys)
        {
            ButtonState state = mStateDic[id];

            DownloadInfo info = GetDownloadInfoByID(state.mID);
            if (info == null)
                continue;

            if (info.mStatus == 0)
                continue;

            info.mCurrentBytes = (int)state.mCurBytes;
            info.mTotalBytes = (int)state.mTotalBytes;
        }
    }

    /// <summary>
    /// Static, so the pending progress states are shared by all instances of the component and
    /// outlive any one of them.
    /// </summary>
    private static Dictionary<long, ButtonState> mStateDic = new Dictionary<long, ButtonState>();

    /// <summary>
    /// 删除按键接收的信息
    /// </summary>
    private void ReceiveDeleteSuccessBtnClick(object sender, System.EventArgs args, ref bool intercept)
    {
        if ((this == null) && args == null)
            return;

        var objparam = args as ObjectParamArgs<long>;

        if (objparam == null)
            return;

        DownloadInfo info = GetDownloadInfoByID(objparam.mParam);

        if (info != null)
        {
            info.mStatus = 0;
            info.mCurrentBytes = 0;
        }
    }

    /// <summary>
    /// 请求已下载的视频
    /// </summary>
    public void RequestDownloadVideo(int start, int end)
    {
        Minevideo_Start = start;
        Minevideo_end = end;

        if (Minevideo_end > 9)
            GetVideoData(mAllDownloadVideo.Count);
        else
            Singleton<QuaroNo.Api.TORDEZODevice>.Instance.TORDEZOClient.GetVideo(TelveTraProject.receiveClassName, "ReceiveDownloadVideo");
    }

    /// <summary>
    /// 请求个人视频
    /// </summary>
    public void RequestPersonVideo(int start, int end)
    {
        Minevideo_Start = start;
        Minevideo_end = end;
     

        // mLocalPath is passed as is; SearchPersonVideoFloder derives the actual folder from it.
        SearchPersonVideoFloder(mLocalPath);

        mTotalPage = mAllPersonalVideo.Count;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceivePersonVideo, new ShowDataCount(Minevideo_Start, Minevideo_end, mAllPersonalVideo.Count), true);
    }

    /// <summary>
    /// 获取个人视频自己拥有的key
    /// </summary>
    /// <returns></returns>
    public long[] GetAllPersonalVideoInfo()
    {
        if (mAllPersonalVideo == null)
            return null;

        long[] keys = new long[mAllPersonalVideo.Keys.Count];
        mAllPersonalVideo.Keys.CopyTo(keys, 0);

        return keys;
    }
    /// <summary>
    /// 根据key 获取个人视频下载app
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public DownloadInfo GetPersonalVideoInfoByID(long id)
    {
        if (mAllPersonalVideo == null)
            return null;

        if (mAllPersonalVideo.ContainsKey(id))
            return mAllPersonalVideo[id];

        return null;
    }

    /// <summary>
    /// 请求暴风视频
    /// </summary>
    public void RequestBaoFengVideo(int start, int end)
    {
        Minevideo_Start = start;
        Minevideo_end = end;


        SearchVideoFloder(mLocalPath);

        mTotalPage = mAllBaoFeng.Count;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveBaoFengVideo, new ShowDataCount(Minevideo_Start, Minevideo_end, mAllBaoFeng.Count), true);
    }
    /// <summary>
    /// 获取暴风视频自己拥有的key
    /// </summary>
    /// <returns></returns>
    public long[] GetAllBaoFengVideoInfo()
    {
        if (mAllBaoFeng == null)
            return null;

        long[] keys = new long[mAllBaoFeng.Keys.Count];
        mAllBaoFeng.Keys.CopyTo(keys, 0);

        return keys;
    }
    /// <summary>
    /// 根据key 获取暴风视频下载app
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public DownloadInfo GetBaoFengVideoInfoByID(long id)
    {
        if (mAllBaoFeng == null)
            return null;

        if (mAllBaoFeng.ContainsKey(id))
            return mAllBaoFeng[id];

        return null;
    }

    /// <summary>
    /// 收到下载视频数据
    /// </summary>
    public void ReceiveAllDownloadVideoFromTelvetra(object sender, System.EventArgs args, ref bool intercept)
    {
        if (args == null)
            return;

        var objparam = args as ObjectParamArgs<string>;
         string jason = objparam.mParam;
        if (string.IsNullOrEmpty(jason))
            return;

        NetModelManager.JasonDataDownloadInfo mInfo = new NetModelManager.JasonDataDownloadInfo();

        Singleton<NetModelManager>.Instance.ParseDownloadData(jason, ref mInfo);

        if (mInfo.AllDonwnloadInfo != null)
        {
            DownloadInfo download = null;

            for (int i = 0; i < mInfo.AllDonwnloadInfo.Length; i++)
            {
                download = mInfo.AllDonwnloadInfo[i];

                if (!mAllDownloadVideo.ContainsKey(download.mId))
                {
                    mAllDownloadVideo.Add(download.mId, download);
                    SaveDownloadInfo(download);
                }
            }
        }

        // Runs even when parsing produced nothing, so the synthetic folder entries are still
        // refreshed.
        SortVideo();

        GetVideoData(mAllDownloadVideo.Count);
    }

    /// <summary>
    /// Rebuilds mAllDownloadVideo: the personal-folder entry if that folder has files, then the
    /// existing records with non-deleted ones before deleted ones, then the second-folder entry.
    /// Both folder scans also refresh their own caches as a side effect.
    /// </summary>
    private void SortVideo()
    {
        List<DownloadInfo> infos = new List<DownloadInfo>();

        // The keys come back ordered by mCompareTime descending, so the delete-flag sort below
        // starts from that order.
        long[] tem = GetAllDownloadVideoInfo();
        if (tem != null)
        {
            for (int i = 0; i < tem.Length; i++)
            {
                DownloadInfo de = new DownloadInfo();
                de = GetDownloadVideoInfoByID(tem[i]);
                infos.Add(de);
            }
        }

        //排序
        infos.Sort((left, right) => {return SortByDelete(left, right);});

        // Cleared after the records were copied into infos. The synthetic entries from an earlier
        // call are in infos too, but the ContainsKey checks keep each id once.
        mAllDownloadVideo.Clear();

        if (SearchPersonVideoFloder(mLocalPath) > 0)
        {

            if (!mAllDownloadVideo.ContainsKey(PersonEnterId))
            {
                DownloadInfo info = new DownloadInfo();
                info.mTitle = "私人全景视频";
                info.mId = PersonEnterId;
                info.mAddress = string.Empty;
                info.mApkType = GlobalDefine.TYPE_VIDEO;
                info.mStatus = 5;
                // long.MaxValue puts this entry first when GetAllDownloadVideoInfo sorts by
                // mCompareTime.
                info.mCompareTime = long.MaxValue;
                mAllDownloadVideo.Add(PersonEnterId, info);
                SaveDownloadInfo(info);
            }
        }


        for (int i = 0; i < infos.Count; i++)
        {
            DownloadInfo video = infos[i];

            if (!mAllDownloadVideo.ContainsKey(video.mId))
            {
                mAllDownloadVideo.Add(video.mId, video);
            }
        }

        if (mLocalPath != null)
        {
            // The scan path is built by replacing "tordezo" with another folder name, which relies on
            // the store root path containing "tordezo"; every occurrence is replaced.
            string LocalStr = mLocalPath.Replace("tordezo", "mojing/download/comein");

            if (SearchVideoFloder(LocalStr) > 0)
            {
                if (!mAllDownloadVideo.ContainsKey(BaoFengId))
                {
                    DownloadInfo info = new DownloadInfo();
                    info.mTitle = "其他视频";
                    info.mId = BaoFengId;
                    info.mAddress = string.Empty;
                    info.mApkType = GlobalDefine.TYPE_VIDEO;
                    info.mStatus = 5;
                    // long.MinValue puts this entry last in GetAllDownloadVideoInfo's descending
                    // order.
                    info.mCompareTime = long.MinValue;
                    mAllDownloadVideo.Add(BaoFengId, info);
                    SaveDownloadInfo(info);
                }
            }
        }
        infos.Clear();
        infos = null;
    }


    /// <summary>
    /// 查询个人视频文件夹
    /// </summary>
    /// <param name="path"></param>
    private int SearchPersonVideoFloder(string path)
    {
        // A null or empty path keeps the folder computed by an earlier call; if there was none,
        // the scan returns 0.
        if (!string.IsNullOrEmpty(path))
            LocalPersonalPath = path.Replace("tordezo", "私人全景视频");

        if (string.IsNullOrEmpty(LocalPersonalPath))
            return 0;

        DirectoryInfo folder = new DirectoryInfo(LocalPersonalPath);

        if (!folder.Exists)
        {
            // A newly created folder is empty, so the scan then returns 0.
            folder.Create();
        }

        FileInfo[] files = folder.GetFiles();

        if (files == null)
            return 0;

        if (files.Length == 0)
            return 0;

        //放入所有内部的名字
        for (int i = 0; i < files.Length; i++)
        {
            DownloadInfo download = new DownloadInfo();
            download.mTitle = files[i].Name;
            // The id is the file length, so two files of the same size share an id. For example,
            // two 100-byte files return 2, but only the first is cached and saved.
            download.mId = files[i].Length;
            download.mAddress = files[i].FullName;
            download.mApkType = GlobalDefine.TYPE_VIDEO;
            download.mStatus = 5;
            download.mDeleted = true;

            // Files already cached by size are skipped, and entries are never removed, so files
            // deleted from disk stay in the cache.
            if (!mAllPersonalVideo.ContainsKey(download.mId))
            {
                mAllPersonalVideo.Add(download.mId, download);
                SaveDownloadInfo(download);
            }
        }

        return files.Length;
    }

    /// <summary>
    /// 查询暴风视频文件夹
    /// </summary>
    /// <param name="path"></param>
    private int SearchVideoFloder(string path)
    {
        if (!string.IsNullOrEmpty(path))
            baoFengPath = path.Replace("tordezo", "mojing/download/comein");

        if (string.IsNullOrEmpty(baoFengPath))
            return 0;

        DirectoryInfo folder = new DirectoryInfo(baoFengPath);

        if (!folder.Exists)
        {
            folder.Create();
        }

        FileInfo[] files = folder.GetFiles();

        if (files == null)
            return 0;

        if (files.Length == 0)
            return 0;

        //放入所有内部的名字
        for (int i = 0; i < files.Length; i++)
        {
            DownloadInfo download = new DownloadInfo();
            download.mTitle = files[i].Name;
            download.mId = files[i].Length;
            download.mAddress = files[i].FullName;
            download.mApkType = GlobalDefine.TYPE_VIDEO;
            download.mStatus = 5;
            download.mDeleted = true;

            if (!mAllBaoFeng.ContainsKey(download.mId))
            {
                mAllBaoFeng.Add(download.mId, download);
                SaveDownloadInfo(download);
            }
        }

        return files.Length;
    }

    /// <summary>
    /// 获取已下载视频key
    /// </summary>
    public long[] GetAllDownloadVideoInfo()
    {
        if (mAllDownloadVideo == null)
            return null;

        long[] keys = new long[mAllDownloadVideo.Keys.Count];
        mAllDownloadVideo.Keys.CopyTo(keys, 0);

        List<DownloadInfo> infos = new List<DownloadInfo>();

        //处理
        if (keys != null)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                DownloadInfo down = new DownloadInfo();
                down = GetDownloadVideoInfoByID(keys[i]);
                infos.Add(down);
            }
        }

        infos.Sort((left, right) => { return SortByCompareTime(left, right); });
        // Overwrites the key array in sorted order; it has the same length as infos because both
        // come from the same dictionary.
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = infos[i].mId;
        }

        infos.Clear();
        infos = null;

        return keys;
    }

    /// <summary>
    /// Comparer that puts records with mDeleted false before those with it true; two records with
    /// the same flag compare equal.
    /// </summary>
    private int SortByDelete(DownloadInfo left, DownloadInfo right)
    {
        if (left.mDeleted && !right.mDeleted)
        {
            return 1;
        }
        else if (left.mDeleted && right.mDeleted)
        {
            return 0;
        }
        else if (!left.mDeleted && !right.mDeleted)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Descending comparer: a larger mCompareTime sorts earlier, and equal values compare as 0.
    /// </summary>
    private int SortByCompareTime(DownloadInfo left, DownloadInfo right)
    {
        if (left.mCompareTime > right.mCompareTime)
            return -1;
        else if (left.mCompareTime == right.mCompareTime)
            return 0;
        else
            return 1;
    }

    /// <summary>
    /// 通过key获取一个下载的视频
    /// </summary>
    public DownloadInfo GetDownloadVideoInfoByID(long id)
    {
        if (mAllDownloadVideo == null)
            return null;

        if (mAllDownloadVideo.ContainsKey(id))
            return mAllDownloadVideo[id];

        return null;
    }
    /// <summary>
    /// 根据ID删除下载视频数据
    /// </summary>
    public void RemoveDownloadVideoInfoByID(long id)
    {
        if (mAllDownloadVideo == null)
            return;

        if (mAllDownloadVideo.ContainsKey(id))
            mAllDownloadVideo.Remove(id);
    }

    /// <summary>
    /// 获得服务器数据
    /// </summary>
    private void GetVideoData(int count = 100)
    {
        mTotalPage = mAllDownloadVideo.Count;

        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveDownloadVideo, new ShowDataCount(Minevideo_Start, Minevideo_end, count), true);    
    }

    /// <summary>
    /// 请求下载的游戏数据
    /// </summary>
    public void RequestDownloadGame(int start, int end)
    {
        Minegame_Start = start;
        Minegame_end = end;

        Singleton<QuaroNo.Api.TORDEZODevice>.Instance.TORDEZOClient.GetGame(TelveTraProject.receiveClassName, "ReceiveDownloadGame");
    }

    /// <summary>
    /// 收到下载游戏数据
    /// </summary>
    public void ReceiveAllDownloadGameFromTelvetra(object sender, System.EventArgs args, ref bool intercept)
    {
        if (args == null)
            return;

        var objparam = args as ObjectParamArgs<string>;
        string jason = objparam.mParam;
        if (string.IsNullOrEmpty(jason))
            return;

        NetModelManager.JasonDataDownloadInfo mInfo = new NetModelManager.JasonDataDownloadInfo();

        Singleton<NetModelManager>.Instance.ParseDownloadData(jason, ref mInfo);

        if (mInfo.AllDonwnloadInfo != null)
        {
            DownloadInfo download = null;

            for (int i = 0; i < mInfo.AllDonwnloadInfo.Length; i++)
            {
                download = mInfo.AllDonwnloadInfo[i];

                if (!mAllDownloadGame.ContainsKey(download.mId))
                {
                    mAllDownloadGame.Add(download.mId, download);
                    SaveDownloadInfo(download);
                }
            }
        }
        GetGamesData(mAllDownloadGame.Count);
    }

    /// <summary>
    /// 获得游戏数据
    /// </summary>
    private void GetGamesData(int count = 100)
    {
        mTotalPage = mAllDownloadGame.Count;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveDownloadGame, new ShowDataCount(Minegame_Start, Minegame_end, count), true);

    }

    /// <summary>
    /// 获取已下载游戏key
    /// </summary>
    public long[] GetAllDownloadGameInfo()
    {
        if (mAllDownloadGame == null)
            return null;

        long[] keys = new long[mAllDownloadGame.Keys.Count];
        mAllDownloadGame.Keys.CopyTo(keys, 0);

        return keys;
    }

    /// <summary>
    /// 通过key获取一个下载的游戏
    /// </summary>
    public DownloadInfo GetDownloadGameInfoByID(long id)
    {
        if (mAllDownloadGame == null)
            return null;

        if (mAllDownloadGame.ContainsKey(id))
            return mAllDownloadGame[id];

        return null;
    }


    /// <summary>
    /// 请求本地节目
    /// </summary>
    public void RequestLocalVideo(int start, int end)
    {
        // Counts calls; nothing else in this class reads the counter.
        RequestLocalVideoTime++;


        Minelocalvideo_Start = start;
        Minelocalvideo_end = end;

        List<UIData2dVideoList.VideoInfo> data2dVideo = UIDataFactory.Instance.GetData(UIDataFactory.UIDataType.Type2dVideo);
        if (data2dVideo != null)
        {
            for (int i = 0; i < data2dVideo.Count; i++)
            {
                UIData2dVideoList.VideoInfo videoInfo = data2dVideo[i];

                if (!mAllLocalVideo.ContainsKey(-1000 + i))
                {
                    DownloadInfo download = new DownloadInfo();
                    download.mTitle = videoInfo.title;
                    download.mId = -1000 + i;
                    download.mStatus = 5;
                    download.mAddress = videoInfo.filePath;
                    download.mApkType = GlobalDefine.TYPE_VIDEO;
                    download.mDeleted = true;
                    // A thumbnail is requested only when the entry is first created, not on later
                    // calls.
                    download.mIconUrl = UIDataFactory.Instance.CreateThumb(videoInfo.filePath, download.mTitle);
                    mAllLocalVideo.Add(download.mId, download);
                    SaveDownloadInfo(download);
                }
            }
        }

        GetLocalVideoData(mAllLocalVideo.Count);
    }

    /// <summary>
    /// 获得服务器数据
    /// </summary>
    private void GetLocalVideoData(int count = 100)
    {
        mTotalPage = mAllLocalVideo.Count;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveLocalVideo, new ShowDataCount(Minelocalvideo_Start, Minelocalvideo_end, count), true);
    }

    /// <summary>
    /// 获取已下载视频key
    /// </summary>
    public long[] GetAllLocalVideoInfo()
    {
        if (mAllLocalVideo == null)
            return null;

        long[] keys = new long[mAllLocalVideo.Keys.Count];
        mAllLocalVideo.Keys.CopyTo(keys, 0);

        return keys;
    }

    /// <summary>
    /// 通过key获取一个下载的视频
    /// </summary>
    public DownloadInfo GetLocalVideoInfoByID(long id)
    {
        if (mAllLocalVideo == null)
            return null;

        if (mAllLocalVideo.ContainsKey(id))
            return mAllLocalVideo[id];

        return null;
    }

    /// <summary>
    /// 请求Tap分类的视频数据
    /// </summary>
    public TabCategory[] RequestTabVideoCategory()
    {
        return mTabVideoCategory;
    }

    /// <summary>
    /// Fetches the VIDEO tab categories without a loading window. The stored array is replaced only
    /// when parsing gives a non-null array.
    /// </summary>
    public IEnumerator RequestTabCategoryVideo()
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/app2c";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "VIDEO");

        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        TabCategory[] pTabCategory = null;
        Singleton<NetModelManager>.Instance.ParseTabCategory(data, ref pTabCategory);

        if(null != pTabCategory)
        {
            mTabVideoCategory = pTabCategory;
        }
    }

    /// <summary>
    /// 请求Tap分类的游戏数据
    /// </summary>
    public TabCategory[] RequestTabGameCategory()
    {
        return mTabCategoryGame;
    }

    /// <summary>
    /// Game variant of the tab request; an empty reply or a failed parse keeps the previous array.
    /// </summary>
    public IEnumerator RequestTabCategoryGame()
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/app2c";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "GAME");

        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        TabCategory[] pTabCategory = null;
        Singleton<NetModelManager>.Instance.ParseTabCategory(data, ref pTabCategory);

        if(null != pTabCategory)
        {
            mTabCategoryGame = pTabCategory;
        }
    }

    /// <summary>
    /// 请求Tap分类的私人视频数据
    /// </summary>
    public TabCategory[] RequestTabPrivateVideoCategory()
    {
        return mTabCategoryPrivateVideo;
    }

    /// <summary>
    /// VIDEO_2D variant of the tab request, with the same keep-on-failure rule as the other two.
    /// </summary>
    public IEnumerator RequestTabCategoryPrivateVideo()
    {
        string host = UrlKeep.DOMAIN + "/launcher/applists/app2c";

        ProjNetParam pp = new ProjNetParam(host);
        pp.AddParam("appType", "VIDEO_2D");

        yield return StartCoroutine(UnitySingleton<KOFNetManager>.Instance.SyncRequest(pp));

        string data = Singleton<DataManager>.Instance.GetNetParamReceive(pp);

        if (string.IsNullOrEmpty(data))
            yield break;

        TabCategory[] pTabCategory = null;
        Singleton<NetModelManager>.Instance.ParseTabCategory(data, ref pTabCategory);

        if (null != pTabCategory)
        {
            mTabCategoryPrivateVideo = pTabCategory;
        }
    }
}
