/*
 * Runs a main-menu tab bar over four content pages: new world, recommend, game and video. On start
 * it asks the window manager for a page path, opens the matching page, or the recommend page if
 * the path is null or empty, and then opens the network window. Each Open method passes its page
 * path to the window manager, selects the toggle at a fixed index, stores the path, and sends
 * notifications plus a server report. The enable and disable UI event handlers switch input on the
 * stored page's window and on this menu, so they rely on an Open method having run first.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using PathologicalGames;
using UnityEngine.Events;


public class UIMainLogic : MonoBehaviour
{
    Transform mCacheTransform;
    /// <summary>
    /// Collected once in Awake in hierarchy order; SetTable treats that order as 0 new world, 1
    /// recommend, 2 game, 3 video.
    /// </summary>
    Toggle[] mAllToggle;
    /// <summary>
    /// Path of the page most recently opened; it stays null until an Open method runs and is read
    /// by both event handlers.
    /// </summary>
    string uiPathEnum;


    void Awake()
    {
        mCacheTransform = transform;
        mAllToggle = mCacheTransform.GetComponentsInChildren<Toggle>();
        // Registered here and removed in OnDestroy so the notification center stops calling back
        // into a destroyed component.
        NotificationCenter.Instance.AddEventHandler(EventEnums.EnableUIEvent, ReceiveEnableUIEvent);
        NotificationCenter.Instance.AddEventHandler(EventEnums.DisableUIEvent, ReceiveDisableUIEvent);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.EnableUIEvent, ReceiveEnableUIEvent);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.DisableUIEvent, ReceiveDisableUIEvent);
    }


    // Use this for initialization
    void Start()
    {
       // A non-empty path that matches none of the four pages opens no page, but the network
       // window below still opens.
       string popUIPath = KOFWindowManage.Instance.PopUIDisplay();
       if (!string.IsNullOrEmpty(popUIPath))
       {
           if (popUIPath.CompareTo(UIPathEnum.UINewWorld) == 0)
               OpenNewWorld();
           else if (popUIPath.CompareTo(UIPathEnum.UIRecommend) == 0)
               OpenRecomend();
           else if (popUIPath.CompareTo(UIPathEnum.UIGame) == 0)
               OpenGame();
           else if (popUIPath.CompareTo(UIPathEnum.UIVideo) == 0)
               OpenVideo();
       }
       else
           OpenRecomend();

       OpenNetWork();

       NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton, null);
    }

    public void OpenNewWorld()
    {
       KOFWindowManage.Instance.PopUIDisplay(UIPathEnum.UINewWorld);
       SetTable(0);
       uiPathEnum = UIPathEnum.UINewWorld;
       NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveButtonIsShow, new AppType(uiPathEnum));
       NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton, null);
       NotificationCenter.Instance.SendTableInfoToServer("打开新世界");
    }

    public void OpenRecomend()
    {
       KOFWindowManage.Instance.PopUIDisplay(UIPathEnum.UIRecommend);
       SetTable(1);
       uiPathEnum = UIPathEnum.UIRecommend;
       NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveButtonIsShow, new AppType(uiPathEnum));
       NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton, null);
       NotificationCenter.Instance.SendTableInfoToServer("打开推荐");
    }

    public void OpenGame()
    {
        KOFWindowManage.Instance.PopUIDisplay(UIPathEnum.UIGame);
        SetTable(2);
        uiPathEnum = UIPathEnum.UIGame;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveButtonIsShow, new AppType(uiPathEnum));
        NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton, null);
        NotificationCenter.Instance.SendTableInfoToServer("打开游戏");
    }

    public void OpenVideo()
    {
        KOFWindowManage.Instance.PopUIDisplay(UIPathEnum.UIVideo);
        SetTable(3);
        uiPathEnum = UIPathEnum.UIVideo;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveButtonIsShow, new AppType(uiPathEnum));
        NotificationCenter.Instance.NotifyEvent(EventEnums.DisableSettingReturnButton, null);
        NotificationCenter.Instance.SendTableInfoToServer("打开视频");
    }

    public void OpenNetWork()
    {
        KOFWindowManage.Instance.OpenWindow(UIPathEnum.UINetWork,null,"UI");
    }

    public void OnReturnButton()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.OnReturnButton, null);
    }

    public void OnResetButton()
    {
        // The screen window is opened under the first child of the Cardboard SDK transform.
        KOFWindowManage.Instance.OpenWindow(UIPathEnum.SreenUIPath, Cardboard.SDK.transform.GetChild(0));
    }

    public void OnSetingButton()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.OpenSettingMenu, null);
    }

    void SetTable(int index)
    {
        // An index at or past the toggle count returns with nothing changed, e.g. index 3 when
        // only three toggles were found.
        if (index >= mAllToggle.Length)
            return;
        for (int i = 0; i < mAllToggle.Length; i++)
        {
            // Every toggle's Background/Enter child is hidden, whether or not that toggle is
            // selected.
            var enterGo = mAllToggle[i].gameObject.transform.FindChild("Background/Enter");
            if (enterGo != null)
                enterGo.gameObject.SetActive(false);
           
            if (i == index)
                mAllToggle[i].isOn = true;
            else
                mAllToggle[i].isOn = false;

            // Only unselected toggles keep their animator running, so the selected toggle holds
            // its current visual state.
            mAllToggle[i].animator.enabled = !mAllToggle[i].isOn;
        }

        // Only the selected toggle's Background is resized to 360 by 66; this method does not
        // resize the other toggles.
        KOFHelperFunction.SetUGUISize(mAllToggle[index].transform,"Background", new Vector2(360, 66));
    }
    void ReceiveDisableUIEvent(object obj, EventArgs args)
    {

        // Unity's overloaded equality reports a destroyed component as null, so an event that
        // arrives after destruction does nothing.
        if (this == null)
            return;
        var window = KOFWindowManage.Instance.GetWindow(uiPathEnum);
        KOFHelperFunction.SetUGUIEventEnable(window, false);
        KOFHelperFunction.SetUGUIEventEnable(transform, false);
    }

    void ReceiveEnableUIEvent(object obj, EventArgs args)
    {
        if (this == null)
            return;
        var window = KOFWindowManage.Instance.GetWindow(uiPathEnum);
        KOFHelperFunction.SetUGUIEventEnable(window,true);
        KOFHelperFunction.SetUGUIEventEnable(transform,true);
    }
}
