using System;
using UnityEngine;

/// <summary>
/// The cinema's play controls (args[0] the parent); once open it tells the player window it is
/// ready. It pauses and resumes the cinema's player from the settings bar, shows the resume prompt
/// for a film with a saved position, and saves the position when the cinema closes.
/// </summary>
public class SRYYPlayCtrl_Wnd : KOFWindowBase
{
    public static readonly string EventHead = "SRYYPlayCtrl_";
    public class SRYYPlayEvents
    {
        public static readonly string ReplayBtn = EventHead + "ReplayBtn";
        public static readonly string SRYYWndReady = EventHead + "SRYYWndReady";
        public static readonly string ShowUIReplay = EventHead + "ShowUIReplay";
        /// <summary>
        /// The resume prompt's replay button (BtnEventHandle "Replay").
        /// </summary>
        public static readonly string Replay = EventHead + "Replay";
    }

    /// <summary>
    /// Seconds the resume prompt shows before the film plays from its saved position.
    /// </summary>
    private readonly int TOTALTILTIME = 5;
    private int mPlayPostion;
    /// <summary>
    /// The player window, which the cinema opens before this one.
    /// </summary>
    private VideoSeting_Wnd mVideoWnd;

    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "sryyplayctrl_page";
        mAssetName = "SRYYPlayCtrl_Wnd";
    }

    public override void Start(params object[] args)
    {
        if (args != null && args.Length > 0 && args[0] is Transform)
        {
            transform.SetParent((Transform)args[0], false);
        }
        mVideoWnd = UnitySingleton<KOFWindowManage>.Instance.GetWindow<VideoSeting_Wnd>();
    }

    public override void Update()
    {
        MediaPlayerCtrl player = Player();
        // The seek waits until the film plays, as UIReplay's does.
        if (player != null && player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && mPlayPostion != 0)
        {
            player.SeekTo(mPlayPostion);
            mPlayPostion = 0;
        }
    }

    public override void OnAddEventListener()
    {
        base.OnAddEventListener();
        NotificationCenter.Instance.AddEventHandler(UiSeting_Wnd.UiSeting_Events.PauseBtn, OnPauseBtnClick);
        NotificationCenter.Instance.AddEventHandler(UiSeting_Wnd.UiSeting_Events.ContinueBtn, OnContinueBtnClick);
        NotificationCenter.Instance.AddEventHandler(SRYYPlayEvents.ShowUIReplay, OnShowUIReplay);
        NotificationCenter.Instance.AddEventHandler(SRYYPlayEvents.Replay, OnReplayClick);
        NotificationCenter.Instance.NotifyEvent(SRYYPlayEvents.SRYYWndReady, null, true);
    }

    public override void OnRemoveEventListener()
    {
        base.OnRemoveEventListener();
        NotificationCenter.Instance.RemoveEventHandler(UiSeting_Wnd.UiSeting_Events.PauseBtn, OnPauseBtnClick);
        NotificationCenter.Instance.RemoveEventHandler(UiSeting_Wnd.UiSeting_Events.ContinueBtn, OnContinueBtnClick);
        NotificationCenter.Instance.RemoveEventHandler(SRYYPlayEvents.ShowUIReplay, OnShowUIReplay);
        NotificationCenter.Instance.RemoveEventHandler(SRYYPlayEvents.Replay, OnReplayClick);

        //离开影院时记录播放位置
        MediaPlayerCtrl player = Player();
        if (player != null && !string.IsNullOrEmpty(player.title) && player.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
        {
            PlayerPrefs.SetInt(player.title, player.GetSeekPosition());
            PlayerPrefs.Save();
        }
    }

    private MediaPlayerCtrl Player()
    {
        return mVideoWnd != null ? mVideoWnd.mMediaPlayerCtrl : null;
    }

    private void OnPauseBtnClick(object obj, EventArgs args, ref bool isIntercept)
    {
        MediaPlayerCtrl player = Player();
        if (player != null)
        {
            player.Pause();
        }
    }

    private void OnContinueBtnClick(object obj, EventArgs args, ref bool isIntercept)
    {
        MediaPlayerCtrl player = Player();
        if (player != null)
        {
            player.RePlay();
        }
    }

    /// <summary>
    /// The player window found a saved position under the film's title and left the film unloaded:
    /// the prompt shows that time, then the film plays from it.
    /// </summary>
    private void OnShowUIReplay(object obj, EventArgs args, ref bool isIntercept)
    {
        MediaPlayerCtrl player = Player();
        if (this == null || player == null)
        {
            return;
        }
        mPlayPostion = PlayerPrefs.GetInt(player.title);
        string content = "即将从{0}开始续播\n如果需要重新开始播放，请选择重播";
        KOFHelperFunction.ChangeTextContent(transform, "Panel/Text", string.Format(content, KOFHelperFunction.FormatTime(mPlayPostion)));
        KOFHelperFunction.SetVisible(transform, "Panel", true);
        Invoke("EndTimer", TOTALTILTIME);
    }

    private void EndTimer()
    {
        CancelInvoke("EndTimer");
        KOFHelperFunction.SetVisible(transform, "Panel", false);
        if (Player() != null && mVideoWnd.mUitask != null)
        {
            Player().Load(string.Format("file://{0}", mVideoWnd.mUitask.FilePath));
        }
    }

    //重播: 从头播放并删除记录
    private void OnReplayClick(object obj, EventArgs args, ref bool isIntercept)
    {
        MediaPlayerCtrl player = Player();
        if (this == null || player == null)
        {
            return;
        }
        mPlayPostion = 0;
        PlayerPrefs.DeleteKey(player.title);
        EndTimer();
        NotificationCenter.Instance.NotifyEvent(SRYYPlayEvents.ReplayBtn, new ObjectParamArgs<int>(1), true);
    }
}
