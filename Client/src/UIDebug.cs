/*
 * Passes UI log messages unchanged to Unity's Debug.Log.
 */
using UnityEngine;

/// <summary>
/// 界面日志
/// </summary>
public static class UIDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
