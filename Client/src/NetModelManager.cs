using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 数据模型管理
/// Each model is a component on an object of its own, named after the model, that survives
/// scene loads: the native side answers a model by that object's name.
/// </summary>
public class NetModelManager : Singleton<NetModelManager>
{
    private static readonly Type[] AllModels = { typeof(RecommendModel), typeof(VideoModel), typeof(GameModel), typeof(NewWorldModel), typeof(NetWorkModel) };

    public class JasonDataDownloadInfo
    {
        public DownloadInfo[] AllDonwnloadInfo;
    }

    /// <summary>
    /// 一页数据
    /// </summary>
    public class JasonData : JasonDataDownloadInfo
    {
        public bool HasMore;
        public int totlePage;
        public AppInfo[] AllAppInfo;
    }

    public class CategoryJasonData
    {
        public Category[] AllCategory;
    }

    private Dictionary<Type, MonoBehaviour> mModels = new Dictionary<Type, MonoBehaviour>();

    /// <summary>
    /// 初始化所有模型
    /// </summary>
    public void InitAllModel()
    {
        foreach (Type type in AllModels)
        {
            GetOneModel(type);
        }
    }

    public T GetOneModel<T>() where T : MonoBehaviour
    {
        return (T)GetOneModel(typeof(T));
    }

    public void ParseData(string data, ref JasonData info)
    {
        Parse(data, ref info);
    }

    public void ParseDownloadData<T>(string data, ref T info) where T : JasonDataDownloadInfo
    {
        Parse(data, ref info);
    }

    public void ParseCategoryData(string data, ref CategoryJasonData info)
    {
        Parse(data, ref info);
    }

    public void ParseAppInfoListData(string data, ref AppInfo[] info)
    {
        Parse(data, ref info);
    }

    public void ParseTabCategory(string data, ref TabCategory[] info)
    {
        Parse(data, ref info);
    }

    /// <summary>
    /// A reply is JSON, or a status digit and a separator before it ("0:{...}"): any status but 0,
    /// or text that is not JSON of the type, leaves info as it was.
    /// </summary>
    private static void Parse<T>(string data, ref T info)
    {
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        if (data.Length > 1 && char.IsDigit(data[0]) && (data[1] == ':' || data[1] == '|'))
        {
            if (data[0] != '0')
            {
                return;
            }
            data = data.Substring(2);
        }
        try
        {
            info = JsonMapper.ToObject<T>(data);
        }
        catch (Exception e)
        {
            Debug.LogError("Parse " + typeof(T).Name + ": " + e.Message);
        }
    }

    private MonoBehaviour GetOneModel(Type type)
    {
        MonoBehaviour model;
        if (!mModels.TryGetValue(type, out model) || model == null)
        {
            GameObject go = new GameObject(type.Name);
            UnityEngine.Object.DontDestroyOnLoad(go);
            model = (MonoBehaviour)go.AddComponent(type);
            mModels[type] = model;
        }
        return model;
    }
}
