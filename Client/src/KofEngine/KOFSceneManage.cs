using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace KofEngine
{
    /// <summary>
    /// 场景管理
    /// Scenes load by name; within a loaded scene the states (KOFSceneBase components, each on an
    /// object named after its type) are entered by type. The scene's MainScene state, or the
    /// cinema for a file the start task hands in, is entered when nothing else has been, and the
    /// current state's DoUpdate runs every frame.
    /// </summary>
    public class KOFSceneManage : UnitySingleton<KOFSceneManage>
    {
        public enum KOFSceneType
        {
            MainScene,
            MineScene,
            VRGameScene,
            CinemaScene,
            CinemaScenewpm,
            Cinema360Scene,
            FullScene,
            BlackScene,
        }

        private KOFSceneBase mCurrentScene;

        /// <summary>
        /// 打开场景
        /// </summary>
        public void OpenScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// 切换场景状态: 当前状态先退出, 新状态再以同样的参数进入
        /// </summary>
        public void ChangeScene(KOFSceneType sceneType, params object[] args)
        {
            KOFSceneBase scene = FindScene(sceneType);
            if (scene == null)
            {
                Debug.LogError("ChangeScene: no state " + sceneType);
                return;
            }
            if (mCurrentScene != null)
            {
                mCurrentScene.ExitState(this, args);
            }
            mCurrentScene = scene;
            mCurrentScene.EnterState(this, args);
        }

        public KOFSceneBase GetCurrentScene()
        {
            return mCurrentScene;
        }

        /// <summary>
        /// 白屏渐变后加载场景
        /// </summary>
        public IEnumerator SlowOpenScene(string sceneName)
        {
            bool faded = false;
            System.EventHandler finished = (sender, args) => faded = true;
            NotificationCenter.Instance.AddEventHandler(EventEnums.WhiteScreenEffectFinished, finished);
            NotificationCenter.Instance.NotifyEvent(EventEnums.WhiteScreenEffect, null, false);
            // Without a fade in the scene nothing answers, and the scene loads at once.
            while (!faded && FindObjectOfType<UGUITweenAlpha>() != null)
            {
                yield return null;
            }
            NotificationCenter.Instance.RemoveEventHandler(EventEnums.WhiteScreenEffectFinished, finished);
            yield return SceneManager.LoadSceneAsync(sceneName);
        }

        /// <summary>
        /// 异步加载场景, 完成后回调
        /// </summary>
        public IEnumerator AsynLoadScene(string sceneName, Callback callback)
        {
            yield return SlowOpenScene(sceneName);
            if (callback != null)
            {
                callback();
            }
        }

        void Update()
        {
            if (mCurrentScene == null && FindScene(KOFSceneType.MainScene) != null)
            {
                // A file handed in with the start task plays in the cinema.
                UIOpenTask.UITask task = UIOpenTask.Instance.GetTask();
                if (task != null && !string.IsNullOrEmpty(task.FilePath))
                {
                    ChangeScene(KOFSceneType.CinemaScene, new VideoTask(task.FilePath, task.ID, task.Title));
                }
                else
                {
                    ChangeScene(KOFSceneType.MainScene);
                }
            }
            if (mCurrentScene != null)
            {
                mCurrentScene.DoUpdate(this);
            }
        }

        private KOFSceneBase FindScene(KOFSceneType sceneType)
        {
            foreach (KOFSceneBase scene in FindObjectsOfType<KOFSceneBase>())
            {
                if (scene.GetType().Name == sceneType.ToString())
                {
                    return scene;
                }
            }
            return null;
        }
    }
}
