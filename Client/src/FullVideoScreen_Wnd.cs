using UnityEngine;

/// <summary>
/// The 360° cinema's screen: args[0] the video task (may be null), args[1] the parent.
/// </summary>
public class FullVideoScreen_Wnd : KOFWindowBase
{
    public VideoTask mUitask;

    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "fullvideo_screen";
        mAssetName = "FullVideoScreen_Wnd";
    }

    public override void Start(params object[] args)
    {
        if (args != null && args.Length > 1)
        {
            mUitask = args[0] as VideoTask;
            if (args[1] is Transform)
            {
                transform.SetParent((Transform)args[1], false);
            }
        }
    }
}
