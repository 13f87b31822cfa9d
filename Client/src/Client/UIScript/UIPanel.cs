/*
 * Two UI levels: a UIView loads its prefab under its window's root, and each UIPanel loads under
 * its view's View object, with the view caching panels by type name. Prefab paths are a UI path
 * plus the class's own type name, so class names must match prefab names. Destroying a view
 * destroys every cached panel before the view itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.UIScript
{
    /// <summary>
    /// UI视图
    /// </summary>
    public abstract class UIView : IView
    {
        /// <summary>
        /// 窗口父节点
        /// </summary>
        private UIBaseWindow _window;
        /// <summary>
        /// 子面板
        /// </summary>
        protected GameObject[] Prefabs;
        /// <summary>
        /// 子面板
        /// </summary>
        public Dictionary<string, UIPanel> UIPanelBuffer = new Dictionary<string, UIPanel>();
        /// <summary>
        /// UI视图
        /// </summary>
        /// <param name="window">当前窗口</param>
        /// <param name="path">路径</param>
        public UIView(UIBaseWindow window,string path = "")
        {
            _window = window;
            // An empty path inherits window.WinUIPath; for example "Prefabs/UI/" with class
            // LoginView loads "Prefabs/UI/LoginView", or makes an empty object named LoginView if
            // nothing loads.
            if (path == string.Empty)
            {
                UIPath = window.WinUIPath;
            }
            else
            {
                UIPath = path;
            }
            View = _window.WinParent.CreateLocalChildLoad(UIPath + this.GetType().Name);
            // Start runs only after View has been created, so it can work with the loaded object.
            Start();
        }

        /// <summary>
        /// 获取窗口
        /// </summary>
        /// <returns></returns>
        public UIBaseWindow GetWindow()
        {
            return _window;
        }

        /// <summary>
        /// 子面板缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        public T GetUIPanel<T>(string path = "")where T : UIPanel
        {
            // Keyed by short type name, so a later call returns the cached panel and ignores path,
            // and same-named classes in different namespaces share one entry.
            if (UIPanelBuffer.ContainsKey(typeof(T).Name))
            {
                return UIPanelBuffer[typeof(T).Name] as T;
            }

            T childUI;
            if (path == string.Empty)
            {
                 // Activator needs a public constructor on T that matches the arguments passed;
                 // the panel receives this view as its parent.
                 childUI = (T)System.Activator.CreateInstance(typeof(T), this);
            }
            else
            {
                 childUI =(T) System.Activator.CreateInstance(typeof(T), this, path);
            }
            UIPanelBuffer.Add(typeof(T).Name, childUI);
            return childUI;
        }

        /// <summary>
        /// 关闭所有子面板
        /// </summary>
        public void HideAllUIPanel()
        {
            if (UIPanelBuffer != null)
            {
                foreach (KeyValuePair<string, UIPanel> item in UIPanelBuffer)
                {
                    item.Value.Hide();
                }
            }
        }

        /// <summary>
        /// 获取当显示的面板
        /// </summary>
        /// <returns></returns>
        public UIPanel GetCurUIPanel()
        {
            // Returns the first panel the dictionary enumeration yields whose View is active in
            // the hierarchy, or null when none is.
            foreach (KeyValuePair<string, UIPanel> item in UIPanelBuffer)
            {
                if (item.Value.View.activeInHierarchy)
                {
                    return item.Value;
                }
            }
            return null;
        }
        
        /// <summary>
        /// 释放UI
        /// </summary>
        public override void Destroy()
        {
            // Panels are destroyed first, then the view, and the buffer is cleared so later
            // GetUIPanel calls build new panels.
            if (UIPanelBuffer.Count > 0)
            {
                foreach (KeyValuePair<string,UIPanel> item in UIPanelBuffer)
                {
                    item.Value.Destroy();
                }
            }
            base.Destroy();
            UIPanelBuffer.Clear();
        }
        
    }

    public class UIPanel : IView
    {
        private UIView uiView;

        private GameObject Prefab_Btn;

        /// <param name="_uiView"></param>
        /// <param name="path"></param>
        public UIPanel(UIView _uiView, string path = "")
        {
            uiView = _uiView;
            // An explicit path is used only to load the prefab; UIPath is assigned only in the
            // empty-path branch.
            if (path == string.Empty)
            {
                this.UIPath = _uiView.UIPath;
                this.View = _uiView.View.CreateLocalChildLoad(UIPath + this.GetType().Name);
            }
            else
            {
                this.View = _uiView.View.CreateLocalChildLoad(path + this.GetType().Name);
            }
        }

        /// <summary>
        /// UIView 
        /// </summary>
        public UIView GetUIView
        {
            get { return uiView; }
        }

        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
