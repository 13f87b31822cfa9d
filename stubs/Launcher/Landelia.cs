// Stand-in for the launcher's Java side: com.landelia.TEST (statistics, apk launcher). Statistics keeps the
// events it is given, as the statistics service would receive them, and logs them; ApkUtils keeps and logs
// the apps it is asked to open (this machine runs no Android apps).
using System.Collections.Generic;
using com.unity3d.player;

namespace com.landelia.TEST
{
    public class Statistics
    {
        /// <summary>Every event reported, "id label".</summary>
        public static readonly List<string> Events = new List<string>();

        public void SetContex(Activity activity) { }
        public void onPageStart(string page) { }
        public void onPageEnd(string page) { }
        public void onEvent(string eventId, string label)
        {
            Events.Add(eventId + " " + label);
            UnityEngine.Debug.Log("statistics: " + eventId + " " + label);
        }
    }

    public class ApkUtils
    {
        /// <summary>Every app opened: its package name or apk path, in order.</summary>
        public static readonly List<string> Opened = new List<string>();

        public static void openApk(Activity activity, string pkgName)
        {
            Opened.Add(pkgName);
            UnityEngine.Debug.Log("openApk " + pkgName);
        }
    }
}
