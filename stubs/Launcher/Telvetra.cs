// Stand-in for the launcher's Java side: the com.telvetra.vrlauncher classes (local path, preferences).
// SavePreferenceData keeps the ids of the items the user has opened in read.json in the data folder
// ([id, ...]).
using System.Linq;
using System.Text.Json.Nodes;

namespace com.telvetra.vrlauncher.localization
{
    public class LocalPath
    {
        /// <summary>
        /// The launcher's local folder: the setting KOF_LOCAL_ROOT, else "tordezo" in the data folder. The client
        /// finds its private and downloaded-video folders by replacing "tordezo" in this path, so it keeps the name.
        /// </summary>
        public static string ROOT { get { return Settings.Get("KOF_LOCAL_ROOT", System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "tordezo")); } }
    }
}

namespace com.telvetra.vrlauncher.util
{
    public class SavePreferenceData
    {
        static string File { get { return Settings.DataFile("read.json"); } }

        static long[] ReadIds() { return JsonFiles.ReadList(File).Select(n => { long v; return long.TryParse(n?.ToString(), out v) ? v : 0; }).ToArray(); }

        /// <summary>Whether the item has been opened.</summary>
        public bool GetIsRead(long id) { return ReadIds().Contains(id); }

        /// <summary>Marks the item as opened.</summary>
        public void SaveReadedName(long id)
        {
            long[] ids = ReadIds();
            if (ids.Contains(id)) return;
            JsonFiles.Write(File, new JsonArray(ids.Append(id).Select(i => (JsonNode)i).ToArray()));
        }

        /// <summary>
        /// The downloaded items of a hall entry not opened yet. The entry is a UIDataFactory.UIDataType name:
        /// one naming "Video" counts the downloaded videos, "Game" or "App" the downloaded games, others none.
        /// </summary>
        public int GetUnreadNum(string type)
        {
            type = type ?? "";
            bool videos = type.Contains("Video");
            if (!videos && !type.Contains("Game") && !type.Contains("App")) return 0;
            long[] read = ReadIds();
            return com.unity.data.LocalDataManager.All()
                .Count(d => com.unity.data.DownloadCommand.IsVideo(d) == videos && !read.Contains(JsonFiles.Long(d, "mId")));
        }
    }
}
