// Stand-in for the launcher's Java side: the com.telvetra.vrlauncher classes (local path, preferences).
namespace com.telvetra.vrlauncher.localization
{
    public class LocalPath
    {
        /// <summary>The launcher's local folder: the setting KOF_LOCAL_ROOT, else the data folder.</summary>
        public static string ROOT = Settings.Get("KOF_LOCAL_ROOT", UnityEngine.Application.persistentDataPath);
    }
}

namespace com.telvetra.vrlauncher.util
{
    public class SavePreferenceData
    {
    }
}
