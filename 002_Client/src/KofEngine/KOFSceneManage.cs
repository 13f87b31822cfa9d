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
    }
}
