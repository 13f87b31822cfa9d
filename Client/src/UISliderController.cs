/*
 * When OnBtnAction is called, raises OnEnterVedioImage with a VedioArgs built from this object's
 * transform.
 */
using UnityEngine;

public class UISliderController : MonoBehaviour {
	private Transform cacheTransform;
	private float CurrentStep = 0.0f;
	
	void Awake() 
	{
		cacheTransform = transform;
	}
	
	void OnBtnAction()
	{
		NotificationCenter.Instance.NotifyEvent(EventEnums.OnEnterVedioImage,new VedioArgs(cacheTransform));
	}
}
