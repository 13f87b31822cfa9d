using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace KofEngine
{
    /// <summary>
    /// 场景管理
    /// </summary>
    public class KOFSceneManage : UnitySingleton<KOFSceneManage>
    {
        /// <summary>
        /// 打开场景
        /// </summary>
        public void OpenScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// 下一帧打开场景
        /// </summary>
        public IEnumerator SlowOpenScene(string sceneName)
        {
            yield return null;
            OpenScene(sceneName);
        }

        /// <summary>
        /// 异步加载场景, then calls callback (when given) once the scene is in.
        /// </summary>
        public IEnumerator AsynLoadScene(string sceneName, Callback callback)
        {
            yield return SceneManager.LoadSceneAsync(sceneName);
            if (callback != null)
            {
                callback();
            }
        }
    }
}
