/***********************************************
 * 全局事件中心
 **********************************************/
using System;
using System.Collections.Generic;

/// <summary>
/// String-keyed event bus. An EventEnums key is the same event as its name. Handlers run in the
/// order they were added; an intercepting handler that sets isIntercept stops the event there.
/// </summary>
public class NotificationCenter : Singleton<NotificationCenter>
{
    public delegate void InterceptEventHandler(object sender, EventArgs args, ref bool isIntercept);

    /// <summary>
    /// Both delegate types share one list per event name, kept in adding order; a name's list is
    /// made on its first add and stays in the dictionary even when emptied.
    /// </summary>
    private Dictionary<string, List<Delegate>> mHandlers = new Dictionary<string, List<Delegate>>();

    public void AddEventHandler(string eventName, EventHandler handler) { Add(eventName, handler); }
    public void AddEventHandler(string eventName, InterceptEventHandler handler) { Add(eventName, handler); }
    public void AddEventHandler(EventEnums eventName, EventHandler handler) { Add(eventName.ToString(), handler); }
    public void AddEventHandler(EventEnums eventName, InterceptEventHandler handler) { Add(eventName.ToString(), handler); }

    public void RemoveEventHandler(string eventName, EventHandler handler) { Remove(eventName, handler); }
    public void RemoveEventHandler(string eventName, InterceptEventHandler handler) { Remove(eventName, handler); }
    public void RemoveEventHandler(EventEnums eventName, EventHandler handler) { Remove(eventName.ToString(), handler); }
    public void RemoveEventHandler(EventEnums eventName, InterceptEventHandler handler) { Remove(eventName.ToString(), handler); }

    public void NotifyEvent(EventEnums eventName, EventArgs args = null, bool flag = false)
    {
        NotifyEvent(eventName.ToString(), args, flag);
    }

    /// <summary>
    /// 派发事件
    /// </summary>
    public void NotifyEvent(string eventName, EventArgs args = null, bool flag = false)
    {
        List<Delegate> handlers;
        // An event nobody listens to is dropped here, and its args go nowhere.
        if (!mHandlers.TryGetValue(eventName, out handlers))
        {
            return;
        }
        // A copy, so handlers may add or remove handlers while the event runs.
        foreach (Delegate handler in handlers.ToArray())
        {
            // Reset for each handler, so one handler's flag never carries over to the next.
            bool isIntercept = false;
            // The type test picks the call shape; a plain EventHandler gets no flag, so only an
            // InterceptEventHandler can stop dispatch.
            if (handler is InterceptEventHandler)
            {
                ((InterceptEventHandler)handler)(this, args, ref isIntercept);
            }
            else
            {
                ((EventHandler)handler)(this, args);
            }
            // The intercepting handler has already run in full, as have all handlers added before
            // it; only the later ones are skipped.
            if (isIntercept)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 统计打开的页签
    /// </summary>
    public void SendTableInfoToServer(string label)
    {
        // Statistics are skipped, not queued, while KOFMain.BaiduPlugin is null.
        if (KOFMain.BaiduPlugin != null)
        {
            KOFMain.BaiduPlugin.Call("onEvent", "table", label);
        }
    }

    /// <summary>
    /// 统计下载、打开等操作
    /// </summary>
    public void SendDownloadInfoToServer(DownloadInfo info, string action)
    {
        // A null info is skipped as well, since its mTitle is the label sent.
        if (KOFMain.BaiduPlugin != null && info != null)
        {
            KOFMain.BaiduPlugin.Call("onEvent", action, info.mTitle);
        }
    }

    /// <summary>
    /// 统计播放的本地影片
    /// </summary>
    public void SendLocalMovieInfoToServer(string title)
    {
        if (KOFMain.BaiduPlugin != null)
        {
            KOFMain.BaiduPlugin.Call("onEvent", "本地影片", title);
        }
    }

    private void Add(string eventName, Delegate handler)
    {
        List<Delegate> handlers;
        if (!mHandlers.TryGetValue(eventName, out handlers))
        {
            handlers = new List<Delegate>();
            mHandlers[eventName] = handlers;
        }
        // No duplicate check: a handler added twice runs twice per event and takes two removals.
        handlers.Add(handler);
    }

    private void Remove(string eventName, Delegate handler)
    {
        List<Delegate> handlers;
        if (mHandlers.TryGetValue(eventName, out handlers))
        {
            // List.Remove drops only the first equal delegate and ignores one not present; an
            // unknown event name does nothing.
            handlers.Remove(handler);
        }
    }
}
