/*
 * Fades in the shared materials of three children (Hall-Tutorial, Ad/fsv, huan2) from transparent
 * to opaque after WarningTimerFinished. All three use the RGB read from Hall-Tutorial's _Color.
 * Lock and unlock rotation notifications turn every BoxCollider found in Awake on or off. Because
 * sharedMaterial is edited, alpha changes reach every renderer using those materials. The reset to
 * transparent runs only on the first Start per process, because IsFirst is static.
 */
using UnityEngine;
using System;
using KOFSDK;


public class HallEffect : MonoBehaviour {
	/// <summary>
	/// Alpha grows by AlphaStep * Time.fixedDeltaTime per frame: with 0.2 and a 0.02 fixed step
	/// that is 0.004 a frame, so about 250 frames to reach 1.
	/// </summary>
	[TooltipAttribute("//渐变出现速度，越大表示越快，范围0-1")]public float AlphaStep = 0.2f;
	
	private Transform mCacheTransform = null;
	private Material mMaterial = null;
	private Material mAdMaterial = null;
	private Material mArrowMaterial = null;
	private float mInitAlpha = 0;
	/// <summary>
	/// Holds the RGB from Hall-Tutorial's _Color. If that property is missing it stays at the
	/// default all-zero Color.
	/// </summary>
	private Color mCurrentColor;
	private bool mStartAppearEffect = false;
	private float mCurrentAlpha = 0;
	private BoxCollider[] mBoxCollider = null;

	void Awake () {
		mCacheTransform = transform;
		// The colliders are collected only once; colliders on inactive or later-added children are
		// not included.
		mBoxCollider = GetComponentsInChildren<BoxCollider> ();

		NotificationCenter.Instance.AddEventHandler (EventEnums.WarningTimerFinished, ReceiveWarningTimerFinished);
		NotificationCenter.Instance.AddEventHandler (KOFBngZapperActionBottonListener.BngZappActionBottonEventType.LockSettingRotation.ToString (), ReceiveLockSettingRotation);
		NotificationCenter.Instance.AddEventHandler (KOFBngZapperActionBottonListener.BngZappActionBottonEventType.UnLockSettingRotaion.ToString (), ReceiveUnlockSettingRotation);
	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.WarningTimerFinished, ReceiveWarningTimerFinished);
		NotificationCenter.Instance.RemoveEventHandler (KOFBngZapperActionBottonListener.BngZappActionBottonEventType.LockSettingRotation.ToString (), ReceiveLockSettingRotation);
		NotificationCenter.Instance.RemoveEventHandler (KOFBngZapperActionBottonListener.BngZappActionBottonEventType.UnLockSettingRotaion.ToString (), ReceiveUnlockSettingRotation);
	}

	void Start()
	{
		Transform trans = mCacheTransform.FindChild ("Hall-Tutorial");
		MeshRenderer meshRender = null;
		if(trans != null){
			meshRender = trans.GetComponent<MeshRenderer>();
			if(meshRender != null)
			{
				// Shared material, so the colour set here changes the material for all objects
				// that use it.
				mMaterial = meshRender.sharedMaterial;
				if(mMaterial.HasProperty("_Color"))
				{
					mCurrentColor = mMaterial.GetColor("_Color");
				}
			}
		}
        
		trans = mCacheTransform.FindChild ("Ad/fsv");
		if(trans != null){
			meshRender = trans.GetComponent<MeshRenderer>();
			if(meshRender != null)
			{
				mAdMaterial = meshRender.sharedMaterial;
			}
		}
		
		trans = mCacheTransform.FindChild ("huan2");
		if(trans != null){
			meshRender = trans.GetComponent<MeshRenderer>();
			if(meshRender != null)
			{
				mArrowMaterial = meshRender.sharedMaterial;
			}
		}
		
		// Later instances skip Init and keep whatever alpha the shared materials already have.
		if(IsFirst)
		{
			Init();
			IsFirst = false;
		}
	}

	private static bool IsFirst = true;

	void Update()
	{
		// do appear effect.
		if(mStartAppearEffect)
		{
			// Each frame applies the current colour first and then advances alpha; once alpha
			// reaches 1 the fade stops.
			if(mCurrentAlpha <1)
			{
				SetMaterialColorProperty(mMaterial,"_Color",mCurrentColor);
				SetMaterialColorProperty(mAdMaterial,"_Color",mCurrentColor);
				SetMaterialColorProperty(mArrowMaterial,"_Color",mCurrentColor);
				mCurrentAlpha = mCurrentAlpha + AlphaStep * Time.fixedDeltaTime;
				mCurrentColor.a = mCurrentAlpha;
			}else
			{
				AppearEffectFinished();
			}
		}
	}

	private void Init()
	{
		mCurrentColor.a = mInitAlpha;
		
		SetMaterialColorProperty(mMaterial,"_Color",mCurrentColor);
		SetMaterialColorProperty(mAdMaterial,"_Color",mCurrentColor);
		SetMaterialColorProperty(mArrowMaterial,"_Color",mCurrentColor);
	}

	private void StartAppearEffect()
	{
		mStartAppearEffect = true;
	}

	/// <summary>
	/// Resets only the fields, not the materials, so they keep the last colour applied. Another
	/// WarningTimerFinished restarts the fade from 0.
	/// </summary>
	private void AppearEffectFinished()
	{
		mStartAppearEffect = false;
		mCurrentColor.a = mInitAlpha;
		mCurrentAlpha = mInitAlpha;
	}
	
	/// <summary>
	/// A missing child or property skips that material quietly instead of failing.
	/// </summary>
	private void SetMaterialColorProperty(Material material,string propertyName,Color color)
	{
		if(material == null || string.IsNullOrEmpty(propertyName))
		{
			return;
		}
		
		if(!material.HasProperty(propertyName))
		{
			return;
		}
		
		material.SetColor(propertyName,color);
	}

	private void EnableBoxcollider(bool isEnable)
	{
		if (mBoxCollider == null)
						return;
		if (mBoxCollider.Length == 0)
						return;

		for (int i = 0; i < mBoxCollider.Length; i++) {
						mBoxCollider [i].enabled = isEnable;
				}
	}

	private void ReceiveWarningTimerFinished(System.Object obj,EventArgs args)
	{
		if(this == null)
		{
			return;
		}
		StartAppearEffect();
	}

	/// <summary>
	/// Unlock disables the colliders and lock enables them.
	/// </summary>
	private void ReceiveUnlockSettingRotation(System.Object obj ,EventArgs args)
	{
		if(this == null)
		{
			return;
		}
		EnableBoxcollider(false);
	}

	private void ReceiveLockSettingRotation(System.Object obj ,EventArgs args)
	{
		if(this == null)
		{
			return;
		}
		EnableBoxcollider(true);
	}

}
