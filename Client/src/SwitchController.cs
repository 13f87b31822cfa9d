/*
 * Handle on/off switch whose state persists in PlayerPrefs under Handle_Switch_On. Every apply
 * raises SwitchInputCtrl, choosing the handle or head controller, and plays the icon tween forward
 * or in reverse. OnTweenFinished sets the ON/OFF text and sprite and broadcasts
 * HandleCtrl_SwitchChanged, which HandleCtrl_Wnd uses for its mask.
 */
using UnityEngine;
using QuaroNo.Api;
/// <summary>
/// 开关控制    切换界面让handleCtrl_wnd执行 OnEnable
/// </summary>
public class SwitchController : MonoBehaviour
{
    //手柄图标
    public Transform switchIcon;

    //手柄图标移动
    private TweenPosition tp;

    /// <summary>
    /// The initial true is replaced from PlayerPrefs on every OnEnable.
    /// </summary>
    public bool mSwitchOn = true;

    //关的颜色
    private Color mOffColor = new Color(182.0f / 255, 180.0f / 255, 180.0f / 255, 150.0f / 255);

    //开的颜色
    private Color mOnColor = new Color(58.0f / 255, 189.0f / 255, 232.0f / 255, 150.0f / 255);

    void Awake()
    {
        //获取手柄图标TweenPosition组件
        tp = switchIcon.GetComponent<TweenPosition>();
    }
    void Start()
    {
    }

    void OnEnable()
    {
        //获取
        mSwitchOn = PlayerPrefs.GetInt(PlayerPrefsMngr.Handle_Switch_On, 0) == 1;
        PlayTween(mSwitchOn);
    }

    public void PlayTween(bool isSwitch)
    {
        if (!isSwitch)
        {
            NotificationCenter.Instance.NotifyEvent(InputCtrlManager.SwitchInputCtrl, new ObjectParamArgs<Input_Type>(
                                            Input_Type.HeadController), true);
            tp.PlayReverse();
        }
        else
        {

            NotificationCenter.Instance.NotifyEvent(InputCtrlManager.SwitchInputCtrl, new ObjectParamArgs<Input_Type>(
                                                                        Input_Type.HandleController), true);
            tp.PlayForward();
        }
    }

    void OnClick()
    {         
        // The new state is saved before the tween plays, so a reopened window restores it.
        mSwitchOn = !mSwitchOn;

        PlayerPrefs.SetInt(PlayerPrefsMngr.Handle_Switch_On, mSwitchOn ? 1 : 0);
        PlayerPrefs.Save();
        PlayTween(mSwitchOn);
    }

    /// <summary>
    /// Reads mSwitchOn when called, so the icon and the broadcast reflect the latest state even
    /// after quick repeated clicks.
    /// </summary>
    public void OnTweenFinished()
    {

        if (!mSwitchOn)
        {
            UILabel label = switchIcon.GetComponentInChildren<UILabel>();
            label.text = "OFF";
            UISprite sprite = switchIcon.GetComponentInChildren<UISprite>();
            sprite.spriteName = "switch_off";
        }
        else
        {
            UILabel label = switchIcon.GetComponentInChildren<UILabel>();
            label.text = "ON";
            UISprite sprite = switchIcon.GetComponentInChildren<UISprite>();
            sprite.spriteName = "switch_on";
        }

        NotificationCenter.Instance.NotifyEvent(HandleCtrl_Wnd.HandleCtrl_Events.HandleCtrl_SwitchChanged,
            new ObjectParamArgs<bool>(mSwitchOn), true);
    }
}
