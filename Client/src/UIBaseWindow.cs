/*
 * Base class for a window: it owns a root GameObject under the controller's UIWin, caches one
 * UIView per type name and holds at most one scene view. The controller calls OnCreate and then
 * OnResume. OnStop removes the window from the controller's lists and then destroys every view and
 * the root.
 */
using Client.UIScript;
using UnityEngine;
using System.Collections.Generic;

public class UIBaseWindow
{
    /// <summary>
    /// UI窗口父节点
    /// </summary>
    private GameObject _winParent;
    /// <summary>
    /// UI窗口路径
    /// </summary>
    public string WinUIPath = string.Empty;

    /// <summary>
    /// UI缓存
    /// </summary>
    public List<UIView> UIViewBuffer = new List<UIView>();

    /// <summary>
    /// UI场景
    /// </summary>
    private UISceneView sceneView;


    public GameObject WinParent
    {
        get
        {
            return this._winParent;
        }
    }

    public virtual void OnCreate(string winName)
    {
        // The random suffix, between 10000000 and 99999998 because the int upper bound is
        // exclusive, keeps the roots of same-named windows apart; UIWin must already exist, which
        // the controller ensures before calling OnCreate.
        GameObject gameObject = new GameObject(winName + "_" + UnityEngine.Random.Range(10000000, 99999999));
        gameObject.transform.parent = UIWindowCtrl.GetInstance().UIWin.transform;
        this._winParent = gameObject;
    }

    public virtual void OnResume()
    {
        this.Display();
    }

    public virtual void OnStop()
    {
        this.Hide();
        Destroy();
    }

    internal void Display()
    {
        this._winParent.SetActive(true);
    }

    internal void Hide()
    {
        // Hide doesn't deactivate anything; it removes this window from the controller's lists,
        // whose current window becomes the last one shown.
        UIWindowCtrl.GetInstance().DestroyWindow(this);
    }


    /// <summary>
    /// IUView 缓存
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public T GetUIView<T>(string path = "") where T : UIView
    {
        // Views are matched by short type name and the first match is returned; otherwise a new
        // instance is built with this window and added to the cache.
        foreach (UIView item in UIViewBuffer)
        {
            if (item.GetType().Name == typeof(T).Name)
            {
                return item as T;
            }
        }

        T uiTemp;
        if (path == string.Empty)
        {
            uiTemp = (T)System.Activator.CreateInstance(typeof(T),this);
        }
        else
        {
            uiTemp = (T)System.Activator.CreateInstance(typeof(T), this,path);
        }
        UIViewBuffer.Add(uiTemp);
        return uiTemp;
    }

    /// <summary>
    /// UI场景
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public T GetSceneView<T>(string path = "") where T : UISceneView
    {
        // Only the first call creates the scene view; a later call with a different T gets null
        // from the as T cast.
        if (sceneView == null)
        {
            if (path == string.Empty)
            {
                sceneView = (T)System.Activator.CreateInstance(typeof(T), this) as UISceneView;
            }
            else
            {
                sceneView = (T)System.Activator.CreateInstance(typeof(T), this, path) as UISceneView;
            }
        }
        return sceneView as T;
    }
    
    /// <summary>
    /// 创建窗口
    /// </summary>
    /// <typeparam name="T">窗口名称</typeparam>
    /// <returns>窗口</returns>
    public UIBaseWindow StartWindow<T>() where T : UIBaseWindow,new()
    {
        return UIWindowCtrl.GetInstance().StartWindow(new Intent(typeof(T)));
    }


    /// <summary>
    /// 释放UI
    /// </summary>
    void Destroy()
    {
        for (int i = 0; i < UIViewBuffer.Count; i++)
        {
            UIViewBuffer[i].Destroy();//释放UIView
        }
        UIViewBuffer.Clear();
        // DestroyImmediate removes the root at once, after every view has been destroyed and the
        // cache emptied.
        GameObject.DestroyImmediate(_winParent);
    }


    /// <summary>
    /// 接受UGUI点击事件
    /// </summary>
    /// <param name="btn">点击UI</param>
    public virtual void Click(GameObject btn)
    {
        
    }
   
}
