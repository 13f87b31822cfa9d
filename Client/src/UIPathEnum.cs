/*
 * String keys for windows and prefabs; both models pass Loading to KOFWindowManage to open and
 * close the loading overlay. Being static readonly rather than const, each value is read at run
 * time instead of being copied into the calling code when it compiles.
 */
using UnityEngine;

public static class UIPathEnum
{
    /// <summary>
    /// The cardboard main.
    /// </summary>
    public static readonly string CardboardMain = "CardboardMain";

    public static readonly string MainSky = "sky";

    public static readonly string UIMain = "UIMain";

    public static readonly string UIRecommend = "UIRecommend";

    public static readonly string UINewWorld = "UINewWorld";

    public static readonly string UIGame = "UIGame";

    public static readonly string UIVideo = "UIVideo";

    public static readonly string UILauncherNewGuide = "UILauncherNewGuide";

    public static readonly string SreenUIPath = "ScreenUI";

    public static readonly string BlackEffectPath = "BlackEffect";

    /// <summary>
    /// 模态窗口
    /// </summary>
    public static readonly string MessageBox = "MessageBox";

    /// <summary>
    /// Opened before every plugin request in both models and closed when a reply arrives, when a
    /// recorded page is reused, or when no plugin exists.
    /// </summary>
    public static readonly string Loading = "Loading";

    /// <summary>
    /// 网络提醒
    /// </summary>
    public static readonly string UINetWork = "UINetWork";

    /// <summary>
    /// 详情界面
    /// </summary>
    public static readonly string DetailUI = "DetailInfoPanel";
}
