/*
 * On activation, raises a notification named after the selected enum member, with this transform
 * wrapped in BngActionBottonArgs.
 */
using UnityEngine;

/// <summary>
/// A gaze button: its BNG_ZapperAction calls OnActivate, which raises the event named by mEventType.
/// </summary>
public class KOFBngZapperActionBottonListener : MonoBehaviour
{
    /// <summary>
    /// Each member's name is the event name sent, so renaming a member changes which listeners hear
    /// the button.
    /// </summary>
    public enum BngZappActionBottonEventType
    {
        AddLightType,
        AddSoundsType,
        BtnHideSettingMenu,
        EnterProcessBar,
        GoBackHall,
        JumpNewGuide,
        LockSettingRotation,
        MaxLight,
        MaxSounds,
        MinLight,
        MinSounds,
        OutSideSettingButton,
        PauseVideo,
        PlayCompleteShowHide,
        ReduceLightType,
        ReduceSoundsType,
        ReplayAgainVideo,
        ReplayVideo,
        Return,
        ReturnVideoList,
        UnLockSettingRotaion,
        playComPleteShowShow,
    }

    public BngZappActionBottonEventType mEventType;

    public void OnActivate()
    {
        NotificationCenter.Instance.NotifyEvent(mEventType.ToString(), new BngActionBottonArgs(transform), true);
    }
}
