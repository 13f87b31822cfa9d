using System;
using System.Collections.Generic;
using UnityEngine;
using Client.UIScript;
using KofEngine;

/// <summary>
/// 窗口控制器
/// </summary>
public class UIWindowCtrl
{
    /// <summary>
    /// 当前窗口
    /// </summary>
    private UIBaseWindow currentWindow;
    /// <summary>
    /// 当前显示的窗口
    /// </summary>
    private List<UIBaseWindow> CurrentWindow_List;
    /// <summary>
    /// 历史窗口
    /// </summary>
    private List<UIBaseWindow> HistoryWindow_List;
    private static UIWindowCtrl instance;
    /// <summary>
    /// UI窗口
    /// </summary>
    public GameObject UIWin;
    /// <summary>
    /// 场景视图
    /// </summary>
    public GameObject SceneView;
    /// <summary>
    /// 当前层数
    /// </summary>
    public int CurrentLayerNum = 0;
    /// <summary>
    /// UI摄像机
    /// </summary>
    public Camera uiCamera;
    public int depthDegree = 10;

    /// <summary>
    /// The private constructor forces all access through GetInstance.
    /// </summary>
    private UIWindowCtrl()
    {
        this.CurrentWindow_List = new List<UIBaseWindow>();
        this.HistoryWindow_List = new List<UIBaseWindow>();
    }

    /// <summary>
    /// 获取实例入口
    /// </summary>
    /// <returns></returns>
    public static UIWindowCtrl GetInstance()
    {
        if (instance == null)
        {
            instance = new UIWindowCtrl();
        }
        return instance;
    }
    /// <summary>
    /// 获取当前显示的窗口
    /// </summary>
    /// <returns></returns>
    public UIBaseWindow GetCurrentWindow()
    {
        return currentWindow;
    }
    /// <summary>
    /// 创建窗口
    /// </summary>
    /// <param name="intent">Type类型</param>
    /// <returns>窗口View</returns>
    public UIBaseWindow StartWindow(Intent intent)
    {
        // Lookup is by exact type in the history list, so a subclass does not match its base
        // window type.
        UIBaseWindow window = ContainsWindow(intent.GetWindowType());

        // An open window of this type is resumed and raised again rather than created twice.
        if (window != null)
        {
            // 重复打开
            this.WindowResumeEvent(window);

            return window;
        }
        //创建新窗口
        this.WindowCreateEvent(currentWindow, intent.GetWindowType());

        return currentWindow;
    }

    /// <summary>
    /// 窗口创建
    /// </summary>
    /// <param name="window"></param>
    /// <param name="type"></param>
    void WindowCreateEvent(UIBaseWindow window, Type type)
    {
        //UI根节点
        if (UIWin == null)
        {
            // Kept across scene loads and named after the level that was loaded when it was first
            // created.
            UIWin = ResourcesLoadManage.LoadPrefab("Prefabs/UIView");
            GameObject.DontDestroyOnLoad(UIWin);
            UIWin.name = "UIView_" + Application.loadedLevelName;
        }
        //反射创建窗口实例
        window = System.Activator.CreateInstance(type) as UIBaseWindow;

        //添加历史窗口
        this.HistoryWindow_List.Add(window);
        //指向当前窗口
        this.currentWindow = window;

        //继续创建窗口,窗口设置为内部方法
        window.OnCreate(window.ToString());
        //让新窗口执行初始化
        this.WindowResumeEvent(window);
    }

    /// <summary>
    /// 窗口加载完成执行
    /// </summary>
    /// <param name="window">窗口名称</param>
    void WindowResumeEvent(UIBaseWindow window)
    {
        //指向当前窗口
        this.currentWindow = window;
        //窗口显示
        window.OnResume();
        // Resuming moves the window to the end, so the list keeps the order the windows were last
        // shown in.
        CurrentWindow_List.Remove(window);
        if (!CurrentWindow_List.Contains(window))
        {
            CurrentWindow_List.Add(window);
        }
        //设置界面深度问题
        int curDepth = _GetPanelDepth(window.WinParent);
        // Example with depthDegree 10: a canvas at order 5 and CurrentLayerNum 5 gives 5 <= 5, so
        // CurrentLayerNum becomes 15 and the canvas becomes 15. Resuming that window later, after
        // another went above it at 25, reads 15 <= 25 and raises it to 35.
        if (curDepth <= CurrentLayerNum)
        {
            CurrentLayerNum += depthDegree;
            _SetPanelDepth(window.WinParent);
        }
        else
        {
            //即为当前界面深度大于之前界面深度，设置CurrentLayerNum为当前深度
            CurrentLayerNum = curDepth;
        }
    }

    /// <summary>
    /// Only the root and its direct children are checked. The first active Canvas wins. Returns -1
    /// when it does not override sorting, and 0 when there is no canvas.
    /// </summary>
    int _GetPanelDepth(GameObject gObj)
    {
        if (null == gObj)
        {
            return 0;
        }
        //层数
        int depth = 0;

        Canvas canvas = gObj.GetComponent<Canvas>();
        if (null != canvas && canvas.gameObject.activeSelf)
        {
            if (canvas.overrideSorting)
            {
                depth = canvas.sortingOrder;
            }
            else
            {
                depth = -1;
            }
            return depth;
        }

        //需要判断一下子窗口的层级
        for (int i = 0; i < gObj.transform.childCount; i++)
        {
            Transform t = gObj.transform.GetChild(i);
            Canvas c = t.GetComponent<Canvas>();

            if (null != c && c.gameObject.activeSelf)
            {
                if (c.overrideSorting)
                {
                    depth = c.sortingOrder;
                }
                else
                {
                    depth = -1;
                }
                return depth;
            }

        }

        return depth;
    }

    /// <summary>
    /// 更改界面深度问题
    /// </summary>
    void _SetPanelDepth(GameObject gObj)
    {
        if (null == gObj)
        {
            return;
        }
        Canvas canvas = gObj.GetComponent<Canvas>();
        if (null != canvas && canvas.overrideSorting)
        {
            // Every overriding canvas in the whole subtree, recursively, takes the already-raised
            // CurrentLayerNum.
            canvas.sortingOrder = CurrentLayerNum;
        }
        for (int i = 0; i < gObj.transform.childCount; i++)
        {
            Transform t = gObj.transform.GetChild(i);
            _SetPanelDepth(t.gameObject);
        }
    }

    /// <summary>
    /// 窗口停止
    /// </summary>
    /// <param name="window"></param>
    void WindowStopEvent(UIBaseWindow window)
    {
        window.OnStop();
    }

    /// <summary>
    /// 销毁窗口
    /// </summary>
    /// <param name="window"></param>
    public void DestroyWindow(UIBaseWindow window)
    {
        if (CurrentWindow_List.Contains(window))
        {
            CurrentWindow_List.Remove(window);
        }
        if (HistoryWindow_List.Contains(window))
        {
            HistoryWindow_List.Remove(window);
        }
        // The new current window is the last one shown, or null when none remain.
        currentWindow = CurrentWindow_List.Count > 0 ? CurrentWindow_List[CurrentWindow_List.Count - 1] : null;
    }

    /// <summary>
    /// 查询历史表中是否包含
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public UIBaseWindow ContainsWindow(Type type)
    {
        foreach (UIBaseWindow window in this.HistoryWindow_List)
        {
            if (window.GetType().Equals(type))
            {
                return window;
            }
        }
        return null;
    }
    /// <summary>
    /// 清空所有历史记录(防止内存泄露)
    /// </summary>
    public void Clear()
    {
        // This drops references only. No window GameObject is destroyed.
        currentWindow = null;
        CurrentWindow_List.Clear();
        HistoryWindow_List.Clear();
    }
    public UIBaseWindow GetWindow<T>() where T : UIBaseWindow
    {
        foreach (UIBaseWindow window in this.HistoryWindow_List)
        {
            if (window.GetType().Equals(typeof(T)))
            {
                return window;
            }
        }
        return null;
    }
}
