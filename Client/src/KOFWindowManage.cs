using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 窗口管理
/// Windows by path load their view from Resources and sit under the given parent, or at the
/// scene's root, on the given layer ("UI", "Top"); an open window is shown again, not opened twice.
/// Windows by type (KOFWindowBase) load the view their Awake names from its asset bundle.
/// </summary>
public class KOFWindowManage : UnitySingleton<KOFWindowManage>
{
    private Dictionary<string, GameObject> mWindows = new Dictionary<string, GameObject>();

    private Dictionary<Type, KOFWindowBase> mTypeWindows = new Dictionary<Type, KOFWindowBase>();

    /// <summary>
    /// The window PopUIDisplay shows now; it outlives the windows, so the menu can restore it.
    /// </summary>
    private string mPopUIPath;

    public GameObject OpenWindow(string path, Transform parent, string layer = "UI", Callback callback = null)
    {
        GameObject window;
        if (mWindows.TryGetValue(path, out window) && window != null)
        {
            window.SetActive(true);
        }
        else
        {
            GameObject prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("OpenWindow: no view " + path);
                return null;
            }
            window = Instantiate(prefab);
            if (parent != null)
            {
                window.transform.SetParent(parent, false);
            }
            SetLayer(window.transform, LayerMask.NameToLayer(layer));
            mWindows[path] = window;
        }
        if (callback != null)
        {
            callback();
        }
        return window;
    }

    /// <summary>
    /// 打开加载框
    /// </summary>
    public GameObject OpenLoading(string path, string text, Callback callback)
    {
        GameObject loading = OpenWindow(path, null, "UI", callback);
        SetText(loading, text);
        return loading;
    }

    /// <summary>
    /// 打开提示框
    /// </summary>
    public GameObject OpenMessageBox(string path, string text, Callback callback = null)
    {
        GameObject messageBox = OpenWindow(path, null, "UI", callback);
        SetText(messageBox, text);
        return messageBox;
    }

    public void CloseWindow(string path)
    {
        GameObject window;
        if (mWindows.TryGetValue(path, out window))
        {
            mWindows.Remove(path);
            if (window != null)
            {
                Destroy(window);
            }
        }
    }

    public Transform GetWindow(string path)
    {
        GameObject window;
        if (mWindows.TryGetValue(path, out window) && window != null)
        {
            return window.transform;
        }
        return null;
    }

    /// <summary>
    /// The path PopUIDisplay(path) showed last, or null.
    /// </summary>
    public string PopUIDisplay()
    {
        return mPopUIPath;
    }

    /// <summary>
    /// Shows the window of path and hides the one shown before, and remembers path.
    /// </summary>
    public void PopUIDisplay(string path)
    {
        if (!string.IsNullOrEmpty(mPopUIPath) && mPopUIPath != path)
        {
            Transform before = GetWindow(mPopUIPath);
            if (before != null)
            {
                before.gameObject.SetActive(false);
            }
        }
        mPopUIPath = path;
        OpenWindow(path, null);
    }

    /// <summary>
    /// 销毁所有窗口
    /// </summary>
    public void ClearWindow()
    {
        foreach (GameObject window in mWindows.Values)
        {
            if (window != null)
            {
                Destroy(window);
            }
        }
        mWindows.Clear();
        foreach (Type type in new List<Type>(mTypeWindows.Keys))
        {
            CloseWindow(type);
        }
    }

    public IEnumerator OpenWindow<T>(params object[] args) where T : KOFWindowBase
    {
        KOFWindowBase window;
        if (mTypeWindows.TryGetValue(typeof(T), out window) && window != null)
        {
            window.gameObject.SetActive(true);
            yield break;
        }
        // The window's Awake names its view; the view's root then holds the window itself.
        GameObject named = new GameObject(typeof(T).Name);
        window = named.AddComponent<T>();
        string bundleName = window.mAssetBundleName;
        string assetName = window.mAssetName;
        DestroyImmediate(named);
        AssetBundle bundle = AssetBundle.LoadFromFile(bundleName);
        GameObject prefab = bundle != null ? bundle.LoadAsset<GameObject>(assetName) : null;
        if (prefab == null)
        {
            Debug.LogError("OpenWindow: no view " + bundleName + "/" + assetName);
            yield break;
        }
        GameObject view = Instantiate(prefab);
        view.name = assetName;
        window = view.GetComponent<T>();
        if (window == null)
        {
            window = view.AddComponent<T>();
        }
        mTypeWindows[typeof(T)] = window;
        window.Start(args);
        window.OnAddEventListener();
    }

    public T GetWindow<T>() where T : KOFWindowBase
    {
        KOFWindowBase window;
        mTypeWindows.TryGetValue(typeof(T), out window);
        return window as T;
    }

    public void CloseWindow<T>() where T : KOFWindowBase
    {
        CloseWindow(typeof(T));
    }

    public void CloseWindow(Type type)
    {
        KOFWindowBase window;
        if (mTypeWindows.TryGetValue(type, out window))
        {
            mTypeWindows.Remove(type);
            if (window != null)
            {
                window.OnRemoveEventListener();
                Destroy(window.gameObject);
            }
        }
    }

    private static void SetLayer(Transform root, int layer)
    {
        if (layer < 0)
        {
            return;
        }
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            SetLayer(child, layer);
        }
    }

    private static void SetText(GameObject window, string text)
    {
        Text label = window != null ? window.GetComponentInChildren<Text>(true) : null;
        if (label != null && text != null)
        {
            label.text = text;
        }
    }
}
