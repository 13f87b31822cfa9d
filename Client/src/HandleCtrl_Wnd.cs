/*
 * Controller (handle) settings window. OnEnable announces the window as open and labels the two
 * key rows from customInput.inputString. It also hides the reticle, head tracking, screen-mode
 * controls and SwitchModel_Wnd, then polls the Bluetooth device once a second. OnDisable saves the
 * device address, announces the close and restores what OnEnable hid. Switch changes from
 * SwitchController arrive through NotificationCenter and toggle the mask. The back button can
 * route through a MsgBoxCtrl_Wnd prompt when keys are unset and the switch is on.
 */
using QuaroNo.Api;
using System;
using UnityEngine;

/// <summary>
/// JALTETEC
/// </summary>
public class HandleCtrl_Wnd : WindowBase
{

    /// <summary>
    /// UI根节点Root
    /// </summary>
    private Transform uiroot;
    /// <summary>
    /// Key-binding source, looked up in Awake; an inputString entry equal to "None" counts as an
    /// unset key.
    /// </summary>
    private CustomInput customInput;

    /// <summary>
    /// 开关控制器，控制Button是否可以出现
    /// </summary>
    public SwitchController mSwitchCtrl;

    /// <summary>
    /// 开关蒙版在开关处设置
    /// </summary>
    private Transform mSwitchMask;

    /// <summary>
    /// 单屏第三个按钮
    /// </summary>
    private GameObject mSingleAndDoubleBtn;

    /// <summary>
    /// 光标按钮
    /// </summary>
    private GameObject m2dCanvas;

    /// <summary>
    /// 屏幕瞄准器
    /// </summary>
    private Transform mCross;

    /// <summary>
    /// 蓝牙设备
    /// </summary>
    private Transform mDeviceLbl;

    private static Callback gt;

    /// <summary>
    /// 手柄控制事件
    /// </summary>
    public static class HandleCtrl_Events
    {
        /// <summary>
        /// 控制界面
        /// </summary>
        public static readonly string HandleCtrl_Open = "HandleCtrl_Open";

        /// <summary>
        /// 开关事件
        /// </summary>
        public static readonly string HandleCtrl_SwitchChanged = "HandleCtrl_SwitchChanged";
        /// <summary>
        /// Raised by RightBtnOnClick with the clicked Transform as its parameter.
        /// </summary>
        public static readonly string HandleCtrl_SetBtn = "HandleCtrl_SetBtn";
    }


    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        //初始化UI根节点
        uiroot = transform;
        // Climbs to the topmost ancestor; if there is no parent, uiroot stays this transform.
        while (uiroot.parent)
            uiroot = uiroot.parent;
        //customInput
         customInput = GameObject.FindGameObjectWithTag("TORDEZOProject") .GetComponent<CustomInput>();
        //接收switchController 开关是否启动事件
        NotificationCenter.Instance.AddEventHandler(HandleCtrl_Events.HandleCtrl_SwitchChanged, ReceiveOnSwitchChanged);
        //初始化SwitchMask,遮罩
        mSwitchMask = transform.FindChild("SwitchMask");
        //初始化mDeviceLbl，设备文本
        mDeviceLbl = transform.FindChild("MiddlePanel/Tips/content");
      }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(Callback<WindowBase> initFunc = null)
    { }
    // Use this for initialization
    private void Start() { }

    // Update is called once per frame
    private void Update()
    {}

    private void OnDestroy()
    {
        //取消接收switchController 开关是否启动事件
        NotificationCenter.Instance.RemoveEventHandler(HandleCtrl_Events.HandleCtrl_SwitchChanged,ReceiveOnSwitchChanged);
    }

    private void OnEnable()
    {
       // The same event is raised with false in OnDisable, so listeners can track whether the
       // window is open.
       NotificationCenter.Instance.NotifyEvent(HandleCtrl_Events.HandleCtrl_Open, 
           new ObjectParamArgs<bool>(true), true);
        // Only rows Line_0 and Line_1 are labelled; a row whose index is past inputString.Length
        // keeps its previous text.
        for (int i = 0; i < 2; i++)
        {
            Transform trSetting = transform.FindChild("MiddlePanel/Line_" + i);
            UILabel lbl = trSetting.FindChild("RightBtn/label").GetComponent<UILabel>();
            if ( i < customInput.inputString.Length && lbl != null)
            { 
                // e.g. inputString {"None", "JoystickButton0"} shows "未设置" on row 0 and "已设置" on
                // row 1.
                if ( customInput.inputString[i] == "None" )
                {
                    lbl.text = "未设置";
                }
                else
                {
                    lbl.text = "已设置";
                }
            }
        }
        // Hides the reticle, head tracking and mode buttons while this window covers the view;
        // OnDisable passes true to undo it.
        SetMaskEvent(false);
        // The first check runs after 0.1 s and then every second; CheckBlueToothDevice cancels
        // itself once the switch is off.
        InvokeRepeating("CheckBlueToothDevice",0.1f,1f);
    }

    private void OnDisable()
    {
        // The current address is written on every disable, whether or not a device is connected.
        string deviceAddr = Singleton<TORDEZODevice>.Instance.TORDEZOClient.GetBlueToothDeviceAddress();
        PlayerPrefs.SetString(PlayerPrefsMngr.BlueToothDeviceAddr, deviceAddr);
        PlayerPrefs.Save();
        NotificationCenter.Instance.NotifyEvent(HandleCtrl_Events.HandleCtrl_Open,
           new ObjectParamArgs<bool>(false), true);
        // Must pair with SetMaskEvent(false) in OnEnable so that SwitchModel_Wnd and the reticle
        // come back.
        SetMaskEvent(true);
        CancelInvoke("CheckBlueToothDevice");
    }

    /// <summary>
    /// 接收switchController 开关是否启动事件
    /// </summary>
    private void ReceiveOnSwitchChanged(object obj, EventArgs args, ref bool isIntercept)
    {
        // Unity's overloaded equality reports a destroyed component as null, so a late
        // notification exits here.
        if (this == null || transform == null)
        {
            return;
        }
        ObjectParamArgs<bool> param = args as ObjectParamArgs<bool>;
        if (param == null)
        {
            return;
        }
        if (mSwitchMask == null)
        {
            return;
        }
        // The mask covers the settings while the switch is off and is removed while it is on.
        mSwitchMask.gameObject.SetActive(!param.mParam);

        //还原帮助文档页面
        Transform trHelpPage = transform.FindChild("MiddlePanel/HelpPage");
        // Any switch change also resets the help page to hidden.
        if (trHelpPage != null)
            trHelpPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 检查蓝牙设备名称
    /// </summary>
    private void CheckBlueToothDevice()
    {
        // Once cancelled, polling only restarts on the next OnEnable, even if the switch is turned
        // back on.
        if (!mSwitchCtrl.mSwitchOn)
        {
            CancelInvoke("CheckBlueToothDevice");
            return;
        }
        // A disconnected device shows "未连接"; otherwise the label shows the device name.
        bool isConnect = Singleton<TORDEZODevice>.Instance.TORDEZOClient.IsConnect();
        if (!isConnect)
        {
            if (mDeviceLbl != null)
                mDeviceLbl.GetComponent<UILabel>().text = "未连接";
            return;
        }
        if (mDeviceLbl != null)
            mDeviceLbl.GetComponent<UILabel>().text = Singleton<TORDEZODevice>.Instance.TORDEZOClient.GetBlueToothDeviceName();
    }

    #region UI
    /// <summary>
    /// 打开帮助页面
    /// </summary>
    public void HelpBtnOnClick(Transform clickTransform)
    {
        Transform trHelpPage = transform.FindChild("MiddlePanel/HelpPage");
        if (trHelpPage != null)
            trHelpPage.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭帮助文档
    /// </summary>
    public void HelpPageOnClick(Transform clickTransform)
    {
        if (clickTransform == null)
        {
            return;
        }
        clickTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// 退出界面
    /// </summary>
    public void BackBtnOnClick(Transform clickTransform)
    {
        // Back first only dismisses an open help page and stays in the window.
        Transform trHelpPage = transform.FindChild("MiddlePanel/HelpPage");
        if (trHelpPage != null && trHelpPage.gameObject.activeSelf)
        {
            trHelpPage.gameObject.SetActive(false);
            return;
        }

        //是否弹出设置框，手柄未设置时弹出
        bool NoneHandl = false;
        // Stops at the first key still bound to "None".
        for (int i = 0; i < customInput.DescriptionString.Length; i++)
        {
            if (customInput.inputString[i] == "None")
            {
                NoneHandl = true;
                break;
            }
        }
        //弹框
        if (NoneHandl && mSwitchCtrl.mSwitchOn)
        {
            // Shows the warning box only when the handle is switched on; initMsgBox fills its
            // texts and confirm action.
            TopUILayerManager.Instance.OpenWindow("MsgBoxCtrl_Wnd", initMsgBox);
        }
        else
        {
            // The window's class name matches its child name under TopUILayerManager, so this
            // closes itself.
            TopUILayerManager.Instance.CloseWindow(GetType().Name);
        }
    }


    /// <summary>
    /// Enter设置
    /// </summary>
    public void RightBtnOnClick(Transform clickTransform)
    {
        if (mSwitchCtrl == null)
        {
            return;
        }
        // Key setup is ignored while the switch is off, when the mask also covers the rows.
        if (!mSwitchCtrl.mSwitchOn)
        {
            return;
        }
        NotificationCenter.Instance.NotifyEvent(HandleCtrl_Events.HandleCtrl_SetBtn,
           new ObjectParamArgs<Transform>(clickTransform),true);
    }

    /// <summary>
    /// 信息框是否跳出的修改
    /// </summary>
    /// <param name="baseCtrl"></param>
    private void initMsgBox(WindowBase baseCtrl)
    {
        // Passed to OpenWindow; MsgBoxCtrl_Wnd.Init runs it before copying the texts to its
        // labels.
        MsgBoxCtrl_Wnd ctrl = baseCtrl as MsgBoxCtrl_Wnd;
        if (ctrl == null)
        {
            return;
        }
        ctrl.mTips = "您的手柄键位未全部设置，为避免影响您的体验，将为您关闭手柄功能。";
        ctrl.mCancelText = "继续设置";
        ctrl.mConfirmText = "确认退出";
        // Confirm turns the handle off in PlayerPrefs, switches input back to the head controller
        // and closes this window. No cancel callback is set, so "继续设置" only closes the box and
        // leaves this window open.
        ctrl.mConfirmCallback = () =>
        {
            PlayerPrefs.SetInt(PlayerPrefsMngr.Handle_Switch_On, 0);
            PlayerPrefs.Save();
            NotificationCenter.Instance.NotifyEvent(InputCtrlManager.SwitchInputCtrl, new ObjectParamArgs<Input_Type>(
                                            Input_Type.HeadController), true);
            TopUILayerManager.Instance.CloseWindow(GetType().Name);
        };
    }
    #endregion
    #region 公共方法

    /// <summary>
    /// 设置遮罩及事件
    /// </summary>
    private void SetMaskEvent(bool show)
    {
        if (!show)
        {
            // The lookups run only when hiding; showing reuses the references found at the last
            // hide.
            mSingleAndDoubleBtn = GameObject.Find("SwithSingleAndDoubleButton");
            m2dCanvas = GameObject.Find("2dCanvas");
        }
        // Without a Cardboard SDK instance nothing else changes, including the SwitchModel_Wnd
        // open or close at the end.
        if (Cardboard.SDK == null)
        {
            return;
        }

        CardboardHead cardHead = Cardboard.SDK.GetComponentInChildren<CardboardHead>();

        //影院不设置
        if (!KOFSceneManage.Instance.GetCurrentScene().name.Equals("CinemaScene"))
        {
            // In CinemaScene the reticle and head tracking are left as they are.
            mCross = Cardboard.SDK.transform.FindChild("Head/ReticleCanvas");
            if (mCross != null)
            {
                mCross.gameObject.SetActive(show);
            }
            cardHead.trackRotation = show;
        }
        if (mSingleAndDoubleBtn != null)
        {
            mSingleAndDoubleBtn.SetActive(show);
        }
        if (m2dCanvas != null)
        {
            m2dCanvas.SetActive(show);
        }
        // SwitchModel_Wnd is closed while this window is open and reopened when it closes.
        if (!show)
        {
            TopUILayerManager.Instance.CloseWindow("SwitchModel_Wnd");
        }
        else
        {
            TopUILayerManager.Instance.OpenWindow("SwitchModel_Wnd");
        }
    }
    #endregion
}
