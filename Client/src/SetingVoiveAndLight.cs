using UnityEngine;

/// <summary>
/// The volume and brightness menu: opens the settings view under this object on OpenSettingMenu
/// and shows its menu (AllS/demoMenu); the menu's hide button hides it again and tells the
/// settings bar.
/// </summary>
public class SetingVoiveAndLight : MonoBehaviour
{
    public class SetingVoiveAndLightEvent
    {
        public static readonly string CloseButton = "SetingVoiveAndLight_CloseButton";
    }

    /// <summary>
    /// The settings view in Resources.
    /// </summary>
    private static readonly string SettingMenuPath = "SettingMenu";

    private Transform mCacheTransform;

    void Awake()
    {
        mCacheTransform = transform;
        NotificationCenter.Instance.AddEventHandler(EventEnums.OpenSettingMenu, ReceiveOpenSettingMenu);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.BtnHideSettingMenu.ToString(), ReceiveHideSettingMenu);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OpenSettingMenu, ReceiveOpenSettingMenu);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.BtnHideSettingMenu.ToString(), ReceiveHideSettingMenu);
    }

    //打开设置菜单
    private void ReceiveOpenSettingMenu(object obj, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        GameObject menu = KOFWindowManage.Instance.OpenWindow(SettingMenuPath, mCacheTransform, "UI", null);
        if (menu != null)
        {
            KOFHelperFunction.SetVisible(menu.transform, "AllS/demoMenu", true);
        }
    }

    //隐藏设置菜单
    private void ReceiveHideSettingMenu(object obj, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        KOFHelperFunction.SetVisible(KOFWindowManage.Instance.GetWindow(SettingMenuPath), "AllS/demoMenu", false);
        NotificationCenter.Instance.NotifyEvent(SetingVoiveAndLightEvent.CloseButton, null, true);
    }
}
