/*
 * Declares read-only string constants, each equal to its own field name, so that code reading or
 * writing by key can refer to a field instead of repeating the literal; the class holds no other
 * state or methods.
 */
using UnityEngine;

public class PlayerPrefsMngr : Singleton<PlayerPrefsMngr>
{
    public static readonly string VLC_TIPS = "VLC_TIPS";
    public static readonly string BlueToothDeviceAddr = "BlueToothDeviceAddr";
    public static readonly string Handle_Switch_On = "Handle_Switch_On";
    public static readonly string UnlockGuide = "UnlockGuide";
    public static readonly string LockGuide = "LockGuide";
    public static readonly string GlassGuide = "GlassGuide";
    public static readonly string SingleModel = "SingleModel";
    public static readonly string DoubleModel = "DoubleModel";
    public static readonly string HandleNewGuide_Tips1 = "HandleNewGuide_Tips1";
    public static readonly string HandleNewGuide_Tips2 = "HandleNewGuide_Tips2";
}
