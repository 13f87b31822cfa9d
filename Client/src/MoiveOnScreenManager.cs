/*
 * Drives the overlay of a video player under the PlayModel_1 child, whose parts are looked up by
 * path strings through TransContainer. Awake resolves the MediaPlayerCtrl and the progress Slider.
 * Start activates the play model, enables the player and starts the auto-hide countdown.
 * FixedUpdate refreshes the clock, the position, the duration and the slider while Head is active.
 * The public click handlers switch screen models, toggle play and pause, and show or hide the head
 * and bottom bars, which WaitToHide later forces hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 屏幕模式: 平面屏幕或环绕 (全景)
/// </summary>
public enum SCREEN_MODEL
{
	SCREEN_NORMAL,
	SCREEN_PANORAMA,
}

public class MoiveOnScreenManager : MonoBehaviour {

	public SCREEN_MODEL CurrentModel = SCREEN_MODEL.SCREEN_NORMAL;
	
	private TransContainer mContainer;
	private string mCurrentModel;
	private MediaPlayerCtrl mMediaPlayer;
	private Slider mSlider;

	private bool isChanged = true;
	
	private long curTime = -1;
	private long TotalTime = -1;

	private bool mWatchModel = true;

	private int times = 3;

	// Use this for initialization
	void Awake () {
		mContainer = new TransContainer (this.transform);
		mCurrentModel = "PlayModel_1";
		// These lookups need the child names PlayModel_1, Screen and Bottom/Panel/Slider, and they
		// must resolve before Start or FixedUpdate use the fields.
		mMediaPlayer = mContainer[mCurrentModel]["Screen"].gameObject.GetComponent<MediaPlayerCtrl>();
		mSlider = mContainer[mCurrentModel]["Bottom/Panel/Slider"].gameObject.GetComponent<Slider>();
	}
	
	
	// Use this for initialization
	void Start () {
		mContainer[mCurrentModel].SetTab();
		mMediaPlayer.enabled = true; 
		// times is never reset here, so the bars hide on the fourth call, at 4 s, and any bar
		// shown later by OnScreenClick is hidden again within a second.
		InvokeRepeating("WaitToHide", 1, 1);
	}
	
	// Update is called once per frame
	void Update () {
		if (!isChanged) {
			return;
		}

		isChanged = false;
	} 
	
	/// <summary>
	/// 显示各类消息内容
	/// </summary>
	void FixedUpdate(){

		// Skips all refreshing while the Head object is inactive.
		if (!mContainer [mCurrentModel] ["Head"].active) {
			return;
		}

		///显示当前时间
		DateTime date = DateTime.Now;
		// Clock uses zero-padded 24-hour hours and minutes, so 9:05 is shown as 09:05.
		mContainer [mCurrentModel] ["Head/Panel/Time"].text = String.Format ("{0}:{1}", date.Hour.ToString ("00"), date.Minute.ToString ("00"));
		///刷新进度条
		curTime = mMediaPlayer.GetSeekPosition (); 
		// Duration is read until the player knows it, then cached.
		if (TotalTime <= 0) {
			TotalTime = mMediaPlayer.GetDuration();
		}




		mContainer [mCurrentModel] ["Bottom/Panel/CurrentTime"].text = KOFHelperFunction.FormatTime (curTime);
		mContainer [mCurrentModel] ["Bottom/Panel/TotalTime"].text = KOFHelperFunction.FormatTime (TotalTime);
		// Until the duration is known (0) the ratio is not a number.
		mSlider.value = (float)curTime/(float)TotalTime;
	}

	/// <summary>
	/// 沉浸-阅读切换
	/// </summary>
	public void OnWatchModelClick(){
		if (mWatchModel) {
			mContainer[mCurrentModel]["Screen"]["ScreenModel_1"].SetTab();
		}else {
			mContainer[mCurrentModel]["Screen"]["ScreenModel_2"].SetTab();
		}

		// The flag flips after selecting, so the first click selects ScreenModel_1, the next
		// ScreenModel_2, and so on alternately.
		mWatchModel = !mWatchModel;
	}

	public void OnVideoModelClick(){
	}

	/// <summary>
	/// 播放/暂停
	/// </summary>
	public void OnPlayClick(){
		// Only the PLAYING and PAUSED states react; in any other state the player and the button
		// stay untouched.
		if (mMediaPlayer.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
			isChanged = true;
			mMediaPlayer.Pause();
			mContainer[mCurrentModel]["Bottom/Panel/PlayBtn"].buttonState = UITransform.ButtonImageState.BTN_DISABLE;
		}else if (mMediaPlayer.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED){
			isChanged = true;
			mMediaPlayer.Play();
			mContainer[mCurrentModel]["Bottom/Panel/PlayBtn"].buttonState = UITransform.ButtonImageState.BTN_PRESS;
		}
	}

	public void OnScreenClick(){

		// Each bar flips independently, so if one is hidden and the other is shown, they stay out
		// of step.
		mContainer [mCurrentModel] ["Bottom/Panel"].active = !mContainer [mCurrentModel] ["Bottom/Panel"].active;
		mContainer [mCurrentModel] ["Head/Panel"].active = !mContainer [mCurrentModel] ["Head/Panel"].active;
	}

	private void WaitToHide(){
		if (this.times > 0) {
			this.times--;
		} else {
			mContainer [mCurrentModel] ["Bottom/Panel"].active = false;
			mContainer [mCurrentModel] ["Head/Panel"].active = false;
		}
		
	}
}
