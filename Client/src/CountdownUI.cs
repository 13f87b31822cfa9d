/*
 * Shows a timed countdown panel. Init writes mContent into mText and schedules RestView after
 * ResetPoseTime seconds, while Update shows the whole seconds left in a child text found through
 * TransContainer. When the timer fires, RestView runs mCallback and closes the CountdownUI_Wnd
 * window; OnDestroy cancels a timer still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CountdownUI : MonoBehaviour
{
    /// <summary>
    /// 复位时间
    /// </summary>
    public float ResetPoseTime = 2f;
    private Transform mCacheTransform;
    private float mCurrentTime = 0f;
    public System.Action mCallback;
    public Text mText;
    [HideInInspector]
    public string mContent;
    private TransContainer mContainer;

    // Use this for initialization
    void Awake()
    {
        mCacheTransform = transform;
        this.mContainer = new TransContainer(transform);
    }

    void Start()
    {
    }

    /// <summary>
    /// 展示方法
    /// </summary>
    public void Init()
    {
        // Update counts from Awake onward, so this restarts the shown countdown at ResetPoseTime.
        mCurrentTime = 0f;
        if (mText != null && !string.IsNullOrEmpty(mContent))
        {
            mText.text = mContent;
        }
        Invoke("RestView", ResetPoseTime);
    }

    private void OnDestroy()
    {
        if(IsInvoking("RestView")) CancelInvoke("RestView");
    }

    void Update()
    {
        mCurrentTime += Time.deltaTime;
        // The cast truncates toward zero: with ResetPoseTime 2 and 0.5 s elapsed it shows 1, and
        // between 2 and 3 s elapsed (int)(-0.x) still shows 0.
        int second = (int)(ResetPoseTime - mCurrentTime);
        if (second < 0)
        {
            return;
        }
        mContainer["Panel/Destripe/Text"].text = second.ToString();
    }

    /// <summary>
    /// 重置界面
    /// </summary>
    private void RestView()
    {
        if (mCallback != null) mCallback();
        if (IsInvoking("RestView")) CancelInvoke("RestView");
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<CountdownUI_Wnd>();
    }
}
