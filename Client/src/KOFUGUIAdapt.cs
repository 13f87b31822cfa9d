/*
 * Places a Canvas in world space in front of RenderCamera and scales it so that a rect sized in
 * screen pixels spans the camera's view at the chosen distance. Awake sets the position, rotation
 * and size. Then, 0.1 seconds later, SetTransformScale applies a uniform scale from GetScale.
 * GetScale reads a static cache shared by every instance, or falls back to ComputeScale and stores
 * that result.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Canvas))]
public class KOFUGUIAdapt : MonoBehaviour
{
	public enum UIDistance
	{
		Zero = 0,
		One = 1,
		Two = 2,
		Three = 3,
		Four = 4,
		Five = 5,
	}

	public Camera RenderCamera;

	private RectTransform mCacheRectTransform;



	public UIDistance PlaneDistance = UIDistance.One;

	public float DeviceAdjustScale = 1.3f;

	/// <summary>
	/// Keyed by distance only, so the first scale stored for a distance is reused by all instances,
	/// whatever their camera or DeviceAdjustScale.
	/// </summary>
	private static Dictionary<UIDistance, float> mScales = new Dictionary<UIDistance , float>();
	
	private void InitScaleData ()
	{
		AddScale(UIDistance.One,0.00251624f);
		AddScale(UIDistance.Two,0.005032479f);
		AddScale(UIDistance.Three,0.007548719f);
		AddScale(UIDistance.Four,0.01006496f);
		AddScale(UIDistance.Five,0.0125812f);
	}

	/// <summary>
	/// Distance in world units along the camera's forward axis: Zero gives 0.6, and every other
	/// value gives its enum number, e.g. Three gives 3.
	/// </summary>
	private float _Distance 
	{
		get 
		{
			if (PlaneDistance == UIDistance.Zero) 
			{
				return 0.6f;
			}

			return (int)PlaneDistance;
		}
	}
	
	void Awake()
	{
		mCacheRectTransform = transform.GetComponent<RectTransform> ();

		if (RenderCamera == null) 
		{
			Debug.LogWarning("The RenderCamera is null");
			return;
		}

		mCacheRectTransform.position = RenderCamera.transform.position + RenderCamera.transform.forward.normalized * _Distance;
		mCacheRectTransform.rotation = RenderCamera.transform.rotation;

		//根据canvas的父相机离屏显示计算缩放比，屏幕宽高/相机视口宽高
		mCacheRectTransform.sizeDelta = new Vector2 (Screen.width * RenderCamera.rect.width, Screen.height * RenderCamera.rect.height);

		// Until this runs, the canvas keeps its existing localScale.
		Invoke("SetTransformScale",0.1f);
	
	}
	
	private void SetTransformScale()
	{
		float scale = GetScale(PlaneDistance);
		mCacheRectTransform.localScale = new Vector3 (scale,scale,scale);
	}

	void AddScale (UIDistance planeDistance,float defaultValue)
	{
		if (mScales == null) 
		{
			return;
		}
		if (mScales.ContainsKey (planeDistance) == false) 
		{
			mScales.Add(planeDistance,defaultValue);
		}
		else
		{
			mScales[planeDistance] = defaultValue;
		}
	}

	float GetScale (UIDistance planeDistance)
	{
		float scale = 0f;
		if (mScales == null) 
		{
			return ComputeScale();
		}
		if (mScales.ContainsKey (planeDistance)) 
		{
			scale = mScales[planeDistance];
		}
		else
		{
			scale = ComputeScale();
			AddScale(planeDistance,scale);
		}
		return scale;
	}

	/// <summary>
	/// Returns 1 without a camera. Otherwise, e.g. FOV 60, distance 1 and a full-height viewport on
	/// a 1080-pixel screen give 2*1*tan(30°)/1080 ≈ 0.00107, times DeviceAdjustScale 1.3 ≈ 0.00139.
	/// </summary>
	float ComputeScale ()
	{
		if (RenderCamera == null) 
		{
			Debug.LogWarning("The RenderCamera is null");
			return 1f;
		}
		
		/*计算缩放比：
		1 计算Canvas在相机相平面中的高度，近平面距离默认为1米，计算方法：
		Canvas高度 = 2 * 近平面距离 * tan(射线和X轴夹角) 
		注1：FOV = 2 * 射线和X轴夹角
		注2：矩形到1米处，高度会变为2；圆形到1米处，直径会变为1，即覆盖半个屏幕
		2 缩放比例 = 缩放后Canvas高度 / 缩放前Canvas高度，即:
		缩放比例 = Canvas在相机相平面中的高度 / Canvas当前高度(因为在Unity中Canvas高度为1)*/
		float tablecanvasScale = (2 * _Distance * Mathf.Tan(RenderCamera.fieldOfView * Mathf.Deg2Rad* 0.5f)) / (Screen.height * RenderCamera.rect.height);
		
		tablecanvasScale *= DeviceAdjustScale;

		return tablecanvasScale;
	}


}
