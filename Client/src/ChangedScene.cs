/*
 * Switches to the scene named by aimSceneName behind a white-screen fade. doSwitch subscribes
 * ReceiveWhiteScreenFinished to the fade-finished event, then asks for the fade and disables the
 * zapper. When the fade reports it has finished, the handler opens the scene. For known scene
 * names it also passes an "onEvent" call with a page label to the plugin on KOFMain. Finally it
 * unsubscribes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ChangedScene : MonoBehaviour
{

    public string aimSceneName;
    static Dictionary<string, int> gl;

    public void doSwitch()
    {
        // The handler is added before the fade is requested so it is already registered when the
        // finished notification arrives.
        NotificationCenter.Instance.AddEventHandler(EventEnums.WhiteScreenEffectFinished, ReceiveWhiteScreenFinished);
        NotificationCenter.Instance.NotifyEvent(EventEnums.WhiteScreenEffect, null, false);
        NotificationCenter.Instance.NotifyEvent(EventEnums.DisableBngZapper, null, false);
    }
    void ReceiveWhiteScreenFinished(object obj, EventArgs args)
    {
        // Unity reports a destroyed component as null; nothing is opened if this one is destroyed
        // before the fade ends, but the handler is still removed.
        if (this == null)
        {
            NotificationCenter.Instance.RemoveEventHandler(EventEnums.WhiteScreenEffectFinished, ReceiveWhiteScreenFinished);
            return;
        }
        // The scene is opened before the switch. Names with no case are still opened; they just
        // send no event.
        KOFSceneManage.Instance.OpenScene(aimSceneName);
        switch (aimSceneName)
        {
            case "hall":
                // Every case checks the plugin for null, so without it the scene still opens and
                // no call is made.
                if (KOFMain.BaiduPlugin != null)
                {
                    KOFMain.BaiduPlugin.Call("onEvent", new object[] {  "go content page",  "进入大厅"});
                }
                break;

            case "hall-App":
                if (KOFMain.BaiduPlugin != null)
                {
                    KOFMain.BaiduPlugin.Call("onEvent", new object[] { "go content page", "进入应用" });
                }
                break;

            case "hall-Game-App":
                if (KOFMain.BaiduPlugin != null)
                {
                    KOFMain.BaiduPlugin.Call("onEvent", new object[] { "go content page", "进入游戏" });
                }
                break;

            case "Demo_Sphere":
                if (KOFMain.BaiduPlugin != null)
                {
                    KOFMain.BaiduPlugin.Call("onEvent", new object[] { "go content page", "进入全景视频" });
                }
                break;

            case "hall-pic":
                if (KOFMain.BaiduPlugin != null)
                {
                    KOFMain.BaiduPlugin.Call("onEvent", new object[] { "go content page", "进入全景图片" });
                }
                break;

            case "MoonScene":
                if (KOFMain.BaiduPlugin != null)
                {
                    KOFMain.BaiduPlugin.Call("onEvent", new object[] { "go content page", "进入月球影院" });
                }
                break;

            default:
                break;

        }
        // Removing the handler here stops a later fade from opening the scene again. It runs
        // whether or not the name matched a case.
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.WhiteScreenEffectFinished, ReceiveWhiteScreenFinished);
    }

}
