/*
 * Boots the application on Android as a persistent object that gathers native plugins, runs a
 * countdown and then opens the first scene. Awake records the local data path, fetches the current
 * activity, asks a native task manager for a start scene and a file to open, and registers plugin
 * callbacks. Start then ticks a one-second timer whose end opens DefaultScene and destroys the
 * splash UI. Native plugins are created lazily through static getters and disposed on quit, while
 * CreateThumbFinished and ReceiveStoreDownloadProgress take strings from native code and
 * rebroadcast them as notifications.
 */
using System;
using System.Diagnostics;
using KofEngine;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class KOFMain : MonoBehaviour
{
    public string DefaultScene = "Main";

    private Transform mCacheTransform;

    /// <summary>
    /// Countdown start value: ShowText shows 8, 7, … 0 at one-second steps and ends the timer on
    /// the tick that shows 0, about eight seconds after Start.
    /// </summary>
    private int mCurrentTime = 8;

    private static KOFMain mInstance;

    private static string mLocalPath;
    /// <summary>
    /// 用于Android插件调用的所谓桥
    /// </summary>
    private AndroidJavaObject myjavaObj;

    /// <summary>
    /// Reading Instance before any KOFMain has run Awake logs an error and still returns null, so
    /// callers must check the result.
    /// </summary>
    public static KOFMain Instance
    {
        get
        {
            if (mInstance == null)
            {
                KofEngine.KOFDebug.LogError("KofMain is null");
            }
            return mInstance;
        }
    }

    #region 插件获取

    private static AndroidJavaObject mActivity;

    private static AndroidJavaObject mBaiduPlugin;

    private static AndroidJavaObject mPreferencePlugin;

    private static AndroidJavaObject mNetDataManagerPlugin;

    private static AndroidJavaObject mStoreDownloadPlugin;

    private static AndroidJavaObject mLocalDataManagerPlugin;

    private static AndroidJavaObject mOpenAppPlugin;

    private static AndroidJavaObject mLauncherNetWorkPlugin;

    private static AndroidJavaObject mLauncherPowermanagePlugin;

    private static AndroidJavaObject mMediaRouteProvider;

    /// <summary>
    /// Every plugin getter below follows the same pattern: the Java object is created on first read
    /// and cached in its static field; if construction throws AndroidJavaException, the error is
    /// logged, the getter returns null, and the next read tries again.
    /// </summary>
    public static AndroidJavaObject BaiduPlugin
    {
        get
        {
            if (mBaiduPlugin == null)
            {
                try
                {
                    mBaiduPlugin = new AndroidJavaObject("com.landelia.TEST.Statistics");
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError("BaiduPlugin is null" + e);
                }
            }
            return mBaiduPlugin;
        }
    }

    /// <summary>
    /// mActivity is filled in Awake from UnityPlayer.currentActivity; reading this earlier logs an
    /// error and yields null.
    /// </summary>
    public static AndroidJavaObject MainActivity
    {
        get
        {
            if (mActivity == null)
            {
                Debug.LogError("mActivity is null");
                return null;
            }
            return mActivity;
        }
    }


    public static AndroidJavaObject PreferencePlugin
    {
        get
        {
            if (mPreferencePlugin == null)
            {
                try
                {
                    mPreferencePlugin = new AndroidJavaObject("com.telvetra.vrlauncher.util.SavePreferenceData");
                }
                catch (AndroidJavaException ex)
                {
                    KofEngine.KOFDebug.LogError(ex.ToString());
                }
                return mPreferencePlugin;
            }
            return mPreferencePlugin;
        }
    }

    public static AndroidJavaObject NetDataManagerPlugin
    {
        get
        {
            if (mNetDataManagerPlugin == null)
            {
                try
                {
                    mNetDataManagerPlugin = new AndroidJavaObject("com.unity.data.NetDataManager");
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
            return mNetDataManagerPlugin;
        }
    }

    public static AndroidJavaObject StoreDownloadPlugin
    {
        get
        {
            if (mStoreDownloadPlugin == null)
            {
                try
                {
                    mStoreDownloadPlugin = new AndroidJavaObject("com.unity.data.DownloadCommand");
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
            return mStoreDownloadPlugin;
        }
    }

    public static AndroidJavaObject LocalDataManagerPlugin
    {
        get
        {
            if (mLocalDataManagerPlugin == null)
            {
                try
                {
                    mLocalDataManagerPlugin = new AndroidJavaObject("com.unity.data.LocalDataManager");
                }
                catch (AndroidJavaException e)
                {

                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
            return mLocalDataManagerPlugin;
        }
    }

    public static AndroidJavaObject OpenAppPlugin
    {
        get
        {
            if (mOpenAppPlugin == null)
            {
                try
                {
                    mOpenAppPlugin = new AndroidJavaObject("com.landelia.TEST.ApkUtils");
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
            return mOpenAppPlugin;
        }
    }

    public static AndroidJavaObject LauncherNetWorkPlugin
    {
        get
        {
            if (mLauncherNetWorkPlugin == null)
            {
                try
                {
                    mLauncherNetWorkPlugin = new AndroidJavaObject("com.example.com.renmelia.kyo.LauncherNetWork");
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
            return mLauncherNetWorkPlugin;
        }
    }

    public static AndroidJavaObject LauncherPowermanagePlugin
    {
        get
        {
            if (mLauncherPowermanagePlugin == null)
            {
                try
                {
                    mLauncherPowermanagePlugin = new AndroidJavaObject("com.example.com.renmelia.kyo.PowerManage");
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
            return mLauncherPowermanagePlugin;
        }
    }

    public static AndroidJavaObject MediaRouteProvider
    {
        get
        {
            if (mMediaRouteProvider == null)
            {
                try
                {
                    mMediaRouteProvider = new AndroidJavaObject("com.example.com.renmelia.kyo.MediaRouteProvider");
                }
                catch (AndroidJavaException e)
                {
                    KofEngine.KOFDebug.LogError(e.ToString());
                }
            }
            return mMediaRouteProvider;
        }
    }

    #endregion

    /// <summary>
    /// Holds Application.persistentDataPath until Awake replaces it with the native ROOT value, if
    /// that lookup succeeds.
    /// </summary>
    public static string LocalPath {
        get { return mLocalPath; }
    }

    // Use this for initialization
    void Awake()
    {
        // Set before the native lookup below, so a failed lookup still leaves a usable path.
        mLocalPath = Application.persistentDataPath;       
        // Screen sleep stays disabled while the app runs; OnApplicationQuit restores the system
        // setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        mCacheTransform = transform;
        mInstance = this;
        // Kept across scene loads, since EndTimer opens another scene while this object keeps
        // serving the static instance and the native callbacks addressed to it by name.
        DontDestroyOnLoad(transform);
        Localization.language = "Chinese";
        UnitySingleton<MusicManager>.Instance.Init();

        Application.targetFrameRate = 75;
        //启动路线
        myjavaObj = new AndroidJavaObject("com.example.com.renmelia.kyo.UnityTaskManage");
        if (myjavaObj != null)
        {
            //回调路线
            string sceneName = myjavaObj.CallStatic<string>("ExcuteTask");
            // An empty result from the native task keeps the DefaultScene set in the inspector.
            if (!String.IsNullOrEmpty(sceneName))
            {
                DefaultScene = sceneName;
            }
            string filePath = myjavaObj.CallStatic<string>("ExcuteTask");
            // A second ExcuteTask result, when non-empty, is handed to UIOpenTask as a file path.
            if(!String.IsNullOrEmpty(filePath))
            {
                UIOpenTask.Instance.AddOpenTask(new UIOpenTask.UITask(filePath));
            }
        }
        
        // The current activity is fetched before the plugin calls that need it: SetContex and
        // RegisterReceiver receive it, and MainActivity returns null until this runs.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        if (BaiduPlugin != null)
        {
            BaiduPlugin.Call("SetContex", mActivity);
            BaiduPlugin.Call("onPageStart", "D3dUnityActivity");
        }
        if(StoreDownloadPlugin != null)
        {
            // Passes this GameObject's name and the method name so the native store can reach
            // ReceiveStoreDownloadProgress; renaming either the object or the method breaks the
            // callback.
            StoreDownloadPlugin.Call("RegistProgressNotification", name, "ReceiveStoreDownloadProgress");
        }
        if(LauncherPowermanagePlugin != null)
        {
            LauncherPowermanagePlugin.Call("RegisterReceiver", MainActivity);
        }
        // If the native LocalPath class cannot be created, the exception is logged and mLocalPath
        // keeps persistentDataPath.
        try
        {
            AndroidJavaObject localPath = new AndroidJavaObject("com.telvetra.vrlauncher.localization.LocalPath");
            if (localPath != null)
            {
                // The native ROOT value overrides persistentDataPath, and the temporary Java
                // object is disposed right after reading it.
                mLocalPath = localPath.GetStatic<string>("ROOT");
                localPath.Dispose();
            }
        }
        catch (AndroidJavaException e)
        {
            KofEngine.KOFDebug.LogError(e.ToString());
        }

        //多媒体手势插件初始化
        if (MediaRouteProvider != null)
        {
            MediaRouteProvider.Call("setUnityActivity", mActivity);
        }

        // Lets other code trigger StartAcross through the notification center; OnDestroy removes
        // the same handler.
        NotificationCenter.Instance.AddEventHandler(EventEnums.StartAcross, ReceiveStartAcross);
    }

    void Start()
    {
        StartTimer();
    }

    void OnDestroy() {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StartAcross, ReceiveStartAcross);
    }

    /// <summary>
    /// 插件回收
    /// </summary>
    private void OnApplicationQuit()
    {
        // Restores sleep behaviour, sends onPageEnd, and unregisters the native receivers before
        // disposing each plugin, because the unregister calls go through the same Java objects
        // that Dispose releases.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        if (mBaiduPlugin != null)
        {
            mBaiduPlugin.Call("onPageEnd", "D3dUnityActivity");
        }
        if (NetDataManagerPlugin != null)
        {
            NetDataManagerPlugin.Dispose();
        }
        if (PreferencePlugin != null)
        {
            PreferencePlugin.Dispose();
        }
        if (BaiduPlugin != null)
        {
            BaiduPlugin.Dispose();
        }
        if (StoreDownloadPlugin != null)
        {
            StoreDownloadPlugin.Call("UnRegistProgressNotification");
            StoreDownloadPlugin.Dispose();
        }
        if (LocalDataManagerPlugin != null)
        {
            LocalDataManagerPlugin.Dispose();
        }
        if (OpenAppPlugin != null)
        {
            OpenAppPlugin.Dispose();
        }
        if (LauncherNetWorkPlugin != null)
        {
            LauncherNetWorkPlugin.Dispose();
        }
        if (LauncherPowermanagePlugin != null)
        {
            // UnRegisterReceiver is given the same activity that RegisterReceiver received in
            // Awake.
            LauncherPowermanagePlugin.Call("UnRegisterReceiver", MainActivity);
            LauncherPowermanagePlugin.Dispose();
        }
        if (MediaRouteProvider != null)
        {
            MediaRouteProvider.Call("OpenAutoLightMode");
            MediaRouteProvider.Dispose();
        }
    }

    /// <summary>
    /// 退出系统
    /// </summary>
    void Update() {
        // Unity reports the Android back button as Escape, so pressing back closes the launcher
        // through the native task manager and then quits.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (myjavaObj != null) {
                myjavaObj.CallStatic("CloseLauncher", mActivity);
            }
            Application.Quit();

        }

    }

    private void StartTimer()
    {
        // The first ShowText call runs immediately, then once per second until EndTimer cancels
        // it.
        InvokeRepeating("ShowText", 0, 1);
    }

    private void ShowText()
    {
        ChangeText(mCacheTransform, "UI/Panel/TextTimer", mCurrentTime.ToString());
        // The check comes after writing the text, so 0 is displayed before the scene opens; the
        // decrement below takes mCurrentTime to -1, which no later tick sees because the invoke is
        // cancelled.
        if (mCurrentTime <= 0)
        {
            EndTimer();
        }
        mCurrentTime--;
    }

    private void EndTimer()
    {
        // Guarded because StartAcross can call this whether or not the countdown is still running.
        if (IsInvoking("ShowText"))
        {
            CancelInvoke("ShowText");
        }
        // Opens DefaultScene, which Awake may have replaced with the scene name from the native
        // task.
        KOFSceneManage.Instance.OpenScene(DefaultScene);

        // Removes the splash UI subtree under this object; the local variable hides
        // Component.transform only inside this method.
        Transform transform = mCacheTransform.FindChild("UI");
        if (transform != null)
        {
            Destroy(transform.gameObject);
            transform = null;
        }
    }

    /// <summary>
    /// The path is resolved relative to root, and a missing root, path, child or Text component
    /// makes the call a silent no-op.
    /// </summary>
    private void ChangeText(Transform root, string path, string content)
    {
        if (root == null || string.IsNullOrEmpty(path))
        {
            return;
        }
        Transform t = root.FindChild(path);
        if (t == null)
        {
            return;
        }
        Text m = t.GetComponent<Text>();
        if (m == null)
        {
            return;
        }
        m.text = content;
    }

    /// <summary>
    /// 开启分屏界面
    /// </summary>
    public void StartAcross()
    {
        // Ends the countdown early so the scene opens at once, then reports a split-screen event
        // through BaiduPlugin when that object is available.
        EndTimer();
        if (BaiduPlugin != null)
        {
            BaiduPlugin.Call("onEvent", "two screen", "进入分屏界面");
        }
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName"></param>
    public void LoadScene(string sceneName)
    {
        // Thin entry point that delegates to the scene manager; sceneName is not checked here.
        KOFSceneManage.Instance.OpenScene(sceneName);      
    }

    /// <summary>
    /// 解析原生传给Unity的参数
    /// </summary>
    /// <param name="args"></param>
    public void CreateThumbFinished(string args)
    {
        // The raw native string is passed unparsed to CreateThumbArgs and broadcast as
        // CreateThumbFinished.
        NotificationCenter.Instance.NotifyEvent(EventEnums.CreateThumbFinished, new CreateThumbArgs(args), false);
    }

    /// <summary>
    /// 接收原生商店的下载进度信息
    /// </summary>
    /// <param name="downloadedInfo"></param>
    public void ReceiveStoreDownloadProgress(string downloadedInfo)
    {
        // Entry point for the native progress callback registered in Awake; forwards the raw
        // string as a ButtonState, and a finished download as DownloadFinished too.
        ButtonState state = new ButtonState(downloadedInfo);
        NotificationCenter.Instance.NotifyEvent(EventEnums.StoreDownloadProcess, state, false);
        // DownloadFinished listeners get the same ButtonState instance already sent with
        // StoreDownloadProcess.
        if (state.mIsFinished)
        {
            NotificationCenter.Instance.NotifyEvent(EventEnums.DownloadFinished, state, false);
        }
    }

    public void OpenAndroidToast(string content)
    {
        GameObject messageBox = KOFWindowManage.Instance.OpenMessageBox(UIPathEnum.MessageBox, content);
        // Positioning needs the box, a main camera and the headset SDK; if any is missing, the box
        // stays where OpenMessageBox put it.
        if (messageBox != null && Camera.main != null && Cardboard.SDK != null)
        {
            // Places the box two units ahead of the camera: a camera at (0, 1, 0) facing (0, 0, 1)
            // puts it at (0, 1, 2), turned to match the head orientation.
            messageBox.GetComponent<RectTransform>().anchoredPosition3D = Camera.main.transform.position + Camera.main.transform.forward * 2;
            messageBox.transform.rotation = Cardboard.SDK.HeadPose.Orientation;
        }
        
    }

    private void ReceiveStartAcross(object obj, System.EventArgs args) {
        // A destroyed component compares equal to null through Unity's equality override, so a
        // StartAcross notification after destruction is dropped.
        if (this == null) {
            return;
        }
        StartAcross();
    }
}
