using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 本地媒体数据
/// The local media of a type: the files of its folder under the launcher's local path, by name.
/// </summary>
public class UIDataFactory : Singleton<UIDataFactory>
{
    public enum UIDataType
    {
        TypeNone,
        Type2dVideo,
        Type3dVideo,
        Type3dPic,
        TypeApp,
        TypeGame,
    }

    /// <summary>
    /// The list GetData gave last, which GetVideoInfo indexes.
    /// </summary>
    private List<UIData2dVideoList.VideoInfo> mCurrentData = new List<UIData2dVideoList.VideoInfo>();

    public List<UIData2dVideoList.VideoInfo> GetData(UIDataType type)
    {
        List<UIData2dVideoList.VideoInfo> list = new List<UIData2dVideoList.VideoInfo>();
        mCurrentData = list;
        string folder = GetFolder(type);
        if (folder == null || !Directory.Exists(folder))
        {
            return list;
        }
        string[] files = Directory.GetFiles(folder);
        System.Array.Sort(files, System.StringComparer.Ordinal);
        foreach (string file in files)
        {
            UIData2dVideoList.VideoInfo info = new UIData2dVideoList.VideoInfo();
            info.id = IdOf(file);
            info.title = Path.GetFileNameWithoutExtension(file);
            info.filePath = file;
            if (type == UIDataType.Type3dVideo)
            {
                info.thumbPath = string.Format("file://{0}", CreateThumb(file, info.title));
            }
            list.Add(info);
        }
        return list;
    }

    /// <summary>
    /// The badge: how many media of a type there are
    /// </summary>
    public string GetDataNumStr(UIDataType dataType)
    {
        string folder = GetFolder(dataType);
        return (folder != null && Directory.Exists(folder) ? Directory.GetFiles(folder).Length : 0).ToString();
    }

    public UIData2dVideoList.VideoInfo GetVideoInfo(int index)
    {
        if (index < 0 || index >= mCurrentData.Count)
        {
            return null;
        }
        return mCurrentData[index];
    }

    /// <summary>
    /// 缩略图的路径
    /// The native side makes a missing one and answers KOFMain's CreateThumbFinished.
    /// </summary>
    public string CreateThumb(string filePath, string title)
    {
        string thumbPath = Path.Combine(Application.persistentDataPath, "thumb", title + ".jpg");
        if (!File.Exists(thumbPath) && KOFMain.LocalDataManagerPlugin != null && KOFMain.Instance != null)
        {
            KOFMain.LocalDataManagerPlugin.Call("CreateThumb", filePath, thumbPath, KOFMain.Instance.name, "CreateThumbFinished");
        }
        return thumbPath;
    }

    /// <summary>
    /// Raises CreateThumbFinished for a thumbnail that exists.
    /// </summary>
    public void NotifyCreateThumbFinished(string thumbPath)
    {
        if (File.Exists(thumbPath))
        {
            NotificationCenter.Instance.NotifyEvent(EventEnums.CreateThumbFinished, new CreateThumbArgs(thumbPath), false);
        }
    }

    /// <summary>
    /// The read marks are kept by id alone, so the id comes from the file's path (the same as files come
    /// and go, apart across types), not from its place in the list.
    /// </summary>
    private static long IdOf(string file)
    {
        long id = 17;
        foreach (char c in file)
        {
            id = id * 31 + c;
        }
        return id;
    }

    private static string GetFolder(UIDataType type)
    {
        if (type == UIDataType.TypeNone || string.IsNullOrEmpty(KOFMain.LocalPath))
        {
            return null;
        }
        return Path.Combine(KOFMain.LocalPath, type.ToString().Substring(4));
    }
}

public class UIData2dVideoList
{
    public class VideoInfo
    {
        public long id;
        public string title;
        public string thumbPath;
        public string filePath;
    }
}
