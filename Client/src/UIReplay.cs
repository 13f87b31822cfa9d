/*
 * Shows a resume prompt when ShowReplayUI arrives with a ReturnVideoListArgs, and stores that
 * event's path, position and title. About five seconds later, the prompt hides and the path is
 * reloaded. Once the player reaches PLAYING, Update seeks once to the stored position. Pressing
 * replay zeroes the position first and deletes the PlayerPrefs key named by the title.
 */
using UnityEngine;

public class UIReplay : MonoBehaviour {
	public Color StartColor = Color.clear;
	public Color EndColor = Color.white;
	
	private readonly int TOTALTILTIME = 5;
	public MediaPlayerCtrl mMediaPlayer;
	
	private Transform mCacheTransform;
	private int mCurrentTime;
	private Material mMaterial;
	
	private bool mEnable = false;
	private int mPlayPostion;
	private string mVideoPath;
	private string mVideoTitle;
	
	void Awake ()
	{
		mCacheTransform = transform;
		UnityEngine.UI.Image image = mCacheTransform.GetComponent<UnityEngine.UI.Image>();
		mMaterial = image.material;
		NotificationCenter.Instance.AddEventHandler(EventEnums.ShowReplayUI,ReceiveShowReplayUI);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReplayVideo.ToString(),ReceiveReplayVideo);
	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowReplayUI,ReceiveShowReplayUI);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReplayVideo.ToString(),ReceiveReplayVideo);
	}
	
	void StartTimer(bool autoDisable = true)
	{
		mCurrentTime = TOTALTILTIME;
		// InvokeRepeating starts only when it is not already running. A second prompt therefore
		// restarts the count at TOTALTILTIME without doubling the tick rate.
		if (!IsInvoking("DecreaseTimer") && autoDisable) {
			InvokeRepeating ("DecreaseTimer", 0, 1);
		}
		
		mEnable = true;
		KOFHelperFunction.SetVisible(mCacheTransform,"ButtonReplay",mEnable);
	}
	
	void DecreaseTimer()
	{
		// Ticks start at once and then come every second, seeing 5, 4, 3, 2, 1 and 0. EndTimer
		// runs on the sixth tick, about five seconds after the start.
		if (mCurrentTime <= 0)
		{
			EndTimer();
		}
		
		mCurrentTime--;
	}
	
	void EndTimer()
	{
		CancelInvoke("DecreaseTimer");

		mCurrentTime = TOTALTILTIME;
		mEnable = false;
		if (mMediaPlayer != null && !string.IsNullOrEmpty(mVideoPath)) {
			mMediaPlayer.Load(mVideoPath);
		}
		KOFHelperFunction.SetVisible (mCacheTransform, "ButtonReplay", mEnable);
	}
	
	void Update()
	{
		if (mMaterial == null) {
			return;
		}
			
		Color currentColor = mMaterial.GetColor("_Color");
		if (mEnable)
		{
			// While shown, the colour moves toward EndColor. While hidden, it moves toward
			// StartColor five times faster.
			mMaterial.SetColor("_Color",Color.Lerp(currentColor,EndColor,Time.smoothDeltaTime));
		}
		else 
		{
			mMaterial.SetColor("_Color",Color.Lerp(currentColor,StartColor,Time.smoothDeltaTime * 5));	
		}
		
		// The seek waits for PLAYING, and the position is then zeroed, so it happens once per
		// load. A position of zero skips the seek, which is how replay starts from the beginning.
		if (mMediaPlayer != null && mMediaPlayer.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && mPlayPostion != 0)
		{
			mMediaPlayer.SeekTo(mPlayPostion);
			mPlayPostion = 0;
		}
	}
	
	void ReceiveShowReplayUI (object obj, System.EventArgs args)
	{
		if (this == null || args == null)
		{
			return;
		}
		
		ReturnVideoListArgs temp = args as ReturnVideoListArgs;
		if (temp == null)
		{
			return;
		}
		string content = "即将从{0}开始续播\n如果需要重新开始播放，请选择重播";
		KOFHelperFunction.ChangeTextContent(mCacheTransform,"Image/Text",string.Format(content,KOFHelperFunction.FormatTime(temp.mPlayPostion)));
		mVideoPath = temp.mVideoPath;
		mPlayPostion = (int)temp.mPlayPostion;
		mVideoTitle = temp.mVideoTitle;
		StartTimer();
	}
	
	void ReceiveReplayVideo(object obj, System.EventArgs args)
	{
		if (this == null)
		{
			return;
		}
		mPlayPostion = 0;
		EndTimer();
		if (!string.IsNullOrEmpty(mVideoTitle))
		{
			if(PlayerPrefs.HasKey(mVideoTitle))
			{
				PlayerPrefs.DeleteKey(mVideoTitle);	
			}	
		}	
	}
}
