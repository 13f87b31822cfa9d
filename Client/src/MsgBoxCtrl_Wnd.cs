/*
 * Confirm/cancel message box opened through TopUILayerManager. Init lets the opener's callback
 * fill the tip text, the button texts and the callbacks, then copies the texts onto the labels.
 * Either button runs its callback if one is set and then closes the box by its class name.
 */
using UnityEngine;

/// <summary>
/// 信息框根界面
/// </summary>
public class MsgBoxCtrl_Wnd : WindowBase
{
    [HideInInspector]
    public string mTips;

    public Callback mConfirmCallback;

    public Callback mCancelCallback;

    [HideInInspector]
    public string mConfirmText;
    [HideInInspector]
    public string mCancelText;

    /// <summary>
    /// initFunc must run before the label assignments. Without a callback, the labels show whatever
    /// the fields held from the previous opening.
    /// </summary>
    public override void Init(Callback<WindowBase> initFunc = null)
    {
        if (initFunc != null )
        {
            initFunc(this);
        }
        transform.FindChild("Tips").GetComponent<UILabel>().text = mTips;
        transform.FindChild("CancelBtn/label").GetComponent<UILabel>().text = mCancelText;
        transform.FindChild("ConfirmBtn/label").GetComponent<UILabel>().text = mConfirmText;
    }
    public void ConfirmBtnOnClick(Transform trans)
    {
        if (mConfirmCallback != null)
        {
            mConfirmCallback();
        }
        TopUILayerManager.Instance.CloseWindow(GetType().Name);
    }

    public void CancelBtnOnClick(Transform trans)
    {
        if (mCancelCallback != null)
        {
            mCancelCallback();
        }
        TopUILayerManager.Instance.CloseWindow(GetType().Name);
    }
}
