// Stand-in for the launcher's Java side: the com.example.com.renmelia.kyo classes (start task, power,
// network, media routes). Each does its plug-in's work on this machine.
//
// Settings: KOF_LAUNCHER_TASK (start task: a scene, then ';' and a file; empty), KOF_WIFI_LEVEL (Wi-Fi level 0..100, default this machine's
// from /proc/net/wireless, 0 without Wi-Fi), KOF_NETWORK_TYPE (default "3" with a Wi-Fi interface, else "1"),
// KOF_OPERATOR (the SIM's operator, default none), KOF_BRIGHTNESS (0..255, default 128), KOF_VOLUME (0..15,
// default 7).
using System;
using System.IO;
using System.Linq;
using com.unity3d.player;

namespace com.example.com.renmelia.kyo
{
    public class UnityTaskManage
    {
        static System.Collections.Generic.Queue<string> sTask;

        /// <summary>The launcher's start task, a part a call: the setting KOF_LAUNCHER_TASK holds the scene to
        /// open, then, after a ';', the file to play. Empty when unset or handed out.</summary>
        public static string ExcuteTask()
        {
            if (sTask == null) sTask = new System.Collections.Generic.Queue<string>(Settings.Get("KOF_LAUNCHER_TASK", "").Split(';'));
            return sTask.Count > 0 ? sTask.Dequeue() : "";
        }

        /// <summary>A new start: the task is read from the setting again (for tests).</summary>
        public static void Reset() { sTask = null; Closed = false; }

        /// <summary>Set when the launcher was asked to close.</summary>
        public static bool Closed;

        public static void CloseLauncher(Activity activity)
        {
            Closed = true;
            UnityEngine.Debug.Log("CloseLauncher");
        }
    }

    /// <summary>
    /// The battery receiver. Its callbacks go to the object named ObjectName: NetWorkModel's, which
    /// NetModelManager.GetOneModel&lt;NetWorkModel&gt;() creates (named after its type), with ReceiveCharge /
    /// ReceiveNotCharge when charging starts or stops and ReceiveGetBatteryInfo("level") on each report.
    /// </summary>
    public class PowerManage
    {
        public static string ObjectName = "NetWorkModel";
        public static bool Registered;
        /// <summary>The last level reported (0..100, -1 before any) and whether it was charging.</summary>
        public static int Level = -1;
        public static bool Charging;

        /// <summary>Registering delivers the current state at once, as the phone's battery broadcast does; the model's
        /// object comes later (the Main scene makes it), so the state goes on the first frame it is there.</summary>
        public void RegisterReceiver(Activity activity) { Registered = true; ReportWhenHeard(); }
        public void UnRegisterReceiver(Activity activity) { Registered = false; }

        /// <summary>The host's part: a battery change, sent to the model while the receiver is registered.</summary>
        public static void ReportBattery(int level, bool charging)
        {
            bool changed = Level < 0 || charging != Charging;
            Level = Math.Max(0, Math.Min(100, level));
            Charging = charging;
            if (!Registered) return;
            // The model's ReceiveCharge/ReceiveNotCharge take no argument: the text is null.
            if (changed) UnityPlayer.UnitySendMessage(ObjectName, charging ? "ReceiveCharge" : "ReceiveNotCharge", null);
            UnityPlayer.UnitySendMessage(ObjectName, "ReceiveGetBatteryInfo", Level.ToString());
        }

        /// <summary>Reports this machine's battery (/sys/class/power_supply/BAT*); without one, full and on mains.</summary>
        public static void ReportMachineBattery()
        {
            string bat = Directory.Exists("/sys/class/power_supply") ? Directory.GetDirectories("/sys/class/power_supply", "BAT*").FirstOrDefault() : null;
            int level;
            if (bat == null || !int.TryParse(Read(Path.Combine(bat, "capacity")), out level)) { ReportBattery(100, true); return; }
            ReportBattery(level, Read(Path.Combine(bat, "status")) != "Discharging");
        }

        static void ReportWhenHeard()
        {
            UnityEngine.Engine.Later(() => { if (UnityEngine.GameObject.Find(ObjectName) == null) ReportWhenHeard(); else ReportMachineBattery(); });
        }

        static string Read(string file) { return File.Exists(file) ? File.ReadAllText(file).Trim() : ""; }
    }

    public class LauncherNetWork
    {
        /// <summary>The Wi-Fi signal as a level 0..100 (the status bar shows a bar per 20).</summary>
        public int getWifiRssi(Activity activity)
        {
            int level = Settings.GetInt("KOF_WIFI_LEVEL", -1);
            if (level >= 0) return Math.Min(100, level);
            string line = Wireless();
            if (line == null) return 0;
            // " wlan0: 0000   54.  -56.  -256 ...": the fourth column is the level, in dBm when negative.
            double v;
            string[] cols = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (cols.Length < 4 || !double.TryParse(cols[3].TrimEnd('.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v)) return 0;
            return (int)Math.Max(0, Math.Min(100, v < 0 ? 2 * (v + 100) : v));
        }

        /// <summary>The network in use: "3" Wi-Fi (wlan), "1" telephony (any other link).</summary>
        public string getNetworkType(Activity activity)
        {
            return Settings.Get("KOF_NETWORK_TYPE", Wireless() != null ? "3" : "1");
        }

        /// <summary>The SIM's operator name; this machine has no SIM, so the setting KOF_OPERATOR or "".</summary>
        public string unityGetOperators(Activity activity)
        {
            return Settings.Get("KOF_OPERATOR", "");
        }

        /// <summary>This machine's first Wi-Fi interface line of /proc/net/wireless, or null.</summary>
        static string Wireless()
        {
            try { return File.Exists("/proc/net/wireless") ? File.ReadAllLines("/proc/net/wireless").Skip(2).FirstOrDefault(l => l.Contains(":")) : null; }
            catch (IOException) { return null; }
        }
    }

    /// <summary>Screen brightness (0..255) and media volume (0..15, the music stream's range), shared by every instance.</summary>
    public class MediaRouteProvider
    {
        public const int MaxLight = 255, MaxVolume = 15;
        public static int Light = Clamp(Settings.GetInt("KOF_BRIGHTNESS", 128), MaxLight);
        public static int Volume = Clamp(Settings.GetInt("KOF_VOLUME", 7), MaxVolume);

        static int Clamp(int v, int max) { return Math.Max(0, Math.Min(max, v)); }

        public void setUnityActivity(Activity activity) { }
        public void OpenAutoLightMode() { }

        public int GetLightValue() { return Light; }
        public void SetLightValue(int value) { Light = Clamp(value, MaxLight); }

        public int GetMaxSounds() { return MaxVolume; }
        public int GetCurrentSounds() { return Volume; }
        public void AddSounds() { Volume = Clamp(Volume + 1, MaxVolume); }
        public void ReduceSounds() { Volume = Clamp(Volume - 1, MaxVolume); }
        public void MinSounds() { Volume = 0; }
        public void MaxSounds() { Volume = MaxVolume; }
    }
}
