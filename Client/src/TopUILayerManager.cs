/*
 * Opens and closes windows that are direct children of this object and whose names end in "_Wnd".
 * mWndCount is incremented on every successful open and decremented when an active window is
 * closed. The child Camera is turned on when an open happens at a count of 0 and off when the
 * count returns to 0.
 */
using System;
using UnityEngine;

/// <summary>
/// 点击手柄图标时打开的
/// </summary>
public class TopUILayerManager : UnitySingleton<TopUILayerManager>
{

    private Transform mTopUIMainCamera;
    private int mWndCount;

    private string WND_END = "_Wnd";

    private void Start()
    {
        mTopUIMainCamera = transform.FindChild("Camera");
        // The screen-mode window is shown from the start, so the count begins at 1.
        OpenWindow("SwitchModel_Wnd", null);
}

    /// <summary>
    /// 打开界面
    /// </summary>
    public void OpenWindow(string wndName, Callback<WindowBase> initFunc = null)
    {

        // Names without the "_Wnd" suffix are ignored and leave the count unchanged.
        if (!wndName.EndsWith(WND_END))
        {
            return;
        }
        Transform trWnd = transform.FindChild(wndName);
        if (trWnd == null)
        {
            return;
        }
        if (mWndCount == 0)
        {
            mTopUIMainCamera.gameObject.SetActive(true);
        }
        mWndCount++;
        trWnd.gameObject.SetActive(true);

        // Children without a WindowBase, such as SwitchModel_Wnd, are only activated.
        WindowBase mBase = trWnd.GetComponent<WindowBase>();
        if (mBase == null)
        {
            return;
        }
        mBase.Init(initFunc);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseWindow(string wndName)
    {
        Transform trWnd = transform.FindChild(wndName);
        if (trWnd == null) 
        {
            return;
        }
        // Closing an already hidden window leaves the count unchanged.
        if (!trWnd.gameObject.activeSelf)
        {
            return;
        }
        trWnd.gameObject.SetActive(false);
        mWndCount--;
        if (mWndCount == 0)
        {
            mTopUIMainCamera.gameObject.SetActive(false);
        }
    }
}
