// Stand-in for the launcher's Java side: the com.unity.data classes (server data, store downloads, local data).
//
// Content folder (setting KOF_CONTENT, default "content"): what the content server would send, plain JSON.
//   rmdvideo.json            [DownloadInfo, ...]  the recommended videos, the whole list
//   rmdgame.json             [DownloadInfo, ...]  the recommended games
//   video.json               [Category, ...]      the video categories: {"appType","category","label","sum",
//                                                 "iconAccess"}; "AllDonwnloadInfo" (absent: the category's
//                                                 first three, its previews) and "sum" (absent: its list's
//                                                 length) are filled in
//   video/<category>.json    [DownloadInfo, ...]  a video category's whole list
//   game.json, game/<category>.json              the same for games
//   detail/<id>.json         AppInfo              an item's detail ({"id","desc","iconAccess","score",...})
//   any other file                                an item whose mApkUrl is a path in the content folder
//                                                 downloads that file; otherwise it gets an empty file of
//                                                 mTotalBytes (1 MB when unset)
// A DownloadInfo is written as SimpleJson writes the project's DownloadInfo: {"mId":1,"mTitle":"...",
// "mApkType":"VIDEO"|"GAME","mTotalBytes":..,"mIconUrl":..,"mPkgName":..,...}. <category> is the category's
// name with the characters a file name cannot hold made '_'. Lists are paged by 12 (the server's rows), pages
// counted from 1. A missing file is an empty list.
//
// Replies (UnitySendMessage to the object and method the call names, reaching it on the next frame):
//   a page (requestRmdVideo, requestRmdGame, requestVideo/requestGame with category and page):
//       {"AllDonwnloadInfo":[DownloadInfo...],"HasMore":bool,"totlePage":N}
//   the categories (requestVideo/requestGame with no category): {"AllCategory":[Category...]}
//   the downloaded items (getVideo/getGame): {"AllDonwnloadInfo":[DownloadInfo...]}
//   a detail (requestDetail): 0|{"appInfoResponse":{"body":AppInfo}}, or 1|<message> when there is none
//   a store command: "<id>:<label>"; progress to the registered object: "<id>:<current>:<total>"
// Items in replies carry the store's state of their download (mStatus, mCurrentBytes, mTotalBytes,
// mIfDownLoaded, mIfDownLoadedFinishd; mAddress once downloaded).
//
// Data folder (Application.persistentDataPath, setting KOF_DATA):
//   downloads.json           [DownloadInfo, ...]  the finished downloads (mStatus 5, mAddress = the file)
//   downloads/<id><ext>                           the downloaded files (ext from mApkUrl, else .mp4 or .apk)
//   openlog.txt                                   LauncherSaveOpenLog: "<time> <id> <tag>" a line
//
// Download status (DownloadInfo.mStatus) and its button label: 0 下载 (download), 1 等待 (waiting),
// 2 继续 (paused: continue), 3 暂停 (downloading: pause), 4 安装 (install), 5 打开 (open).
// A download takes KOF_DOWNLOAD_FRAMES frames (default 100, 2 s of game time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using com.unity3d.player;

namespace com.unity.data
{
    public class NetDataManager
    {
        public const int PageSize = 12;

        public void requestRmdVideo(int page, string objectName, string method) { Reply(objectName, method, Page("rmdvideo.json", page)); }
        public void requestRmdGame(int page, string objectName, string method) { Reply(objectName, method, Page("rmdgame.json", page)); }
        public void requestVideo(string objectName, string method) { Reply(objectName, method, Categories("video")); }
        public void requestGame(string objectName, string method) { Reply(objectName, method, Categories("game")); }
        public void requestVideo(string category, int page, string objectName, string method) { Reply(objectName, method, Page(CategoryFile("video", category), page)); }
        public void requestGame(string category, int page, string objectName, string method) { Reply(objectName, method, Page(CategoryFile("game", category), page)); }

        public void requestDetail(long id, string objectName, string method)
        {
            JsonNode app = JsonFiles.Read(Content(Path.Combine("detail", id + ".json")));
            string text = app == null ? "1|No detail for " + id
                : "0|" + JsonFiles.Text(new JsonObject { ["appInfoResponse"] = new JsonObject { ["body"] = app } });
            UnityPlayer.UnitySendMessage(objectName, method, text);
        }

        static void Reply(string objectName, string method, JsonNode reply) { UnityPlayer.UnitySendMessage(objectName, method, JsonFiles.Text(reply)); }

        static string Content(string file) { return Path.Combine(Settings.ContentFolder, file); }

        static string CategoryFile(string kind, string category)
        {
            string name = string.Concat((category ?? "").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            return Path.Combine(kind, name + ".json");
        }

        /// <summary>One page of a content list, its items with their download state.</summary>
        static JsonObject Page(string file, int page)
        {
            JsonArray all = JsonFiles.ReadList(Content(file));
            int p = Math.Max(page, 1);
            return new JsonObject
            {
                ["AllDonwnloadInfo"] = Items(all.Skip((p - 1) * PageSize).Take(PageSize)),
                ["HasMore"] = p * PageSize < all.Count,
                ["totlePage"] = (all.Count + PageSize - 1) / PageSize,
            };
        }

        static JsonArray Items(IEnumerable<JsonNode> items)
        {
            JsonArray list = new JsonArray();
            foreach (JsonNode item in items)
            {
                JsonNode copy = item?.DeepClone();
                if (copy is JsonObject o) DownloadCommand.ApplyState(o);
                list.Add(copy);
            }
            return list;
        }

        /// <summary>The items a category shows beside its header tile on the list.</summary>
        const int Previews = 3;

        static JsonObject Categories(string kind)
        {
            JsonArray categories = new JsonArray();
            foreach (JsonNode node in JsonFiles.ReadList(Content(kind + ".json")))
            {
                if (!(node?.DeepClone() is JsonObject c)) continue;
                JsonArray list = JsonFiles.ReadList(Content(CategoryFile(kind, c["category"]?.ToString())));
                c["AllDonwnloadInfo"] = Items(c["AllDonwnloadInfo"] is JsonArray given ? given : list.Take(Previews));
                if (c["sum"] == null) c["sum"] = list.Count;
                categories.Add(c);
            }
            return new JsonObject { ["AllCategory"] = categories };
        }
    }

    public class DownloadCommand
    {
        /// <summary>A download in the store: started, paused or running.</summary>
        class Task
        {
            public JsonObject Info;
            public int Status, Run;
            public long Current, Total;
        }

        static readonly Dictionary<long, Task> sTasks = new Dictionary<long, Task>();
        static string sObject, sMethod;

        /// <summary>Forgets the downloads under way and the progress registration (a fresh process, for tests).</summary>
        public static void Reset() { sTasks.Clear(); sObject = sMethod = null; }

        /// <summary>Progress goes to this object and method, "id:current:total".</summary>
        public void RegistProgressNotification(string objectName, string method) { sObject = objectName; sMethod = method; }
        public void UnRegistProgressNotification() { sObject = sMethod = null; }
        public bool Registered { get { return sObject != null; } }

        /// <summary>
        /// A press on an item's button: starts or resumes its download, pauses a running one; a downloaded item
        /// answers "open". The answer "id:label" goes to objectName.method; tag says where the press came from.
        /// </summary>
        public void command(string json, string tag, string objectName, string method)
        {
            JsonObject info = JsonNode.Parse(json) as JsonObject;
            long id = JsonFiles.Long(info, "mId");
            Task t = null;
            int status;
            if (LocalDataManager.Find(id) != null) status = 5;
            else if (sTasks.TryGetValue(id, out t) && t.Status == 3) status = t.Status = 2;
            else
            {
                if (t == null) sTasks[id] = t = new Task { Info = info, Total = SourceLength(info) };
                status = t.Status = 3;
                int run = ++t.Run;
                UnityEngine.Engine.Later(() => Step(id, t, run));
            }
            UnityEngine.Debug.Log("store: " + tag + " " + id + " " + getStateDes(status, 0));
            UnityPlayer.UnitySendMessage(objectName, method, id + ":" + getStateDes(status, 0));
        }

        /// <summary>The button label of a download status.</summary>
        public string getStateDes(int status, int totalBytes)
        {
            switch (status)
            {
                case 1: return "等待";
                case 2: return "继续";
                case 3: return "暂停";
                case 4: return "安装";
                case 5: return "打开";
                default: return "下载";
            }
        }

        /// <summary>Records that a downloaded item was opened, and from where (openlog.txt in the data folder).</summary>
        public void LauncherSaveOpenLog(long id, string tag)
        {
            File.AppendAllText(Settings.DataFile("openlog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + id + " " + tag + "\n");
            UnityEngine.Debug.Log("open log: " + id + " " + tag);
        }

        /// <summary>One frame of a running download: advances it, reports progress, finishes it at its end.</summary>
        static void Step(long id, Task t, int run)
        {
            Task current;
            if (!sTasks.TryGetValue(id, out current) || current != t || t.Run != run || t.Status != 3) return;
            t.Current = Math.Min(t.Total, t.Current + Math.Max(1, t.Total / Math.Max(1, Settings.GetInt("KOF_DOWNLOAD_FRAMES", 100))));
            if (sObject != null) UnityPlayer.UnitySendMessage(sObject, sMethod, id + ":" + t.Current + ":" + t.Total);
            if (t.Current < t.Total) UnityEngine.Engine.Later(() => Step(id, t, run));
            else Finish(id, t);
        }

        static void Finish(long id, Task t)
        {
            sTasks.Remove(id);
            string ext = Path.GetExtension(t.Info["mApkUrl"]?.ToString() ?? "");
            if (ext == "") ext = IsVideo(t.Info) ? ".mp4" : ".apk";
            string file = Settings.DataFile(Path.Combine("downloads", id + ext));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string source = Source(t.Info);
            if (source != null) File.Copy(source, file, true);
            else using (FileStream f = File.Create(file)) f.SetLength(t.Total);

            JsonObject info = t.Info;
            info["mStatus"] = 5;
            info["mCurrentBytes"] = (int)Math.Min(t.Total, int.MaxValue);
            info["mTotalBytes"] = (int)Math.Min(t.Total, int.MaxValue);
            info["mAddress"] = file;
            info["mIfDownLoaded"] = true;
            info["mIfDownLoadedFinishd"] = true;
            info["mCompareTime"] = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            JsonArray all = new JsonArray(LocalDataManager.All().Where(d => JsonFiles.Long(d, "mId") != id).Select(d => d.DeepClone()).ToArray());
            all.Add(info);
            JsonFiles.Write(Settings.DataFile("downloads.json"), all);
            UnityEngine.Debug.Log("download finished: " + id + " " + file);
        }

        /// <summary>Puts the store's state of an item's download into it.</summary>
        internal static void ApplyState(JsonObject item)
        {
            long id = JsonFiles.Long(item, "mId");
            JsonObject done = LocalDataManager.Find(id);
            Task t;
            if (done != null)
            {
                foreach (string key in new[] { "mStatus", "mCurrentBytes", "mTotalBytes", "mAddress", "mIfDownLoaded", "mIfDownLoadedFinishd" })
                    item[key] = done[key]?.DeepClone();
            }
            else if (sTasks.TryGetValue(id, out t))
            {
                item["mStatus"] = t.Status;
                item["mCurrentBytes"] = (int)Math.Min(t.Current, int.MaxValue);
                item["mTotalBytes"] = (int)Math.Min(t.Total, int.MaxValue);
                item["mIfDownLoaded"] = true;
                item["mIfDownLoadedFinishd"] = false;
            }
        }

        internal static bool IsVideo(JsonNode item) { return (item?["mApkType"]?.ToString() ?? "").StartsWith("VIDEO"); }

        /// <summary>The content file an item's mApkUrl names, or null.</summary>
        static string Source(JsonObject info)
        {
            string url = info["mApkUrl"]?.ToString();
            if (string.IsNullOrEmpty(url) || url.Contains("://")) return null;
            string path = Path.Combine(Settings.ContentFolder, url);
            return File.Exists(path) ? path : null;
        }

        static long SourceLength(JsonObject info)
        {
            string source = Source(info);
            if (source != null) return Math.Max(1, new FileInfo(source).Length);
            long total = JsonFiles.Long(info, "mTotalBytes");
            return total > 0 ? total : 1 << 20;
        }
    }

    public class LocalDataManager
    {
        /// <summary>Sends the downloaded videos, {"AllDonwnloadInfo":[...]}, to objectName.method.</summary>
        public void getVideo(string objectName, string method) { Send(objectName, method, true); }

        /// <summary>Sends the downloaded games (every item that is not a video).</summary>
        public void getGame(string objectName, string method) { Send(objectName, method, false); }

        /// <summary>The downloaded file of an item, "" when it is not downloaded.</summary>
        public string GetFilePath(long id)
        {
            string path = Find(id)?["mAddress"]?.ToString();
            return path != null && File.Exists(path) ? path : "";
        }

        /// <summary>Makes a video's thumbnail and answers with its path. No frame is decoded here: the thumbnail
        /// is a blank 1x1 PNG placeholder.</summary>
        public void CreateThumb(string filePath, string thumbPath, string objectName, string method)
        {
            if (!File.Exists(filePath)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(thumbPath));
            File.WriteAllBytes(thumbPath, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            UnityPlayer.UnitySendMessage(objectName, method, thumbPath);
        }

        static void Send(string objectName, string method, bool videos)
        {
            JsonArray list = new JsonArray(All().Where(d => DownloadCommand.IsVideo(d) == videos).Select(d => d.DeepClone()).ToArray());
            UnityPlayer.UnitySendMessage(objectName, method, JsonFiles.Text(new JsonObject { ["AllDonwnloadInfo"] = list }));
        }

        /// <summary>The finished downloads (downloads.json in the data folder).</summary>
        internal static List<JsonObject> All() { return JsonFiles.ReadList(Settings.DataFile("downloads.json")).OfType<JsonObject>().ToList(); }

        internal static JsonObject Find(long id) { return All().FirstOrDefault(d => JsonFiles.Long(d, "mId") == id); }
    }
}
