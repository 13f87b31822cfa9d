/*
 * Fills a box's texts from its fields when Init is called, and while enabled waits for either
 * button event of MessageBoxStyle_Wnd. Either event closes that window through KOFWindowManage and
 * then runs its callback if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public enum BTN_STYLE
{
    OKStyle,
    OKCancelStyle,
}

public enum WND_STYLE
{
    WINDOW_NORMAL,
}

/// <summary>
/// A modal message box: the text, one button (OKStyle) or two (OKCancelStyle) with their texts and
/// callbacks. A button's click (the "MessageBoxStyle_FirstButton" / "_SecondButton" events its
/// BtnEventHandle raises) calls its callback and closes the box.
/// </summary>
public class MessageBoxController : MonoBehaviour
{
    public Callback firstBtnCallback;
    public Callback secondBtnCallback;
    public string mText;
    public BTN_STYLE mBtnStyle = BTN_STYLE.OKStyle;
    public WND_STYLE mWndStyle = WND_STYLE.WINDOW_NORMAL;
    public string mFirstBtnText;
    public string mSecondBtnText;

    /// <summary>
    /// Handlers are tied to enable and disable, so a hidden box ignores button events while its
    /// window still exists.
    /// </summary>
    void OnEnable()
    {
        NotificationCenter.Instance.AddEventHandler(MessageBoxStyle_Wnd.MessageBoxStyle_Events.FirstButtonOK, OnFirstButton);
        NotificationCenter.Instance.AddEventHandler(MessageBoxStyle_Wnd.MessageBoxStyle_Events.SecondButtonCancel, OnSecondButton);
    }

    void OnDisable()
    {
        NotificationCenter.Instance.RemoveEventHandler(MessageBoxStyle_Wnd.MessageBoxStyle_Events.FirstButtonOK, OnFirstButton);
        NotificationCenter.Instance.RemoveEventHandler(MessageBoxStyle_Wnd.MessageBoxStyle_Events.SecondButtonCancel, OnSecondButton);
    }

    public void Init()
    {
        KOFHelperFunction.ChangeTextContent(transform, "Text", mText);
        KOFHelperFunction.ChangeTextContent(transform, "FirstButton/Text", mFirstBtnText);
        KOFHelperFunction.ChangeTextContent(transform, "SecondButton/Text", mSecondBtnText);
        // The second button's text is set even when it is hidden; only its visibility follows the
        // style.
        KOFHelperFunction.SetVisible(transform, "SecondButton", mBtnStyle == BTN_STYLE.OKCancelStyle);
    }

    private void OnFirstButton(object obj, EventArgs args)
    {
        Close(firstBtnCallback);
    }

    private void OnSecondButton(object obj, EventArgs args)
    {
        Close(secondBtnCallback);
    }

    private void Close(Callback callback)
    {
        // Closing first removes the window from the manager, so a callback that opens another box
        // gets a fresh window.
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<MessageBoxStyle_Wnd>();
        if (callback != null)
        {
            callback();
        }
    }
}
