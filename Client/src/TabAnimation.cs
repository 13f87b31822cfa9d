/*
 * Eases a UI tab's width toward 220 while gaze is on it and back toward 200 otherwise, one lerp
 * step per GazeUpdate call. Gaze enter, gaze exit and four tab-click notifications set or clear
 * the flag that picks the target width.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabAnimation : GazeTarget
{
    private RectTransform mRectTrans;
    private bool isPointEnter;
    /// <summary>
    /// Scales smoothed frame time into the lerp fraction: at 60 fps about 0.0167 × 10 ≈ 0.17 of the
    /// gap closes per frame.
    /// </summary>
    private float aniSpeed = 10;
    void OnEnable()
    {
        // Paired with OnDisable, so only enabled tabs react to clicks.
        NotificationCenter.Instance.AddEventHandler(TabGroup_Wnd.TabGroup_Events.VideoTab, OnReceiveTabClick);
        NotificationCenter.Instance.AddEventHandler(TabGroup_Wnd.TabGroup_Events.GameTab, OnReceiveTabClick);
        NotificationCenter.Instance.AddEventHandler(TabGroup_Wnd.TabGroup_Events.PrivateTab, OnReceiveTabClick);
        NotificationCenter.Instance.AddEventHandler(TabGroup_Wnd.TabGroup_Events.MineTab, OnReceiveTabClick);
    }

    void OnDisable()
    {
        NotificationCenter.Instance.RemoveEventHandler(TabGroup_Wnd.TabGroup_Events.VideoTab, OnReceiveTabClick);
        NotificationCenter.Instance.RemoveEventHandler(TabGroup_Wnd.TabGroup_Events.GameTab, OnReceiveTabClick);
        NotificationCenter.Instance.RemoveEventHandler(TabGroup_Wnd.TabGroup_Events.PrivateTab, OnReceiveTabClick);
        NotificationCenter.Instance.RemoveEventHandler(TabGroup_Wnd.TabGroup_Events.MineTab, OnReceiveTabClick);
    }
    
    // Use this for initialization
    void Start()
    {
        Invisible = true;
        mRectTrans = transform.GetComponent<RectTransform>();
        isPointEnter = false;
    }

    protected override void OnGazeEnter()
    {
        if (mRectTrans.sizeDelta.x < 230)
        {
            isPointEnter = true;
        }
    }

    public override void GazeUpdate()
    {
        // Tabs already 225 or wider are never resized.
        if (mRectTrans.sizeDelta.x >= 225) return;
        if (isPointEnter)
        {
            mRectTrans.sizeDelta = Vector2.Lerp(mRectTrans.sizeDelta, new Vector2(220, mRectTrans.sizeDelta.y), Time.smoothDeltaTime * aniSpeed);
        }
        else
        {
            mRectTrans.sizeDelta = Vector2.Lerp(mRectTrans.sizeDelta, new Vector2(200, mRectTrans.sizeDelta.y), Time.smoothDeltaTime * aniSpeed);
        }
    }

    protected override void OnGaze(float gazeDuration)
    {

    }

    protected override void OnGazeExit(float gazeDuration)
    {
        if (mRectTrans.sizeDelta.x < 230)
        {
            isPointEnter = false;
        }
    }


    /// <summary>
    /// A click on any tab clears the flag, so this tab shrinks back toward 200 even while gaze
    /// stays on it.
    /// </summary>
    void OnReceiveTabClick(object obj, System.EventArgs args,ref bool isIntercept)
    {
        if (mRectTrans.sizeDelta.x < 230)
        {
            isPointEnter = false;
        }
    }
}
