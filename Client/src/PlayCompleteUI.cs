/*
 * Shows and hides an end-of-video panel and restarts playback on request. The end arrives in two
 * ways: through FullVideoPlayEnd, which is added to the assigned player's OnEnd, and through the
 * ReceiveVideoPlayOver notice that CrossController raises from its one-shot end callback. Both
 * raise playComPleteShowShow with this transform, and every listening instance then turns on the
 * Panel child of that transform. The hide and replay button events deactivate the button's
 * grandparent, and replay also calls Play on the player.
 */
using UnityEngine;

public class PlayCompleteUI : MonoBehaviour
{

    public MediaPlayerCtrl mMediaPlayerCtrl;

    private Transform mCacheTransform;


    void Awake()
    {
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.playComPleteShowShow.ToString(), ReceiveFullVideoPlayCom);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.PlayCompleteShowHide.ToString(), ReceivePlayComPletShowHide);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReplayAgainVideo.ToString(), ReceiveReplayAgainVideo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveVideoPlayOver, ReceiveVideoPlayOver);
        mCacheTransform = transform;
        if(mMediaPlayerCtrl != null)
        {
            // Added with += so other OnEnd handlers stay; OnDestroy removes the same delegate.
            mMediaPlayerCtrl.OnEnd += FullVideoPlayEnd;
        }

    }
    void Start()
    {

    }

    void Update()
    {

    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.playComPleteShowShow.ToString(), ReceiveFullVideoPlayCom);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.PlayCompleteShowHide.ToString(), ReceivePlayComPletShowHide);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReplayAgainVideo.ToString(), ReceiveReplayAgainVideo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveVideoPlayOver, ReceiveVideoPlayOver);
        if (mMediaPlayerCtrl != null)
        {
            mMediaPlayerCtrl.OnEnd -= FullVideoPlayEnd;
        }
    }

    //首次播放结束
    private void ReceiveVideoPlayOver(object obj, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        FullVideoPlayEnd();
    }

    private void FullVideoPlayEnd()
    {
        // This transform is passed as the target, so the handlers show the Panel under this
        // object.
        NotificationCenter.Instance.NotifyEvent(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.playComPleteShowShow.ToString(), new BngActionBottonArgs(mCacheTransform));
    }


    private void ReceiveFullVideoPlayCom(object obj, System.EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }

        BngActionBottonArgs cArgs = args as BngActionBottonArgs;

        // The button transform carried by the args says where to act; a missing one ends the
        // handler.
        Transform mParent = cArgs.mCurrentBotton;

        if(mParent == null)
        {
            return;
        }

        KOFHelperFunction.SetVisible(mParent, "Panel", true);

    }

    private void ReceivePlayComPletShowHide(object obj, System.EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }

        BngActionBottonArgs cArgs = args as BngActionBottonArgs;

        Transform mParent = cArgs.mCurrentBotton;

        if (mParent == null)
        {
            return;
        }

        Transform grandParent = mParent.parent;
        if (grandParent == null)
        {
            return;
        }
        // Deactivating the button's grandparent also deactivates the button and everything else
        // under that object.
        grandParent.gameObject.SetActive(false);
    }

    //重播
    private void ReceiveReplayAgainVideo(object obj, System.EventArgs args)
    {
        if (this == null || args == null)
        {
            return;
        }
        if (this == null || args == null)
        {
            return;
        }
        BngActionBottonArgs cArgs = args as BngActionBottonArgs;
        Transform mParent = cArgs.mCurrentBotton;
        if (mParent == null)
        {
            return;
        }
        Transform grandParent = mParent.parent;
        if (grandParent == null)
        {
            return;
        }

        // The container is closed before Play, so the replay starts with the panel already hidden.
        grandParent.gameObject.SetActive(false);

        if (mMediaPlayerCtrl != null)
        {
            // Play is called on this component's own player reference, not on one taken from the
            // args.
            mMediaPlayerCtrl.Play();
        }
    }
}
