/*
 * Fades this object's Image between FromColor and ToColor. Start and the black-screen event fade
 * toward ToColor, and the white-screen event fades back toward FromColor at twice the speed,
 * announcing HideSettingBtn at its start and WhiteScreenEffectFinished at its end. Update serves
 * each direction's flag every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUITweenAlpha : MonoBehaviour
{
	private Image mImage;
	private Transform mCacheTransform;

	public Color FromColor = Color.black;
	public Color ToColor = new Color(0,0,0,0);
	public float Speed = 1.0f;

	private bool IsStart;
	private bool IsReverse;

	// Use this for initialization
	void Awake ()
	{
		this.mCacheTransform = this.transform;
		this.mImage = this.mCacheTransform.GetComponent<Image>();
		NotificationCenter.Instance.AddEventHandler(EventEnums.BlackScreenEffect,this.ReceiveBlackScreenEffect);
		NotificationCenter.Instance.AddEventHandler(EventEnums.WhiteScreenEffect,this.ReceiveWhiteScreenEffect);
	}

	private void ReceiveBlackScreenEffect (object obj, System.EventArgs args)
	{
		if (null == this)
		{
			return;
		}
		this.StartEffect();
	}

	private void ReceiveWhiteScreenEffect (object obj, System.EventArgs args)
	{
		if (null == this)
		{
			return;
		}
		this.StartReverseEffect();
	}

	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.BlackScreenEffect,this.ReceiveBlackScreenEffect);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.WhiteScreenEffect,this.ReceiveWhiteScreenEffect);
	}
	
	void Start()
	{
		this.StartEffect();
	}

	private void StartEffect()
	{
		this.IsStart = true;
		if (this.mImage != null)
		{
			this.mImage.color = this.FromColor;
		}
	}

	private void EndStartEffect()
	{
	}

	private void StartReverseEffect()
	{
		this.IsReverse = true;
		if (this.mImage != null)
		{
			this.mImage.color = this.ToColor;
		}
		NotificationCenter.Instance.NotifyEvent(EventEnums.HideSettingBtn,null);
	}

	private void EndReverseEffect()
	{
		NotificationCenter.Instance.NotifyEvent(EventEnums.WhiteScreenEffectFinished,null);
	}

	void Update ()
	{
		if (this.mImage == null)
		{
			return;
		}
		if (this.IsStart)
		{
			// Lerp covers a fixed share of the remaining gap each frame, so the fade eases out.
			// With Speed 1 at 60 fps, alpha falls from 1 to 0.01 in about 274 frames, roughly 4.6
			// s.
			this.mImage.color = Color.Lerp(this.mImage.color,this.ToColor,Time.deltaTime * Speed);
			// Only alpha is tested, so ToColor's alpha must be 0.01 or lower for this fade to
			// finish.
			if (this.mImage.color.a <= 0.01f)
			{
				this.IsStart = false;
				this.EndStartEffect();
			}
		}
		if (this.IsReverse)
		{
			this.mImage.color = Color.Lerp(this.mImage.color,this.FromColor,Time.deltaTime * Speed * 2.0f);
			if (this.mImage.color.a >= 0.99f)
			{
				this.IsReverse = false;
				this.EndReverseEffect();
			}
		}
	}
}
