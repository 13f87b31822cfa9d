/*
 * Runs the playback progress bar. Every frame it fades the Background image's material colour
 * toward StartColor or EndColor and, while the player reports PLAYING, moves the slider and the
 * handle's time text to the current position. StartTimer, DecreaseTimer and EndTimer share a
 * countdown that drives visibility: entering a video, pausing or entering the bar sets mEnable and
 * restarts a five-tick countdown. Its end, or a return to the list, clears mEnable so the bar
 * fades out. The pause handler toggles the player and the button's label and sprite, and mPause
 * keeps a new countdown from starting while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessBarController : MonoBehaviour {

    public MediaPlayerCtrl mMediaPlayerCtrl;

    private Transform mCacheTransform;
    private Slider mSlider;

    private int mCurrentTime;
    /// <summary>
    /// Countdown length in one-second ticks; Start also seeds mCurrentTime with it.
    /// </summary>
    private readonly int TOTALTILTIME = 5;
    public Color StartColor = Color.white;
    public Color EndColor = Color.clear;
    private Material mMaterial;
    /// <summary>
    /// True while the bar should fade in; Update reads it to pick the lerp target.
    /// </summary>
    private bool mEnable;
    private bool mPause;
    void Awake()
    {
        mCacheTransform = transform;
        mSlider = mCacheTransform.GetComponent<Slider>();

        Transform background = mCacheTransform.FindChild("Background");

        if (background != null)
        {
            Image image = background.GetComponent<Image>();
            if (image != null)
            {
                // The fade acts on this material's _Color; with no Background child or Image the
                // fade step in Update is skipped.
                mMaterial = image.material;
            }
        }
        //监听子集进入和退出事件
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage, ReceivePlayVideo);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.EnterProcessBar.ToString(), ReceiveEnterProcess);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReturnVideoList.ToString(), ReceiveReturnVideoList);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.PauseVideo.ToString(), ReceivePauseVideo);


    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage, ReceivePlayVideo);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.EnterProcessBar.ToString(), ReceiveEnterProcess);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReturnVideoList.ToString(), ReceiveReturnVideoList);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.PauseVideo.ToString(), ReceivePauseVideo);
    }

    // Use this for initialization
    void Start()
    {
        mCurrentTime = TOTALTILTIME;
    }

    void Update()
    {

        if (mMaterial != null)
        {
            Color color = mMaterial.GetColor("_Color");

            if (mEnable)
            {
                // The lerp factor is frame time times 10, so at about 60 frames per second the
                // colour closes about a sixth of the gap each frame; fading out uses 5, half as
                // fast.
                mMaterial.SetColor("_Color", Color.Lerp(color, StartColor, Time.smoothDeltaTime * 10.0f));
            }
            else
            {
                mMaterial.SetColor("_Color", Color.Lerp(color, EndColor, Time.smoothDeltaTime * 5.0f));
            }
        }

        // Slider and text update only in the PLAYING state, so a paused or stopped player leaves
        // them at their last values.
        if (mMediaPlayerCtrl == null || mSlider == null || mMediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            return;

        // Position over duration gives a fraction from 0 to 1, e.g. 30 of 120 gives 0.25.
        mSlider.value = (float)mMediaPlayerCtrl.GetSeekPosition() / ((float)mMediaPlayerCtrl.GetDuration());

        ChangeText(mCacheTransform, "Handle Slide Area/Handle/Text", GetTimeTxt(mMediaPlayerCtrl.GetSeekPosition(), mMediaPlayerCtrl.GetDuration()));
    }

    private string GetTimeTxt(int currentSeconds, int totalSeconds)
    {
        return string.Format("{0} / {1}", KOFHelperFunction.FormatTime(currentSeconds), KOFHelperFunction.FormatTime(totalSeconds));
    }

    private void ChangeText(Transform root, string path, string content)
    {
        if (root == null || string.IsNullOrEmpty(path))
        {
            return;
        }
        // FindChild takes a slash-separated path below root; any missing link ends the call
        // quietly.
        Transform uiText = root.FindChild(path);

        if (uiText == null)
        {
            return;
        }

        Text text = uiText.GetComponent<Text>();

        if (text == null)
        {
            return;
        }

        text.text = content;

    }

    //开启计时器
    private void StartTimer()
    {
        // Each activity restarts the countdown. While paused no new countdown starts, so the bar
        // stays shown.
        mCurrentTime = TOTALTILTIME;
        if (!IsInvoking("DecreaseTimer") && !mPause )
        {
            InvokeRepeating("DecreaseTimer", 0f, 1f);

        }
        mEnable = true;
    }
    //减少计时器
    private void DecreaseTimer()
    {
        // From 5 the timer ticks once a second; the sixth tick finds zero, stops the timer and
        // resets it to 5.
        if (mCurrentTime <= 0)
        {
            CancelInvoke("DecreaseTimer");
            EndTimer();
            return;
        }
        mCurrentTime--;
    }

    //结束计数器
    private void EndTimer()
    {
        // Clearing mEnable makes Update fade the bar toward EndColor.
        mCurrentTime = TOTALTILTIME;

        mEnable = false;
    }

    private void ReceivePlayVideo(object obj, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        KOFHelperFunction.ChangeTextContent(mCacheTransform, "Button_0/Text", "暂停");
        KOFHelperFunction.ChangeButtonSprite(mCacheTransform, "Button_0",false);

        // A newly entered video always starts unpaused, so the button shows its pause state and
        // mPause is cleared before the timer starts.
        mPause = false;
        StartTimer();
        
    }

    //收到视频暂停的命令
    private void ReceivePauseVideo(object obj, System.EventArgs arg)
    {
        if (this == null)
        {
            return;
        }
        if(mMediaPlayerCtrl != null )
        {
            // mPause holds the state before this call: false pauses the player, and true resumes
            // it with RePlay.
            if (!mPause )
            {
                mMediaPlayerCtrl.Pause();
                KOFHelperFunction.ChangeTextContent(mCacheTransform, "Button_0/Text", "开始");
                KOFHelperFunction.ChangeButtonSprite(mCacheTransform, "Button_0", true);
            }
            else
            {
                
                mMediaPlayerCtrl.RePlay();
                KOFHelperFunction.ChangeTextContent(mCacheTransform, "Button_0/Text", "暂停");
                KOFHelperFunction.ChangeButtonSprite(mCacheTransform, "Button_0",false);
            }
                
        }
        // The flag flips even without a player, and it flips before StartTimer, so a pause just
        // made keeps a new countdown from starting.
        mPause = !mPause;
        StartTimer();
    }


    private void ReceiveEnterProcess(object obj, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }

        StartTimer();
    }

    private void ReceiveReturnVideoList(object obj, System.EventArgs args)
    {
        if(this == null)
        {
            return;
        }
        // Clears mEnable so the bar fades out when leaving for the list.
        EndTimer();
    }
}
