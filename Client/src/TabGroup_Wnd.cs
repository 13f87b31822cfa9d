using UnityEngine;

public enum TAB_ENUM
{
    VIDEO_TAB,
    GAME_TAB,
    PRIVATE_VIDEO_TAB,
    MINE_TAB,
}

/// <summary>
/// The tab group a hall state opens: args[0] the parent, args[1] the tab, then optionally the
/// type, category and page to open it at.
/// </summary>
public class TabGroup_Wnd : KOFWindowBase
{
    public static readonly string EventHead = "TabGroup_";
    public class TabGroup_Events
    {
        public static readonly string VideoTab = EventHead + "VideoTab";
        public static readonly string GameTab = EventHead + "GameTab";
        public static readonly string PrivateTab = EventHead + "PrivateTab";
        public static readonly string MineTab = EventHead + "MineTab";
    }

    public TAB_ENUM mCurrentTab;
    public PageParam mOpenPage;

    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "tabgroup_page";
        mAssetName = "TabGroup_Wnd";
    }

    public override void Start(params object[] args)
    {
        if (args != null && args.Length > 0 && args[0] is Transform)
        {
            transform.SetParent((Transform)args[0], false);
        }
        if (args != null && args.Length > 1)
        {
            mCurrentTab = (TAB_ENUM)args[1];
        }
        if (args != null && args.Length > 4)
        {
            mOpenPage = new PageParam((int)args[2], (string)args[3], (int)args[4]);
        }
    }
}
