/*
 * Drives the PLSlider on the same object from SetLightValue notifications. The handler is added in
 * Awake and removed in OnDestroy, and it passes SliderArgs.mCurrentValue to SetValue.
 */
using System;
using UnityEngine;
using KofEngine;

public class PLLightSliderController : MonoBehaviour 
{
    private PLSlider mSlider;
	private void Awake () 
    {
        mSlider = GetComponent<PLSlider>();
        NotificationCenter.Instance.AddEventHandler(EventEnums.SetLightValue, ReceiveSetLightValue);
	}

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.SetLightValue, ReceiveSetLightValue);
    }

    private void ReceiveSetLightValue(object obj, EventArgs args)
    {
        if (mSlider == null || this == null)
        {
            return;
        }
        // Arguments of any other type are ignored, as are calls made after destruction, which
        // Unity's equality reports as null.
        SliderArgs slideArgs = args as SliderArgs;
        if (slideArgs == null)
        {
            return;
        }
        mSlider.SetValue(slideArgs.mCurrentValue);
    }
}
