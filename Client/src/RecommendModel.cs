/*
 * Fetches paged lists of recommended videos and games through the native network plugin, caches
 * each parsed DownloadInfo by id, and forwards download commands to the store plugin. A request
 * opens Loading, saves the start/end range, then either answers at once for a recorded page index
 * or calls the plugin with this GameObject's name and a reply method name. ReceiveRmVideo or
 * ReceiveRmGame then closes Loading, merges new items and fires the page callback and a
 * NotificationCenter event. Getters read the two caches, and a download-finished event updates a
 * cached entry's status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RecommendModel : MonoBehaviour
{
    /// <summary>
    /// The flag is the reply's HasMore value, or true when a page index is answered from the
    /// request record.
    /// </summary>
    public delegate void PageWithLogic(bool flag);

    //当前请求的页
    private int page = 0;
    //当前请求的游戏的页
    private int game_page = 0;
    public PageWithLogic action;
    public PageWithLogic actionGame;
    //所有解析出来的视频下载信息，保存下来供以后点击事件使用（key为下载信息中的id）
    private Dictionary<long, DownloadInfo> mAllRMVideoData = new Dictionary<long, DownloadInfo>();
    //已经请求视频的页记录
    private Dictionary<int, bool> mRequestedVideoPage = new Dictionary<int, bool>();
    //所有解析出来的游戏下载信息，保存下来供以后点击事件使用（key为下载信息中的id）
    private Dictionary<long, DownloadInfo> mAllRMGameData = new Dictionary<long, DownloadInfo>();
    //已经请求游戏的页记录
    private Dictionary<int, bool> mRequestedGamePage = new Dictionary<int, bool>();

    //开始的序列
    private int page_start = 0;
    //结束的序列
    private int page_end = 0;
    //开始的序列
    private int game_start = 0;
    //结束的序列
    private int game_end = 0;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // Subscribes so ReceiveDownloadFinished can update cached entries; OnDestroy removes the
        // matching handler.
        NotificationCenter.Instance.AddEventHandler(EventEnums.DownloadFinished, new EventHandler(ReceiveDownloadFinished));
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    void OnDestroy()
    {
        // Mirrors the Awake subscription, built over the same method on the same instance.
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DownloadFinished, new EventHandler(ReceiveDownloadFinished));
    }

    /// <summary>
    /// 请求推荐视频
    /// </summary>
    public void RequestRmVideo(int start, int end, int page_index)
    {
        // 加载Loading
        KOFWindowManage.Instance.OpenLoading(UIPathEnum.Loading, Localization.Get("LoadingText"), null);

        // The range is saved before the record check because ReceiveRmVideo later reports
        // page_start and page_end from these fields, not from its own arguments.
        page_start = start;
        page_end = end;

        //判断是否已经请求过
        if (mRequestedVideoPage.ContainsKey(page_index))
        {
            //关闭Loading
            KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);

            // For a recorded page index no plugin call is made: Loading is closed and listeners
            // get HasMore as true along with the new range.
            if (action != null)
            {
                action(true);
            }

            NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveRmVideo, new ShowDataBool(start, end, true));

            return;
        }

        //发送请求
        if (KOFMain.NetDataManagerPlugin != null)
        {
            page = page_index;
            // Arguments are the page index, this GameObject's name and the reply method name,
            // ReceiveRmVideo.
            KOFMain.NetDataManagerPlugin.Call("requestRmdVideo", page, name, "ReceiveRmVideo");
        }
        else
        {
            //没有插件就没有回复，关闭Loading
            KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);
        }
    }

    /// <summary>
    /// 请求推荐游戏
    /// </summary>
    public void RequestRmGame(int start, int end, int page_index)
    {
        // 加载Loading
        KOFWindowManage.Instance.OpenLoading(UIPathEnum.Loading, Localization.Get("LoadingText"), null);

        // Same flow as RequestRmVideo, over the game range fields, the game request record and
        // ReceiveRmGame.
        game_start = start;
        game_end = end;

        //判断是否已经请求过
        if (mRequestedGamePage.ContainsKey(page_index))
        {
            //关闭Loading
            KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);

            if (actionGame != null)
            {
                actionGame(true);
            }

            NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveRmGame, new ShowDataBool(start, end, true));

            return;
        }

        //发送请求
        if (KOFMain.NetDataManagerPlugin != null)
        {
            game_page = page_index;
            KOFMain.NetDataManagerPlugin.Call("requestRmdGame", game_page, name, "ReceiveRmGame");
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
    /// <param name="id">id</param>
    public void RequestClickButton(long id, bool isDetail = true)
    {
        // Without the store plugin nothing happens at all, the server report below included.
        if (KOFMain.StoreDownloadPlugin != null)
        {
            // Videos are searched before games; an id in neither cache skips the plugin command,
            // while the server report below still runs.
            DownloadInfo info = GetDownloadInfoByID(id);

            if (info != null)
            {
                if (!isDetail)
                {
                    // The serialized info is sent with a feed or a detail source tag, detail being
                    // the default, and the reply comes back to ReceiveDownloadInfo.
                    KOFMain.StoreDownloadPlugin.Call("command", SimpleJson.SimpleJson.SerializeObject(info), "推荐_feed", name, "ReceiveDownloadInfo");
                }
                else
                {
                    KOFMain.StoreDownloadPlugin.Call("command", SimpleJson.SimpleJson.SerializeObject(info), "推荐_detail", name, "ReceiveDownloadInfo");
                }
            }

            NotificationCenter.Instance.SendDownloadInfoToServer(info, "下载");
        }
    }

    /// <summary>
    /// 接收推荐视频
    /// </summary>
    /// <param name="data">data</param>
    public void ReceiveRmVideo(string data)
    {
        //关闭Loading
        KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);

        // Loading closes first so an empty reply, or one with no download list, does not leave it
        // open; those early returns fire neither the callback nor the event.
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        NetModelManager.JasonData info = new NetModelManager.JasonData();
        NetModelManager.Instance.ParseData(data, ref info);
        if (info.AllDonwnloadInfo == null)
        {
            return;
        }

        DownloadInfo item = null;
        for (int i = 0; i < info.AllDonwnloadInfo.Length; i++)
        {
            item = info.AllDonwnloadInfo[i];
            // Only the first entry seen for an id is kept; later duplicates, within one reply or
            // across pages, are ignored.
            if (!mAllRMVideoData.ContainsKey(item.mId))
            {
                mAllRMVideoData.Add(item.mId, item.Clone());
            }
        }

        if (action != null)
        {
            // Passes the reply's HasMore flag to the page callback.
            action(info.HasMore);
        }

        // The event carries the range saved by the latest RequestRmVideo call, so a second request
        // sent before this reply arrives replaces the range reported here.
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveRmVideo, new ShowDataBool(page_start, page_end, info.HasMore));
    }

    /// <summary>
    /// 接收推荐游戏
    /// </summary>
    /// <param name="data">data</param>
    public void ReceiveRmGame(string data)
    {
        //关闭Loading
        KOFWindowManage.Instance.CloseWindow(UIPathEnum.Loading);

        // Mirrors ReceiveRmVideo for games: same early returns, same per-id deduplication, and
        // notification with the saved game range.
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        NetModelManager.JasonData info = new NetModelManager.JasonData();
        NetModelManager.Instance.ParseData(data, ref info);
        if (info.AllDonwnloadInfo == null)
        {
            return;
        }

        DownloadInfo item = null;
        for (int i = 0; i < info.AllDonwnloadInfo.Length; i++)
        {
            item = info.AllDonwnloadInfo[i];
            if (!mAllRMGameData.ContainsKey(item.mId))
            {
                mAllRMGameData.Add(item.mId, item.Clone());
            }
        }

        if (actionGame != null)
        {
            actionGame(info.HasMore);
        }

        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveRmGame, new ShowDataBool(game_start, game_end, info.HasMore));
    }

    /// <summary>
    /// 接收点击按钮
    /// </summary>
    /// <param name="data">data</param>
    public void ReceiveDownloadInfo(string data)
    {
        // The raw plugin reply is only wrapped in a ButtonState and broadcast as
        // ButtonStateChange; no parsing happens here.
        NotificationCenter.Instance.NotifyEvent(EventEnums.ButtonStateChange, new ButtonState(data));
    }

    /// <summary>
    /// 推荐视频所有下载信息的Key
    /// </summary>
    public long[] GetAllRMVideoInfo()
    {
        if (mAllRMVideoData == null)
            return null;

        // Keys are copied into a fresh array, so callers can hold it while the cache grows; the
        // order follows Dictionary enumeration, which is unspecified.
        long[] tmp = new long[mAllRMVideoData.Keys.Count];
        mAllRMVideoData.Keys.CopyTo(tmp, 0);
        return tmp;
    }

    /// <summary>
    /// 通过Key获取推荐视频下载信息
    /// </summary>
    public DownloadInfo GetRmVideoDownloadInfoByID(long id)
    {
        if (mAllRMVideoData == null)
            return null;

        // An id missing from the video cache returns null; the game cache is not searched.
        if (mAllRMVideoData.ContainsKey(id))
        {
            return mAllRMVideoData[id];
        }

        return null;
    }

    /// <summary>
    /// 推荐游戏所有下载信息的Key
    /// </summary>
    public long[] GetAllRMGameInfo()
    {
        if (mAllRMGameData == null)
            return null;

        long[] tmp = new long[mAllRMGameData.Keys.Count];
        mAllRMGameData.Keys.CopyTo(tmp, 0);
        return tmp;
    }

    /// <summary>
    /// 通过Key获取推荐游戏下载信息
    /// </summary>
    public DownloadInfo GetRmGameDownloadInfoByID(long id)
    {
        if (mAllRMGameData == null)
            return null;

        if (mAllRMGameData.ContainsKey(id))
        {
            return mAllRMGameData[id];
        }

        return null;
    }

    /// <summary>
    /// 通过id获取下载信息（无论是游戏还是视频）
    /// </summary>
    /// <param name="id">id</param>
    public DownloadInfo GetDownloadInfoByID(long id)
    {
        // The video cache is checked first, so an id present in both caches resolves to the video
        // entry.
        if (mAllRMGameData == null || mAllRMVideoData == null)
            return null;

        if (mAllRMVideoData.ContainsKey(id))
        {
            return mAllRMVideoData[id];
        }

        if (mAllRMGameData.ContainsKey(id))
        {
            return mAllRMGameData[id];
        }

        return null;
    }

    /// <summary>
    /// 接收下载完成的消息
    /// </summary>
    /// <param name="obj">发送对象</param>
    /// <param name="args">事件参数</param>
    void ReceiveDownloadFinished(object obj, EventArgs args)
    {
        if (this == null && args == null)
        {
            return;
        }

        // Only ButtonState arguments are handled; any other EventArgs type is ignored.
        ButtonState buttonState = args as ButtonState;

        if (buttonState == null)
        {
            return;
        }

        DownloadInfo info = GetDownloadInfoByID(buttonState.mID);

        if (info != null)
        {
            // Status 5 is written onto the cached object itself, so later lookups through the
            // getters see it.
            info.mStatus = 5;
        }
    }
}
