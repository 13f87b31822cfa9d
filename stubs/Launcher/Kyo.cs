// Stand-in for the launcher's Java side: the com.example.com.renmelia.kyo classes (start task, power,
// network, media routes). Each does its plug-in's work on this machine.
using System;
using com.unity3d.player;

namespace com.example.com.renmelia.kyo
{
    public class UnityTaskManage
    {
        /// <summary>The launcher's start task: the setting KOF_LAUNCHER_TASK, empty when unset.</summary>
        public static string ExcuteTask()
        {
            return Settings.Get("KOF_LAUNCHER_TASK", "");
        }

        /// <summary>Set when the launcher was asked to close.</summary>
        public static bool Closed;

        public static void CloseLauncher(Activity activity)
        {
            Closed = true;
            UnityEngine.Debug.Log("CloseLauncher");
        }
    }

    public class PowerManage
    {
        public static bool Registered;
        public void RegisterReceiver(Activity activity) { Registered = true; }
        public void UnRegisterReceiver(Activity activity) { Registered = false; }
    }

    public class LauncherNetWork
    {
    }

    public class MediaRouteProvider
    {
        public static bool AutoLight;
        public void setUnityActivity(Activity activity) { }
        public void OpenAutoLightMode() { AutoLight = true; }
    }
}
