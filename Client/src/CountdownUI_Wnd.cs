/*
 * Window that loads the CountdownUI_Wnd asset from the public_resources bundle and, on Start, can
 * reparent itself and hand its root transform to a caller. Start reads args[0] as the parent
 * Transform and args[1] as a wrapped Transform callback; either one is skipped when missing or of
 * another type.
 */
using UnityEngine;

public class CountdownUI_Wnd : KOFWindowBase
{
    public static readonly string EventHead = "CountdownUI_";

    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "public_resources";
        mAssetName = "CountdownUI_Wnd";
    }

    public override void Start(params object[] args)
    {
        // Runs first because the callback below reads mContainer.
        Init();

        Transform parent = null;
        ObjectParamArgs<Callback<Transform>> func = null;
        if (args != null && args.Length > 0)
        {
            parent = args[0] as Transform;
        }

        if (args != null && args.Length > 1)
        {
            func = args[1] as ObjectParamArgs<Callback<Transform>>;
        }

        if (parent != null)
        {
            // Passing false keeps the local position, rotation and scale instead of world values.
            transform.SetParent(parent, false);
        }

        if (func != null && func.mParam != null)
        {
            func.mParam(mContainer.root.transform);
        }
    }

    private TransContainer mContainer;
    public void Init()
    {
        mContainer = new TransContainer(transform);
    }
}
