using UnityEngine;

/// <summary>
/// The cinema's play controls (args[0] the parent); once open it tells the player window it is
/// ready.
/// </summary>
public class SRYYPlayCtrl_Wnd : KOFWindowBase
{
    public static readonly string EventHead = "SRYYPlayCtrl_";
    public class SRYYPlayEvents
    {
        public static readonly string ReplayBtn = EventHead + "ReplayBtn";
        public static readonly string SRYYWndReady = EventHead + "SRYYWndReady";
        public static readonly string ShowUIReplay = EventHead + "ShowUIReplay";
    }

    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "sryyplayctrl_page";
        mAssetName = "SRYYPlayCtrl_Wnd";
    }

    public override void Start(params object[] args)
    {
        if (args != null && args.Length > 0 && args[0] is Transform)
        {
            transform.SetParent((Transform)args[0], false);
        }
    }

    public override void OnAddEventListener()
    {
        base.OnAddEventListener();
        NotificationCenter.Instance.NotifyEvent(SRYYPlayEvents.SRYYWndReady, null, true);
    }
}
