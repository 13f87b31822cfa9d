/*
 * Base for windows opened by TopUILayerManager, which calls Init with the opener's optional
 * callback after activating them.
 */
using UnityEngine;

/// <summary>
/// 窗口基类
/// </summary>
public abstract class WindowBase : MonoBehaviour
{
    public abstract void Init(Callback<WindowBase> initFunc = null);
}
