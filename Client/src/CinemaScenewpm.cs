/*
 * Uses the same rig and light poses as the cinema scene's entry, but it takes no arguments into
 * account. It always opens the settings window in FullSceneEnter mode and a tab group on the
 * private-video tab. Both coroutines run on this scene object.
 */
using UnityEngine;

public class CinemaScenewpm : KOFSceneBase
{
    public Lighting mLight;
    public override void EnterState(KOFSceneManage context, params object[] args)
    {
        base.EnterState(context, args);

        if (TordezoCardboardRoot != null)
        {
            TordezoCardboardRoot.transform.localPosition = new Vector3(0f, 0.108f, -0.326f);
            TordezoCardboardRoot.transform.localEulerAngles = Vector3.zero;
        }

        if (mLight != null)
        {
            mLight.transform.localPosition = new Vector3(-129.5f, 234.9f, 292.5f);
            mLight.transform.localEulerAngles = new Vector3(51.8f, 173.1f, 0f);
            mLight.SetTime(2);
        }

        if (Cardboard.SDK != null)
        {
            Cardboard.SDK.Recenter();
        }

            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<UiSeting_Wnd>(transform.FindChild("WindowRoot"), CurrenUiSeting.FullSceneEnter));
            // A queued FullSceneTask supplies the tab group's type, category and page. Any other
            // task kind, or no task, opens the tab group with only the tab argument.
            UIOpenTask.FullSceneTask addTask = Singleton<UIOpenTask>.Instance.GetTask() as UIOpenTask.FullSceneTask;
            if (addTask != null)
            {
                StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.PRIVATE_VIDEO_TAB, addTask.openType, addTask.openCategory, addTask.openPage));
            }
            else
            {
                StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.PRIVATE_VIDEO_TAB));
            }
    }
    public override void DoUpdate(KOFSceneManage context)
    {
        
    }
}
