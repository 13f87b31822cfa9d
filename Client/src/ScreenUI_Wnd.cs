/*
 * Shows a countdown window and then recenters the view. Update adds frame time to mCurrentTime and
 * writes the whole seconds left of ResetPoseTime into a text label. Meanwhile the coroutine
 * started in Start waits mTimeDecress one-second steps and then calls RestView. RestView sends a
 * BlackScreenEffect event, recenters the Cardboard view, closes this window through the window
 * manager and announces WarningTimerFinished. mContainer, used by both Update and RestView, is
 * built by init from Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenUI_Wnd : KOFWindowBase {

    private TransContainer mContainer;
    private float mCurrentTime;
    /// <summary>
    /// Total seconds shown on the countdown display, as many as the recenter waits (mTimeDecress).
    /// </summary>
    public float ResetPoseTime = 2f;
    /// <summary>
    /// Number of one-second waits before the recenter.
    /// </summary>
    private int mTimeDecress = 2;

    public ScreenUI_Wnd()
        : base()
    { 

    }

    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "screenui_page";
        mAssetName = "ScreenUI_Wnd";
    }

    public override void Start(params object[] args)
    {
        base.Start();
        Transform vParent = null;
        if (args != null && args.Length > 0)
        {
            vParent = args[0] as Transform;
        }
        if (vParent != null)
        {
            transform.SetParent(vParent, false);
        }

        init();

        StartCoroutine(DecreaseTimer());
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
        mCurrentTime += Time.deltaTime;
        // The cast truncates toward zero. At 0.4 s elapsed, 2 - 0.4 = 1.6 shows 1. At 2.5 s, -0.5
        // still becomes 0. Only from 3 s on does -1 stop the label updates.
        int currentTime = (int)(ResetPoseTime - mCurrentTime);
        if (currentTime<0)
        {
            return;
        }
        mContainer["Panel/Destripe/Text"].text = currentTime.ToString();
    }
    private void init()
    {
        mContainer = new TransContainer(transform);
    }
    IEnumerator DecreaseTimer()
    {
        while (mTimeDecress > 0)
        {
            mTimeDecress--;
            yield return new WaitForSeconds(1f);
        }
        EndTimer();
    }
    private void EndTimer()
    {
        RestView();
    }
    private void RestView()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.BlackScreenEffect, null, false);
        Cardboard.SDK.Recenter();
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<ScreenUI_Wnd>();
        NotificationCenter.Instance.NotifyEvent(EventEnums.WarningTimerFinished, null, true);
        // Unity's == reports a destroyed object as null, so if closing the window already
        // destroyed it, mContainer is left alone.
        if (null == this)
        {
            return;
        }
        mContainer.root.transform.gameObject.SetActive(false);
    }
}
