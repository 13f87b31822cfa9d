/*
 * Drives video playback on the screen object it sits on. The file comes either from a pending
 * UIOpenTask at Start or from the VedioArgs of an enter or play event. It is loaded with a
 * one-shot end callback, unless PlayerPrefs already holds a position under the video's title; then
 * ShowReplayUI is raised instead of loading. The title last chosen is kept in mTitle, so the
 * return-to-list handler can store the seek position under that key before opening the Main scene.
 * Stop and show-list events stop, unload and blank the screen, and Update hides the crosshair
 * image while it points at a playing screen.
 */
using KofEngine;
using UnityEngine;
using UnityEngine.UI;

public class CrossController : MonoBehaviour
{
    public Transform Crosshair;

    private Transform   mCacheTransform;
    private BNG_ZapperAction mListener;
    private RaycastHit  hit;
    /// <summary>
    /// Set by enter or play events and cleared by stop events; Update reads it to decide whether
    /// the crosshair shows.
    /// </summary>
    private bool IsPlaying;
    private Image mCrosshairRender;
    private MediaPlayerCtrl mMediaPlayerCtrl;
    private MeshRenderer mMeshRender;
    private float rayLength = 1000f;
    /// <summary>
    /// Title of the video chosen last; it becomes the PlayerPrefs key when the position is saved on
    /// return.
    /// </summary>
    private string mTitle;
    /// <summary>
    /// The end callback reads these fields when it fires, not when it is made, so the end notice
    /// carries the most recently loaded title and URL.
    /// </summary>
    private string cacheFilePath = string.Empty;
    private string cacheVideoName = string.Empty;
    void Awake()
    {
        mCacheTransform = transform;
        mListener = mCacheTransform.GetComponent<BNG_ZapperAction>();
        mMediaPlayerCtrl = mCacheTransform.GetComponent<MediaPlayerCtrl>();
        mMeshRender = mCacheTransform.GetComponent<MeshRenderer>();
        mNewWorldModel = NetModelManager.Instance.GetOneModel<NewWorldModel>();

        // Start raises OnEnterVedioImage itself with null args; that reaches ReceiveOnTriggerEnter
        // here and only sets IsPlaying.
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage, ReceiveOnTriggerEnter);
        NotificationCenter.Instance.AddEventHandler(EventEnums.PlayVideo, ReceiveOnTriggerEnter);
        NotificationCenter.Instance.AddEventHandler(EventEnums.StopPlayVideo, ReceiveStopPlayVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ShowVedioList, ReceiveStopPlayVideo);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReturnVideoList.ToString(), ReceiveVideoReturn);
    }

    void Start()
    {
        //播放电影
        if (Crosshair)
        {
            mCrosshairRender = Crosshair.GetComponent<Image>();
        }
        UIOpenTask.UITask task = UIOpenTask.Instance.GetTask();
        if (task != null && mMediaPlayerCtrl != null)
        {
            string name = string.Format("file://{0}", task.FilePath);

            mTitle = task.Title;
            // No key for the title means no stored seek position yet, so the video is loaded
            // fresh.
            if (!PlayerPrefs.HasKey(task.Title))
            {
                cacheVideoName = task.Title;
                cacheFilePath = name;
                // The current OnEnd is kept and put back on the first end, so the wrapper runs
                // once and then whatever OnEnd held before applies again.
                MediaPlayerCtrl.VideoEnd cacheDelegate = mMediaPlayerCtrl.OnEnd;
                mMediaPlayerCtrl.OnEnd = () =>
                {
                    mMediaPlayerCtrl.OnEnd = cacheDelegate;
                    NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveVideoPlayOver, new PlayCompleteAgain(cacheVideoName, cacheFilePath, string.Empty));
                };
                mMediaPlayerCtrl.Load(name);
            }
            else
            {
                // With a saved position nothing is loaded here; the replay UI gets the stored int,
                // the URL and the title, so its listeners decide how to play.
                NotificationCenter.Instance.NotifyEvent(EventEnums.ShowReplayUI, new ReturnVideoListArgs(PlayerPrefs.GetInt(task.Title), name, task.Title), false);
            }
            if(KOFMain.BaiduPlugin != null)
            {
                KOFMain.BaiduPlugin.Call("onEvent", "UnityPlayVideo", task.Title );
            }
            
            //记录历史日志
            NotificationCenter.Instance.SendLocalMovieInfoToServer(task.Title);
            // Tells the other listeners, such as the back buttons and the progress bar, that a
            // video was entered; null args make ReceiveOnTriggerEnter only mark playing.
            NotificationCenter.Instance.NotifyEvent(EventEnums.OnEnterVedioImage, null);
        }
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage, ReceiveOnTriggerEnter);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.PlayVideo, ReceiveOnTriggerEnter);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StopPlayVideo, ReceiveStopPlayVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowVedioList, ReceiveStopPlayVideo);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReturnVideoList.ToString(), ReceiveVideoReturn);

    }

    public void Update()
    {
        if (mCrosshairRender != null)
        {
            // The ray starts at the crosshair and runs 1000 units along its forward axis.
            if (Physics.Raycast(Crosshair.position, Crosshair.forward, out hit, rayLength))
            {
                // The crosshair hides only when the hit object carries a CrossController and a
                // video is playing; any other hit, or no hit, shows it.
                if (hit.transform.gameObject.GetComponent<CrossController>() != null && IsPlaying)
                {
                    mCrosshairRender.enabled = false;
                }
                else
                {
                    mCrosshairRender.enabled = true;
                }
            }
            else
            {
                mCrosshairRender.enabled = true;
            }
        }
    }



    private void ReceiveOnTriggerEnter(object obj, System.EventArgs args)
    {
        // Set before the args checks so a null-args event, as raised from Start, still counts as
        // playing.
        IsPlaying = true;

        if (args == null)
            return;

        VedioArgs vedio = args as VedioArgs;

        if (vedio == null)
            return;
        
        // The number taken from the entered object's name selects the entry in the video list
        // data.
        int seqNumber = KOFHelperFunction.GetStringNumBySymble(vedio.mCurrentVedio.name, '_');

        UIData2dVideoList.VideoInfo info = UIDataFactory.Instance.GetVideoInfo(seqNumber);

        if (info != null && mMediaPlayerCtrl != null)
        {
            string name = string.Format("file://{0}", info.filePath);
            // The list is hidden before the load-or-replay branch runs.
            NotificationCenter.Instance.NotifyEvent(EventEnums.HideVedioList, null);
            mTitle = info.title;
            if (!PlayerPrefs.HasKey(info.title))
            {
                cacheVideoName = info.title;
                cacheFilePath = name;
                MediaPlayerCtrl.VideoEnd cacheDelegate = mMediaPlayerCtrl.OnEnd;
                mMediaPlayerCtrl.OnEnd = () => {
                    mMediaPlayerCtrl.OnEnd = cacheDelegate;
                    NotificationCenter.Instance.NotifyEvent(EventEnums.ReceiveVideoPlayOver, new PlayCompleteAgain(cacheVideoName, cacheFilePath, string.Empty));
                };
                mMediaPlayerCtrl.Load(name);
            }
            else
            {
                NotificationCenter.Instance.NotifyEvent(EventEnums.ShowReplayUI, new ReturnVideoListArgs(PlayerPrefs.GetInt(info.title), name, info.title), false);
            }

            // Writes the title into the TextTitle child of the entered object.
            KOFHelperFunction.ChangeTextContent(vedio.mCurrentVedio, "TextTitle", info.title);
            
            if (KOFMain.BaiduPlugin != null)
            {
                KOFMain.BaiduPlugin.Call("onEvent", "UnityPlayVideo", info.title );
            }


            NotificationCenter.Instance.SendLocalMovieInfoToServer(info.title);
        }
    }

    //收到后退，返回视频列表的消息
    private void ReceiveVideoReturn(object obj, System.EventArgs args)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // notice arriving after destruction is ignored.
        if(this == null || mMediaPlayerCtrl == null )
        {
            return;
        }
        // The position is saved only once the player has left NOT_READY. It is keyed by mTitle, so
        // the next start of that title takes the replay branch.
        if (mMediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
        {
            PlayerPrefs.SetInt(mTitle, mMediaPlayerCtrl.GetSeekPosition());
            PlayerPrefs.Save();
        }
        KOFSceneManage.Instance.OpenScene("Main");
    }

    private void ReceiveStopPlayVideo(object obj, System.EventArgs args)
    {
        IsPlaying = false;

        if(mMediaPlayerCtrl != null)
        {
            mMediaPlayerCtrl.Stop();
            mMediaPlayerCtrl.UnLoad();
        }

        if(mMeshRender != null)
        {
            // Clearing the texture keeps the last decoded frame from staying on the screen mesh
            // after unload.
            mMeshRender.material.mainTexture = null;
        }
    }

    private NewWorldModel mNewWorldModel;
}
