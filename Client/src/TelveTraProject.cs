/*
 * Starts the device client and music manager and sets the localization language. At startup it
 * picks the input controller: the Bluetooth handle is used when the same stored device is
 * connected and its saved switch is on, otherwise head control. It then polls for the handle a few
 * more times. Public and private string callbacks turn device and download reports into
 * NotificationCenter events. Plugging in a headphone opens a message box, and the box's button or
 * the next single click closes it and sends an event carrying the chosen input type.
 */
using System;
using System.Text;
using QuaroNo.Api;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using EventArgs = System.EventArgs;

public class TelveTraProject : MonoBehaviour
{
    public static string receiveClassName = "TelveTraProject";
    private NetWorkInfo netWorkInfo = new NetWorkInfo();

    /// <summary>
    /// Number of handle checks left. Start sets it to 10, and a successful check sets it to 0, so
    /// the next repeat cancels itself.
    /// </summary>
    private int mCheckTimes = 0;
    /// <summary>
    /// True from InsertHeadphone until OnSingleClick or the message box button clears it. It
    /// decides what a single click means.
    /// </summary>
    private bool isHeadset;

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Singleton<TORDEZODevice>.Instance.TORDEZOClient.Init();
        UnitySingleton<MusicManager>.Instance.Init();
        var language = ConfigUtil.GetStringField(ConfigType.LANGUAGE);
        // Uses "Chinese" when no language is configured.
        if (string.IsNullOrEmpty(language))
        {
            language = "Chinese";
        }
        Localization.language = language;
    }

    private void Start()
    {
        #region 控制器初始化
        // The first check runs at 0.1 s and then every 0.3 s, so the ten checks span about 2.8 s.
        // The eleventh call, at 3.1 s, cancels the repeat.
        mCheckTimes = 10;
        isHeadset = false;
        // Head control below is chosen only while mInputType is still None after the handle check.
        GazeTarget.mInputType = Input_Type.None;
        if (Singleton<TORDEZODevice>.Instance.TORDEZOClient.IsConnect())
        {
            string address = Singleton<TORDEZODevice>.Instance.TORDEZOClient.GetBlueToothDeviceAddress();
            string lasttime_str = PlayerPrefs.GetString(PlayerPrefsMngr.BlueToothDeviceAddr, "None");
            // The handle needs the connected address to equal the stored one and the saved switch
            // to be 1. Missing prefs read as "None" and 0.
            if (address.Equals(lasttime_str) && PlayerPrefs.GetInt(PlayerPrefsMngr.Handle_Switch_On, 0) == 1)
            {
                NotificationCenter.Instance.NotifyEvent(InputCtrlManager.SwitchInputCtrl, new ObjectParamArgs<Input_Type>(Input_Type.HandleController), true);
            }
        }
        // 开启蓝牙手柄检测 0.3秒检测一次 一共检查10次
        InvokeRepeating("CheckBlueToothOnLine", 0.1f, 0.3f);
        // 开启陀螺仪控制
        if (GazeTarget.mInputType == Input_Type.None)
        {
            NotificationCenter.Instance.NotifyEvent(InputCtrlManager.SwitchInputCtrl, new ObjectParamArgs<Input_Type>(Input_Type.HeadController), true);
        }
        // Removed again in OnDestroy, so a destroyed instance gets no cancel events.
        NotificationCenter.Instance.AddEventHandler(CustomInput.CustomInput_Events.OnHandleCancelClick, OnReceiveCancelClick);
        #endregion 控制器初始化
    }

    private void OnDestroy()
    {
        // Also stops the window coroutines started by InsertHeadphone.
        StopAllCoroutines();
        NotificationCenter.Instance.RemoveEventHandler(CustomInput.CustomInput_Events.OnHandleCancelClick, OnReceiveCancelClick);
    }

    private void OnReceiveCancelClick(object obj, EventArgs args, ref bool isIntercept)
    {
        // Cancel is forwarded only while the handle controller is the active input.
        if (GazeTarget.mInputType != Input_Type.HandleController)
        {
            return;
        }
        NotificationCenter.Instance.NotifyEvent(InputCtrlManager.HandleCtrl_Cancel, null, true);
    }

    public void ReceiveGetBatteryInfo(string data)
    {
        Debug.logger.Log("TORDEZOLauncher", "ReceiveGetBatteryInfo : " + data);
        int last = 0;
        // The event carries the new level. It is 0 when the string is not an integer.
        int.TryParse(data, out last);
        // The raw string is stored even when it does not parse.
        netWorkInfo.battery = data;
        NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_BatteryChange, new ObjectParamArgs<int>(last), false);
    }

    public void ReceiveCharge()
    {
        netWorkInfo.isCharge = true;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveChargeing, null, false);
    }

    public void ReceiveNotCharge()
    {
        netWorkInfo.isCharge = false;
        NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveNoChargeing, null, false);
    }

    private void ReceiveBtnStateChange(string data)
    {
        ButtonState state = new ButtonState(data);
        NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_BtnStateChange, new ObjectParamArgs<ButtonState>(state), true);
    }

    private void ReceiveStoreDownloadProgress(string data)
    {
        ButtonState state = new ButtonState(data);
        NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_DownloadProcess, new ObjectParamArgs<ButtonState>(state), true);
        // The finish event always follows the progress event and carries the same ButtonState.
        if (state.mIsFinished)
        {
            NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_DownloadFinish, new ObjectParamArgs<ButtonState>(state), true);
        }
    }

    private void ReceiveDownloadVideo(string data)
    {
        if (data == null)
        {
            return;
        }
        NotificationCenter.Instance.NotifyEvent(AllAppinfoModel.MineDownLoadEvent.ReceiveAllDownloadVideo, new ObjectParamArgs<string>(data), true);
    }

    private void ReceiveDownloadGame(string data)
    {
        NotificationCenter.Instance.NotifyEvent(AllAppinfoModel.MineDownLoadEvent.ReceiveAllDownloadGame, new ObjectParamArgs<string>(data), true);
    }

    private void ReciveDetailAppinfo(string data)
    {
        // Data is one status digit, one separator character, then JSON. The length guard keeps the
        // Substring calls in range. Exactly two characters leave an empty JSON part, which the
        // check below stops.
        if (string.IsNullOrEmpty(data) || data.Length < 2)
        {
            return;
        }
        string code_str = data.Substring(0, 1);
        int code = 0;
        // A first character that is not a digit fails to parse and leaves code at 0, so it goes
        // down the same path as status 0.
        int.TryParse(code_str, out code);
        string json_Str = data.Substring(2, data.Length - 2);
        if (!string.IsNullOrEmpty(json_Str) && code == 0)
        {
            // The JSON is unwrapped in two steps. The value under "appInfoResponse" is turned back
            // into a string and parsed again, and then "body" is parsed as AppInfo. The event is
            // sent only if every step gives a non-null result.
            JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject(json_Str) as JsonObject;
            if (jsonObject != null && jsonObject.ContainsKey("appInfoResponse"))
            {
                json_Str = jsonObject["appInfoResponse"].ToString();
                jsonObject = SimpleJson.SimpleJson.DeserializeObject(json_Str) as JsonObject;
                if (jsonObject != null && jsonObject.ContainsKey("body"))
                {
                    json_Str = jsonObject["body"].ToString();
                    AppInfo info = SimpleJson.SimpleJson.DeserializeObject<AppInfo>(json_Str);
                    if (info != null)
                    {
                        NotificationCenter.Instance.NotifyEvent(AllAppinfoModel.MineDownLoadEvent.ReciveDetailAppinfoEvent, new ObjectParamArgs<AppInfo>(info), true);
                    }
                }
            }
        }
    }

    public void OnSingleClick()
    {
        // While the headphone prompt is open, the first click closes it and announces headset
        // control. Otherwise the click is forwarded as a plain headset click.
        if (isHeadset)
        {
            isHeadset = false;
            UnitySingleton<KOFWindowManage>.Instance.CloseWindow<MessageBoxStyle_Wnd>();
            NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_InsertHeadphone, new ObjectParamArgs<Input_Type>(Input_Type.HeadSetController), false);
        }
        else
        {
            NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_HeadsetClick, null, false);
        }
    }

    public void OnDoubleClick()
    {
    }

    public void OnLongPress()
    {
    }

    public void InsertHeadphone()
    {
        isHeadset = true;
        // In MainScene the box goes under the current scene's MsgRoot; elsewhere it goes under
        // this object's MsgRoot child.
        if (SceneManager.GetActiveScene().name.Equals("MainScene"))
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<MessageBoxStyle_Wnd>(UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot"), new ObjectParamArgs<Callback<Transform>>(initFunc)));
        }
        else
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<MessageBoxStyle_Wnd>(transform.Find("MsgRoot"), new ObjectParamArgs<Callback<Transform>>(initFunc)));
        }
    }

    private void initFunc(Transform transRoot)
    {
        MessageBoxController msgCtrl = transRoot.GetComponent<MessageBoxController>();
        if (msgCtrl != null)
        {
            msgCtrl.firstBtnCallback = firstBtnCallback;
            msgCtrl.mText = "已 插 上 耳 机，点 击 耳 机 按 钮 激 活 线 控";
            msgCtrl.mBtnStyle = BTN_STYLE.OKStyle;
            msgCtrl.mFirstBtnText = "继续使用头控";
            msgCtrl.mWndStyle = WND_STYLE.WINDOW_NORMAL;
            msgCtrl.Init();
            // A parented box sits at its parent's origin. A box with no parent is placed in world
            // space in front of the viewer.
            if (transRoot.parent != null)
            {
                transRoot.localPosition = Vector3.zero;
            }
            else if (transRoot != null && Camera.main != null && Cardboard.SDK != null)
            {
                // The point 2 units ahead of the camera, kept at camera height. Example: a camera
                // at (0,1.6,0) looking down toward +z still puts the box at y 1.6 and z about 2 or
                // less, level with the eyes.
                Vector3 forward = Camera.main.transform.position + Camera.main.transform.forward * 2;
                transRoot.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(forward.x, Camera.main.transform.position.y, forward.z);

                Quaternion quaternion = Cardboard.SDK.HeadPose.Orientation;
                Vector3 euler = quaternion.eulerAngles;
                // Keeps only the head's yaw, so the box faces the viewer's heading without
                // tilting.
                euler.Set(0, euler.y, 0);
                transRoot.transform.rotation = Quaternion.Euler(euler);
            }
        }
    }

    private void firstBtnCallback()
    {
        isHeadset = false;
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<MessageBoxStyle_Wnd>();
        // Choosing head control sends the same event as pulling the headphone out.
        NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_PullOutHeadphone, new ObjectParamArgs<Input_Type>(Input_Type.HeadController), false);
    }

    public void PullOutHeadphone()
    {
        NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_PullOutHeadphone, new ObjectParamArgs<Input_Type>(Input_Type.HeadController), false);
    }

    private void ReceiveButtonClickDelete(string data)
    {
        NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_DeleteApp, null, true);
    }

    private void ReceiveUseLLDownload(string data)
    {
        ButtonState state = new ButtonState(data);
        NotificationCenter.Instance.NotifyEvent(AndroidEvents.AndroidReceive_BtnStateChange, new ObjectParamArgs<ButtonState>(state), true);
    }

    private void Update()
    {
        // Disposes the device client before quitting.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<TORDEZODevice>.Instance.TORDEZOClient.Dispose();
            Application.Quit();
        }
    }
    /// <summary>
    /// 检查蓝牙手柄设备
    /// </summary>
    private void CheckBlueToothOnLine()
    {
        // Reached after ten checks or after a successful one, and stops the repeat.
        if (mCheckTimes <= 0)
        {
            CancelInvoke("CheckBlueToothOnLine");
            return;
        }
        mCheckTimes--;
        if (Singleton<TORDEZODevice>.Instance.TORDEZOClient.IsConnect())
        {
            string address = Singleton<TORDEZODevice>.Instance.TORDEZOClient.GetBlueToothDeviceAddress();
            string lasttime_str = PlayerPrefs.GetString(PlayerPrefsMngr.BlueToothDeviceAddr, "None");
            if (address.Equals(lasttime_str) && PlayerPrefs.GetInt(PlayerPrefsMngr.Handle_Switch_On, 0) == 1)
            {
                NotificationCenter.Instance.NotifyEvent(InputCtrlManager.SwitchInputCtrl, new ObjectParamArgs<Input_Type>(Input_Type.HandleController), true);
                // Also tells the handle window that its switch is now on.
                NotificationCenter.Instance.NotifyEvent(HandleCtrl_Wnd.HandleCtrl_Events.HandleCtrl_SwitchChanged, new BoolParamArgs(true), false);
                mCheckTimes = 0;
            }
        }
    }

    public void OnApplicationQuit()
    {
        KOFHelperFunction.SendStayInLauncherTime();
    }
}
