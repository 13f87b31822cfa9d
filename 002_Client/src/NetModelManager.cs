using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据模型管理
/// Each model is a component on an object of its own, named after the model, that survives
/// scene loads: the native side answers a model by that object's name.
/// </summary>
public class NetModelManager : Singleton<NetModelManager>
{
    private static readonly Type[] AllModels = { };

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
