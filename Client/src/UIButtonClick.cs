/*
 * Turns UI callbacks on this object into NotificationCenter events. Each event carries a
 * ClickUIInfo that wraps the object's own transform, so receivers such as TestUI can read the item
 * id from its name.
 */
using UnityEngine;
using UnityEngine.UI;
using KofEngine;

public class UIButtonClick : MonoBehaviour {

    private Transform mCacheTransform;

    void Awake()
    {
        mCacheTransform = transform;
    }

    public void OnClick()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.UIButtonClick, new ClickUIInfo(mCacheTransform), true);
    }

    public void OnEnterCategory()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.OnEnterCategory, new ClickUIInfo(mCacheTransform), true);
    }

    public void OnEnterPersonalVideo()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.OnEnterPersonalVideo, new ClickUIInfo(mCacheTransform), true);
    }

    public void OnEnterDetailButton()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.OnEnterDetailBtn, new ClickUIInfo(mCacheTransform), true);
    }
}
