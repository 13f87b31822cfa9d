/*
 * Drives the PLSlider on the same object from SetSoundValue notifications, in the same way as the
 * light slider. Once started, it broadcasts InitSettingMenu.
 */
using System;
using UnityEngine;
using KofEngine;

public class PLSoundSliderController : MonoBehaviour 
{
    private PLSlider mSlider;
	private void Awake () 
    {
        mSlider = GetComponent<PLSlider>();
        NotificationCenter.Instance.AddEventHandler(EventEnums.SetSoundValue, ReceiveSetSoundValue);
	}
    
    private void Start()
    {
        // Awake runs before Start, so the sound handler is already registered when this
        // notification goes out.
        NotificationCenter.Instance.NotifyEvent(EventEnums.InitSettingMenu, null, true);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.SetSoundValue, ReceiveSetSoundValue);
    }

    private void ReceiveSetSoundValue(object obj, EventArgs args)
    {
        if (mSlider == null || this == null)
        {
            return;
        }
        // A non-SliderArgs argument, a missing slider or a destroyed component all return without
        // touching the slider.
        SliderArgs slideArgs = args as SliderArgs;
        if (slideArgs == null)
        {
            return;
        }
        mSlider.SetValue(slideArgs.mCurrentValue);
    }
}
