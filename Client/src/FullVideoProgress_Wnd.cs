/*
 * Names the bar's view in its bundle and, once opened, reparents it under a Transform passed
 * first.
 */
using UnityEngine;

/// <summary>
/// The 360° cinema's progress bar (args[0] the parent).
/// </summary>
public class FullVideoProgress_Wnd : KOFWindowBase
{
    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "fullvideo_screen";
        mAssetName = "FullVideoProgress_Wnd";
    }

    public override void Start(params object[] args)
    {
        if (args != null && args.Length > 0 && args[0] is Transform)
        {
            // false keeps the bar's local layout under the new parent.
            transform.SetParent((Transform)args[0], false);
        }
    }
}
