/*
 * VideoTask carries one video's path, id, title, display type and store flag. VideoSeting_Wnd
 * receives it in Start and plays it on the Box009 mesh. The MediaPlayerCtrlReady event starts
 * MediaPlayStart, which waits for the SRYY window's ready event and offers a replay when
 * PlayerPrefs holds the title. Otherwise it loads the local file or asks the server for a stream
 * URL. The network state decides between requesting at once, showing a reminder panel until
 * Allow4GBtn arrives, or opening a retry box that reruns the ready handler. SetPlayerDisplayMode
 * and SetPlayerCameraMode split stereo video between the eyes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EventHandler = NotificationCenter.InterceptEventHandler;
public class VideoTask
{
    public string FilePath;

    public long ID;

    public string Title;

    /// <summary>
    /// SetPlayerDisplayMode reads this value. 1 and 5 split the frame side by side, 2 and 6 split
    /// it top over bottom, and 0, 4 or any other value leave the meshes unchanged. MediaPlayStart
    /// overwrites it with 1 when a local path contains "3D".
    /// </summary>
    public int videoType;

    /// <summary>
    /// Picks "&amp;from=store" or "&amp;from=launcher" in the stream request and is passed to
    /// SendLocalPlayToService. It also makes MediaPlayStart open the FromStore_Wnd overlay, which
    /// OnDestroy closes.
    /// </summary>
    public bool FromStore;

    public VideoTask(string filePath, long id, string title = null, int type = 0, bool fromStore = false)
    {
        this.FilePath = filePath;
        this.ID = id;
        this.Title = title;
        this.videoType = type;
        this.FromStore = fromStore;
    }
}
public class VideoSeting_Wnd : KOFWindowBase
{
    public VideoTask mUitask;
    public MediaPlayerCtrl mMediaPlayerCtrl;
    /// <summary>
    /// The "Canvas/Panel" child, shown when the network state is 2 and hidden again by
    /// OnReceiveAllow4G.
    /// </summary>
    private Transform ReminderNet;
    private MeshRenderer mMeshRender;
    /// <summary>
    /// Only ever set to true, by OnReceiveAllow4G. Once set, later MediaPlayStart runs, such as a
    /// retry, stream without needing network state 1.
    /// </summary>
    private bool isAllow4G;
    private Shader m3DShader;

    /// <summary>
    /// Set by the SRYYWndReady event. MediaPlayStart polls it each frame and loads nothing before
    /// it turns true.
    /// </summary>
    private bool mSRYYWndReady = false;
    public VideoSeting_Wnd()
    {
    }
    public override void Awake()
    {
        base.Awake();
        this.mAssetBundleName = "videoseting_screen";
        this.mAssetName = "VideoSeting_Wnd";
    }
    /// <summary>
    /// Holds the int carried by the last ReplayBtn event; Start resets it to -1.
    /// </summary>
    private int mReplayBtnClick = -1;
    public override void Start(params object[] args)
    {
        Transform vParent = null;
        // The task and the parent are read only when at least two args are given, and the casts
        // throw if their types differ. With fewer args, mUitask keeps whatever value it already
        // had.
        if (args != null && args.Length > 1)
        {
            this.mUitask = (VideoTask)args[0];
            vParent = (Transform)args[1];
        }
        if (vParent != null)
        {
            this.transform.SetParent(vParent, false);
        }

        // Box009 carries both the player and the mesh that the stereo modes put on the "left"
        // layer.
        Transform mTransform = this.transform.FindChild("Canvas/Box009");
        ReminderNet = transform.FindChild("Canvas/Panel");
        this.mMeshRender = mTransform.GetComponent<MeshRenderer>();
        if (mTransform != null)
        {
            this.mMediaPlayerCtrl = mTransform.GetComponent<MediaPlayerCtrl>();
        }

        mReplayBtnClick = -1;
        // Shader given to both eye meshes by the stereo modes of SetPlayerDisplayMode.
        m3DShader = Shader.Find("TORDEZO/TordezoOutSide");
    }

    public override void OnEnable()
    {
        base.OnEnable();

    }
    public override void OnDisable()
    {
        base.OnDisable();

    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        UnitySingleton<TopUILayerManager>.Instance.CloseWindow("FromStore_Wnd");
        // Removes the eye layers from the cameras' culling masks and zeroes their toggle masks, so
        // the split no longer applies once this window is gone.
        this.SetPlayerCameraMode(false);
    }
    public override void OnAddEventListener()
    {
        base.OnAddEventListener();
        // Four handlers drive playback: player ready, the 4G confirmation button, the replay
        // button and the SRYY window's ready signal. OnRemoveEventListener drops the same four.
        NotificationCenter.Instance.AddEventHandler(EventEnums.MediaPlayerCtrlReady, new EventHandler(this.ReceiveMediaPlayReady));
        NotificationCenter.Instance.AddEventHandler(VideoSeting_Events.Allow4GBtn, new EventHandler(this.OnReceiveAllow4G));
        NotificationCenter.Instance.AddEventHandler(SRYYPlayCtrl_Wnd.SRYYPlayEvents.ReplayBtn, new EventHandler(this.ReceiveReplayBtnClick));
        NotificationCenter.Instance.AddEventHandler(SRYYPlayCtrl_Wnd.SRYYPlayEvents.SRYYWndReady, new EventHandler(this.ReceiveSRYYWndReady));
    }
    public override void OnRemoveEventListener()
    {
        base.OnRemoveEventListener();
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.MediaPlayerCtrlReady, new EventHandler(this.ReceiveMediaPlayReady));
        NotificationCenter.Instance.RemoveEventHandler(VideoSeting_Events.Allow4GBtn, new EventHandler(this.OnReceiveAllow4G));
        NotificationCenter.Instance.RemoveEventHandler(SRYYPlayCtrl_Wnd.SRYYPlayEvents.ReplayBtn, new EventHandler(this.ReceiveReplayBtnClick));
        NotificationCenter.Instance.RemoveEventHandler(SRYYPlayCtrl_Wnd.SRYYPlayEvents.SRYYWndReady, new EventHandler(this.ReceiveSRYYWndReady));
    }
    private void ReceiveMediaPlayReady(object sender, System.EventArgs args, ref bool intercept)
    {
        // Unity's == treats a destroyed window as null, so an event arriving after destruction
        // does nothing.
        if (null == this)
        {
            return;
        }
        // The coroutine runs on the window manager rather than on this window. It is therefore not
        // stopped when this window's GameObject is deactivated or destroyed.
        UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(this.MediaPlayStart());
    }

    private void ReceiveSRYYWndReady(object obj, System.EventArgs args, ref bool isIntercept)
    {
        mSRYYWndReady = true;
    }

    /// <summary>
    /// Stops and unloads the player, then clears the screen texture so the last frame isn't left on
    /// the mesh.
    /// </summary>
    private void ReceiveStopPlayVideo(object sender, System.EventArgs args, ref bool intercept)
    {
        if (null != this.mMediaPlayerCtrl)
        {
            this.mMediaPlayerCtrl.Stop();
            this.mMediaPlayerCtrl.UnLoad();
        }

        if (null != this.mMeshRender)
        {
            this.mMeshRender.material.mainTexture = null;
        }
    }

    private void ReceiveReplayBtnClick(object obj, System.EventArgs args, ref bool isIntercept)
    {
        if (null == this || null == this.transform)
        {
            return;
        }
        // Events without an int payload are ignored.
        ObjectParamArgs<int> eventArgs = args as ObjectParamArgs<int>;
        if (null == eventArgs)
        {
            return;
        }

        mReplayBtnClick = eventArgs.mParam;
    }

    private IEnumerator MediaPlayStart()
    {
        //等待SRYY视频窗体先打开
        while (!mSRYYWndReady)
        {
            yield return null;
        }
        if (mUitask.FromStore)
        {
           // The callback receives the opened window and passes it the movie title.
           UnitySingleton<TopUILayerManager>.Instance.OpenWindow("FromStore_Wnd", (WindowBase wndBase) =>
            {
                FromStore_Wnd wnd = wndBase as FromStore_Wnd;
                wnd.mMovieTitle=mUitask.Title;
            });
        }

        //增加播放点s功能
        if (mUitask != null && this.CheckHistoryRecord())
        {
            // A saved record means CheckHistoryRecord already asked the SRYY window to show its
            // replay UI, so nothing is loaded here.
            yield break;
        }

        if (mUitask != null)
        {
            mMediaPlayerCtrl.title = mUitask.Title;

            var localPath = string.Format("file://{0}", mUitask.FilePath);
            UIDebug.Log(mUitask.FilePath);
            UIDebug.Log(CFileUtil.HasFile(mUitask.FilePath));
            if (mMediaPlayerCtrl != null && !string.IsNullOrEmpty(mUitask.FilePath))
            {
                // A missing local file falls through to streaming only when a title is set. Title
                // "Clip" with no file streams, while a null Title loads the local path regardless.
                if (mUitask.Title == null || CFileUtil.HasFile(mUitask.FilePath))
                {
                    // string.Contains is case-sensitive, so "3d" in a path keeps the task's own
                    // type.
                    if (mUitask.FilePath.Contains("3D"))
                    {
                        mUitask.videoType = 1;
                    }
                    SetPlayerDisplayMode(mUitask.videoType);
                    // The play is reported before the load starts. The yield break below keeps the
                    // streaming branch from also running.
                    KOFHelperFunction.SendLocalPlayToService(mUitask.ID, mUitask.FromStore);
                    mMediaPlayerCtrl.Load(localPath);
                    yield break;
                }
            }
        }

        if (mUitask != null)
        {
            // A null title becomes empty so the suffix can be appended. "Clip" becomes
            // "Clip_OnLine", and a title already containing the suffix is left as is.
            mMediaPlayerCtrl.title = mUitask.Title ?? string.Empty;
            // The "_OnLine" suffix marks the title as streamed; CheckHistoryRecord skips such
            // titles and OnReceiveAllow4G only acts on titles ending with it.
            if (!mMediaPlayerCtrl.title.Contains("_OnLine"))
            {
                mMediaPlayerCtrl.title += "_OnLine";
            }
            if (mMediaPlayerCtrl != null && !string.IsNullOrEmpty(mUitask.FilePath))
            {
                // Network state 1, or an earlier Allow4G confirmation, requests the stream URL at
                // once. State 2 shows the reminder panel, state 3 opens the retry box, and any
                // other state does nothing.
                if (KOFHelperFunction.GetCurrentNetState() == 1 || isAllow4G)
                {
                    SetPlayerDisplayMode(mUitask.videoType);

                    string Url = null;

                    string fromstore = string.Empty;
                    if (!mUitask.FromStore)
                    {
                        fromstore = "&from=launcher";
                    }
                    else
                    {
                        fromstore = "&from=store";
                    }
                    // The path is sent as the key, escaped for the query.
                    string format=UrlKeep.DOMAIN + "/play?__from=launcher&key={0}&appId={1}&dt={2}&version={3}&lc=10000001" + fromstore;
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(mUitask.FilePath);
                // The UTF-8 round trip leaves well-formed text unchanged. EscapeDataString then
                // escapes the whole path, so "/v/a b.mp4" is sent as "%2Fv%2Fa%20b.mp4".
                string text = System.Uri.EscapeDataString(System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length));

                // The placeholders take the escaped path as key, the task ID as appId, the
                // device's unique identifier as dt and the configured version.
                Url = string.Format(format, text, mUitask.ID, SystemInfo.deviceUniqueIdentifier, ConfigUtil.GetStringField(ConfigType.VERSION));

                    UIDebug.Log(Url);

                    // RequestUrlForPlayVideo parses and loads the response; a request error opens
                    // the retry box.
                    UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(this.RequestUrlForPlayVideo(Url));
                }

                if (KOFHelperFunction.GetCurrentNetState() == 2 && ReminderNet != null)
                {
                    ReminderNet.gameObject.SetActive(true);
                }

                if(KOFHelperFunction.GetCurrentNetState()==3)
                {
                    ReTry();
                }
            }

        }

    }

    /// <summary>
    /// Runs when the 4G confirmation button fires. It hides the reminder, builds the same request
    /// URL as MediaPlayStart, sets isAllow4G and requests the stream. Nothing happens when the
    /// panel wasn't found in Start.
    /// </summary>
    public void OnReceiveAllow4G(object obj, System.EventArgs args, ref bool isIntercept)
    {
        if (ReminderNet != null)
        {
            ReminderNet.gameObject.SetActive(false);
            if (mUitask != null)
            {
                // The player's title carries the "_OnLine" suffix only after MediaPlayStart took
                // the streaming branch.
                if (null != mMediaPlayerCtrl&&!string.IsNullOrEmpty(mUitask.FilePath) && mMediaPlayerCtrl.title.EndsWith("_OnLine"))
                {
                    SetPlayerDisplayMode(mUitask.videoType);

                    string Url = null;

                    string fromstore = string.Empty;
                    if (!mUitask.FromStore)
                    {
                        fromstore = "&from=launcher";
                    }
                    else
                    {
                        fromstore = "&from=store";
                    }
                    string format=UrlKeep.DOMAIN + "/play?__from=launcher&key={0}&appId={1}&dt={2}&version={3}&lc=10000001" + fromstore;
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(mUitask.FilePath);
                string text = System.Uri.EscapeDataString(System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length));

                Url = string.Format(format, text, mUitask.ID, SystemInfo.deviceUniqueIdentifier, ConfigUtil.GetStringField(ConfigType.VERSION));

                    isAllow4G = true;
                    UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(this.RequestUrlForPlayVideo(Url));
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the task has a non-empty title that, after trimming, doesn't end in
    /// "_OnLine" and exists as a PlayerPrefs key; it then notifies ShowUIReplay. Title "Clip" with
    /// a saved key gives true, and "Clip_OnLine " gives false.
    /// </summary>
    private bool CheckHistoryRecord()
    {
        if (string.IsNullOrEmpty(mUitask.Title))
        {
            return false;
        }

        if (mUitask.Title.Trim().EndsWith("_OnLine"))
        {
            return false;
        }

        mMediaPlayerCtrl.title = mUitask.Title;
        var localPath = string.Format("file://{0}", mUitask.FilePath);
        if (PlayerPrefs.HasKey(mUitask.Title))
        {
            NotificationCenter.Instance.NotifyEvent(SRYYPlayCtrl_Wnd.SRYYPlayEvents.ShowUIReplay, null, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fetches the play response. On success the parsed stream URL is loaded into the player, and
    /// on error the retry box opens; the request is disposed either way. A reply without a URL
    /// leaves the player without a load.
    /// </summary>
    private IEnumerator RequestUrlForPlayVideo(string url)
    {
        var www = new WWW(url);
        yield return www;
        if (www.isDone && www.error == null)
        {
            var returnurl = www.text;

            if (ParseDataInStreamingMedia(returnurl) != null)
            {
                var strurl = ParseDataInStreamingMedia(returnurl);
                if (strurl != null)
                {
                    UIDebug.Log(strurl);
                    mMediaPlayerCtrl.Load(strurl);
                }

            }

        }
        else if (www.error != null)
        {
            ReTry();
        }
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Reads a nested JSON reply. The top-level object's "body" value is turned into text and
    /// parsed again, and its "url" is returned. For a reply whose body string is {"url":"u"} the
    /// result is "u". A missing key gives null, and text that isn't a JSON object makes a cast
    /// fail.
    /// </summary>
    public string ParseDataInStreamingMedia(string data)
    {
        if (string.IsNullOrEmpty(data) || data == null)
        {
            return null;
        }
        SimpleJson.JsonObject dict = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);

        if (!dict.ContainsKey("body"))
        {
            return null;
        }

        string body = dict["body"].ToString();

        SimpleJson.JsonObject bodyDict = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(body);
        if (!bodyDict.ContainsKey("url"))
        {
            return null;
        }
        return bodyDict["url"].ToString();
    }

    /// <summary>
    /// Opens the message box under the current scene's MsgRoot child, passing initFunc, which
    /// configures the MessageBoxController on the transform it is given.
    /// </summary>
    private void ReTry()
    {
        UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<MessageBoxStyle_Wnd>(new object[]{
            UnitySingleton<KOFSceneManage>.Instance.GetCurrentScene().transform.FindChild("MsgRoot"),
            new ObjectParamArgs<Callback<Transform>>(initFunc),
        }));
    }

    private void initFunc(Transform trans)
    {
        MessageBoxController msg = trans.GetComponent<MessageBoxController>();
        if (msg != null)
        {
            // The second button retries and the first only closes the box. Init is called after
            // every field is set.
            msg.secondBtnCallback = MsgBoxOKCallback;
            msg.firstBtnCallback = MsgBoxCancelCallback;
            msg.mText = "网络连接超时，请重试...";
            msg.mBtnStyle = BTN_STYLE.OKCancelStyle;
            msg.mFirstBtnText = "取消";
            msg.mSecondBtnText = "重试";
            msg.Init();

            if (trans.parent != null)
            {
                // Zeroing the local position centres the box on its parent's origin.
                trans.localPosition = Vector3.zero;
            }
        }
    }

    private void MsgBoxCancelCallback()
    {
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<MessageBoxStyle_Wnd>();
    }

    private void MsgBoxOKCallback()
    {
        UnitySingleton<KOFWindowManage>.Instance.CloseWindow<MessageBoxStyle_Wnd>();
        if (mMediaPlayerCtrl != null)
        {
            mMediaPlayerCtrl.UnLoad();
        }

        bool isInter = false;
        // Calling the ready handler again restarts MediaPlayStart. mSRYYWndReady is already true,
        // so it proceeds at once and makes the same branch choices again, now after UnLoad.
        ReceiveMediaPlayReady(null, null, ref isInter);
    }

    /// <summary>
    /// Stereo modes put Box009 on the "left" layer and VideoScreenRight on the "right" layer. They
    /// give both meshes the same shader and each its half of the frame, then let the player feed
    /// both meshes.
    /// </summary>
    public void SetPlayerDisplayMode(int mode)
    {
        #region 3D

        switch (mode)
        {
            case 0:
                break;
            case 1:
                {
                    GameObject obj = this.transform.FindChild("Canvas/Box009/VideoScreenRight").gameObject;
                    if (obj == null)
                    {
                        Debug.LogError("cannot find gameobject");
                        return;
                    }
                    obj.SetActive(true);
                    obj.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    // Side by side, each eye takes half the width. The right eye starts at u 0.5,
                    // so in a 3840-wide frame it samples pixels 1920 to 3839 and the left eye
                    // samples 0 to 1919.
                    obj.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(0.5f, 1f));
                    obj.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.0f));
                    obj.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    obj.layer = LayerMask.NameToLayer("right");

                    Transform left = this.transform.FindChild("Canvas/Box009");
                    left.gameObject.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(0.5f, 1f));
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
                    left.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    left.gameObject.layer = LayerMask.NameToLayer("left");

                    // The right-eye object is inserted at index 1 so the player feeds its texture
                    // to both meshes. An earlier insert is removed first, so a second call keeps
                    // one.
                    List<GameObject> list = new List<GameObject>(mMediaPlayerCtrl.m_TargetMaterial);
                    list.Remove(obj);
                    list.Insert(1, obj);
                    mMediaPlayerCtrl.m_TargetMaterial = list.ToArray();
                    this.SetPlayerCameraMode(true);

                }
                break;
            case 2:
                {
                    GameObject obj = this.transform.FindChild("Canvas/Box009/VideoScreenRight").gameObject;
                    if (obj == null)
                    {
                        Debug.LogError("cannot find gameobject");
                        return;
                    }
                    obj.SetActive(true);
                    obj.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    // Top and bottom, each eye takes half the height: the left eye gets v 0 to 0.5
                    // and the right eye v 0.5 to 1.
                    obj.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(1f, 0.5f));
                    obj.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.5f));
                    obj.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    obj.layer = LayerMask.NameToLayer("right");

                    Transform left = this.transform.FindChild("Canvas/Box009");
                    left.gameObject.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(1f, 0.5f));
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0f));
                    left.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    left.gameObject.layer = LayerMask.NameToLayer("left");

                    List<GameObject> list = new List<GameObject>(mMediaPlayerCtrl.m_TargetMaterial);
                    list.Remove(obj);
                    list.Insert(1, obj);
                    mMediaPlayerCtrl.m_TargetMaterial = list.ToArray();
                    this.SetPlayerCameraMode(true);
                }
                break;
            case 4:
                break;
            // Mode 5 repeats mode 1's side-by-side setup, and mode 6 below repeats mode 2's
            // top-and-bottom setup.
            case 5:
                {
                    GameObject obj = this.transform.FindChild("Canvas/Box009/VideoScreenRight").gameObject;
                    if (obj == null)
                    {
                        Debug.LogError("cannot find gameobject");
                        return;
                    }
                    obj.SetActive(true);
                    obj.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    obj.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(0.5f, 1f));
                    obj.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.0f));
                    obj.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    obj.layer = LayerMask.NameToLayer("right");

                    Transform left = this.transform.FindChild("Canvas/Box009");
                    left.gameObject.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(0.5f, 1f));
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
                    left.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    left.gameObject.layer = LayerMask.NameToLayer("left");

                    List<GameObject> list = new List<GameObject>(mMediaPlayerCtrl.m_TargetMaterial);
                    list.Remove(obj);
                    list.Insert(1, obj);
                    mMediaPlayerCtrl.m_TargetMaterial = list.ToArray();
                    this.SetPlayerCameraMode(true);
                }
                break;
            case 6:
                {
                    GameObject obj = this.transform.FindChild("Canvas/Box009/VideoScreenRight").gameObject;
                    if (obj == null)
                    {
                        Debug.LogError("cannot find gameobject");
                        return;
                    }
                    obj.SetActive(true);
                    obj.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    obj.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(1f, 0.5f));
                    obj.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.5f));
                    obj.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    obj.layer = LayerMask.NameToLayer("right");

                    Transform left = this.transform.FindChild("Canvas/Box009");
                    left.gameObject.GetComponent<MeshRenderer>().material.mainTexture = Texture2D.blackTexture;
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(1f, 0.5f));
                    left.gameObject.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0f));
                    left.GetComponent<MeshRenderer>().material.shader = m3DShader;
                    left.gameObject.layer = LayerMask.NameToLayer("left");

                    List<GameObject> list = new List<GameObject>(mMediaPlayerCtrl.m_TargetMaterial);
                    list.Remove(obj);
                    list.Insert(1, obj);
                    mMediaPlayerCtrl.m_TargetMaterial = list.ToArray();
                    this.SetPlayerCameraMode(true);
                }
                break;
        }

        #endregion
    }

    /// <summary>
    /// When enabled, gives each eye camera only its own layer; when disabled, removes that layer
    /// and zeroes the toggle masks. It returns early when the Cardboard SDK, either eye camera or
    /// either component is missing.
    /// </summary>
    private void SetPlayerCameraMode(bool enable)
    {
        if (Cardboard.SDK == null
            || Cardboard.SDK.transform == null)
        {
            return;
        }
        Transform cameraLeft = Cardboard.SDK.transform.FindChild("Head/Main Camera/Main Camera Left");
        Transform cameraRight = Cardboard.SDK.transform.FindChild("Head/Main Camera/Main Camera Right");
        if (cameraLeft == null || cameraRight == null)
        {
            return;
        }

        Camera camLeft = cameraLeft.GetComponent<Camera>();
        Camera camRight = cameraRight.GetComponent<Camera>();

        CardboardEye cbLeft = cameraLeft.GetComponent<CardboardEye>();
        CardboardEye cbRight = cameraRight.GetComponent<CardboardEye>();

        if (camLeft == null || camRight == null)
        {
            return;
        }
        if (cbLeft == null || cbRight == null)
        {
            return;
        }

        if (enable)
        {
            // Layers are bits in the 32-bit mask. If "left" were layer 8 and "right" layer 9, the
            // left camera clears bit 9 (512) and sets bit 8 (256). The & 31 keeps the shift in
            // range: a missing layer gives -1, which becomes bit 31.
            camLeft.cullingMask &= ~(1 << (LayerMask.NameToLayer("right") & 31));
            camRight.cullingMask &= ~(1 << (LayerMask.NameToLayer("left") & 31));

            camLeft.cullingMask |= 1 << (LayerMask.NameToLayer("left") & 31);
            camRight.cullingMask |= 1 << (LayerMask.NameToLayer("right") & 31);

            cbLeft.toggleCullingMask = 1 << LayerMask.NameToLayer("right");
            cbRight.toggleCullingMask = 1 << LayerMask.NameToLayer("left");
        }
        else
        {
            // Only each camera's own layer is cleared here, since enabling already removed the
            // other eye's layer.
            camLeft.cullingMask &= ~(1 << (LayerMask.NameToLayer("left") & 31));
            camRight.cullingMask &= ~(1 << (LayerMask.NameToLayer("right") & 31));

            cbLeft.toggleCullingMask = 0;
            cbRight.toggleCullingMask = 0;
        }


    }
}
