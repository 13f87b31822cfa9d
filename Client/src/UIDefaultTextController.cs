/*
 * Turns the Text component on this object on and off in answer to ShowDefaultUI and HideDefaultUI
 * notices. Only the component's enabled flag changes, so the text content and the GameObject stay
 * as they are, and without a Text component both handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDefaultTextController : MonoBehaviour {


    private Transform mCacheTransform;

    private Text mText;
	// Use this for initialization
	void Awake () {
        mCacheTransform = transform;
        mText = mCacheTransform.GetComponent<Text>();

        //通知显示和隐藏
        NotificationCenter.Instance.AddEventHandler(EventEnums.ShowDefaultUI, ReceiveShowDefaultText);
        NotificationCenter.Instance.AddEventHandler(EventEnums.HideDefaultUI, ReceiveHideDefaultText);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowDefaultUI, ReceiveShowDefaultText);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.HideDefaultUI, ReceiveHideDefaultText);
    }

    //显示默认ui
    private void ReceiveShowDefaultText(object obj, System.EventArgs args)
    {
        if(mText != null )
        {
            mText.enabled = true;
        }
    }

    //隐藏默认UI
    private void ReceiveHideDefaultText(object obj, System.EventArgs args)
    {
        if(mText != null )
        {
            mText.enabled = false;
        }
    }
}
