using UnityEngine;

namespace Client.UIScript
{
    /// <summary>
    /// UI场景
    /// </summary>
    public class UISceneView : IView
    {
        UIBaseWindow _window;

        /// <summary>
        /// Only this one-argument constructor exists here. A GetSceneView call with a path needs a
        /// subclass that accepts (window, path).
        /// </summary>
        public UISceneView(UIBaseWindow window)
        {
            _window = window;
            // The scene root is created at the top of the hierarchy, not under the window root.
            Scene = new GameObject("Buind");
        }

        /// <summary>
        /// 场景
        /// </summary>
        public GameObject Scene;
        /// <summary>
        /// 地面本体
        /// </summary>
        public GameObject Ground;
        /// <summary>
        /// 所有树木根节点
        /// </summary>
        public GameObject Tree;
        /// <summary>
        /// 所有道路根节点
        /// </summary>
        public GameObject Road;

        /// <summary>
        /// 获取当前UI窗口
        /// </summary>
        /// <returns></returns>
        public UIBaseWindow GetWindow()
        {
            return _window;
        }

        /// <summary>
        /// UGUI鼠标点击事件
        /// </summary>
        /// <param name="btn">GameObject</param>
        public virtual void OnClick(GameObject btn)
        {
            Debug.Log("Name: " + btn.name);
        }
        /// <summary>
        /// UGUI鼠标OnHover事件
        /// </summary>
        /// <param name="btn">GameObject</param>
        /// <param name="hover">true是悬浮hover状态 false离开</param>
        public virtual void OnHover(GameObject btn, bool hover)
        {

        }
        /// <summary>
        /// 场景资源释放
        /// </summary>
        public virtual void ReleaseSceneResource()
        {
            // Only Scene is destroyed. Ground, Tree and Road go with it only if they are its
            // children.
            GameObject.Destroy(Scene);
        }


    }
}
