/*
 * Toggles playback from a button sprite. Each doWindow call raises StopPlayVideo or PlayVideo in
 * turn, as tracked by IsPlaying. The object starts hidden, and every OnEnterVedioImage event
 * resets it to the playing state, restores the sprite it had in Awake, and shows it.
 */
using UnityEngine;

public class UIPlayBtnListener : MonoBehaviour {
	private Transform mCacheTransform;
	private BNG_ZapperAction mZapperAction;
	private SpriteRenderer mSpriteRender;
	private Sprite mDefaultSprite;
	/// <summary>
	/// True means the next doWindow stops playback; only Init sets it back after a stop.
	/// </summary>
	private bool IsPlaying = true;
	
	void Awake ()
	{
		mCacheTransform = transform;
		mSpriteRender = mCacheTransform.GetComponent<SpriteRenderer>();
		if (mSpriteRender != null)
		{
			mDefaultSprite = mSpriteRender.sprite;
		}
		
		mZapperAction = mCacheTransform.GetComponent<BNG_ZapperAction>();
		mCacheTransform.gameObject.SetActive(false);
		NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);
	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage,ReceiveOnTriggerEnter);
	}
	
	public void doWindow()
	{
		if (mZapperAction == null || mSpriteRender == null)
		{
			return;
		}
		
		if (IsPlaying)
		{
			NotificationCenter.Instance.NotifyEvent(EventEnums.StopPlayVideo,null);
			// The sprite swap waits 0.1 seconds. Resuming playback does not restore the default
			// sprite; only Init does.
			Invoke("ChangeBtnSprite",0.1f);
			IsPlaying = false;
		}
		else
		{
			NotificationCenter.Instance.NotifyEvent(EventEnums.PlayVideo,null);
			IsPlaying = true;
		}
	}
	
	void ChangeBtnSprite()
	{
		if (mSpriteRender == null || mZapperAction == null)
		{
			return;
		}
		
		mSpriteRender.sprite = mZapperAction.ReplacementSprite;
	}
	
	void Init()
	{
		IsPlaying = true;
		if (mSpriteRender != null && mDefaultSprite != null)
		{
			mSpriteRender.sprite = mDefaultSprite;
		}
		
		if (mCacheTransform != null)
		{
			mCacheTransform.gameObject.SetActive(true);
		}
	}
	
	void ReceiveOnTriggerEnter (object obj, System.EventArgs args)
	{
		if (this == null || mCacheTransform == null)
		{
			return;
		}
		Init();
	}
}
