/*
 * On entry, this scene places the viewer rig and light at their own fixed poses with light time 1
 * and recenters tracking. It then opens the settings window in FullSceneEnter mode and a tab group
 * on the video tab. A queued FullSceneTask from UIOpenTask selects the tab group's type, category
 * and page; otherwise only the tab is passed.
 */
using UnityEngine;

public class FullScene : KOFSceneBase
{
    public Lighting mLight;
    float mLightSpeed;
    public override void EnterState(KOFSceneManage context, params object[] args)
    {
        base.EnterState(context, args);

        if (TordezoCardboardRoot != null)
        {
            TordezoCardboardRoot.transform.localPosition = new Vector3(19.19f, -0.32f, -12.31f);
            TordezoCardboardRoot.transform.localEulerAngles = new Vector3(0f, 100.48f, 0f);
        }

        if (mLight != null)
        {
            mLight.transform.localPosition = new Vector3(-229.7f, 303.3f, -26.1f);
            mLight.transform.localEulerAngles = new Vector3(75.6f, 80.9f, 0f);
            mLight.SetTime(1);
        }

        if (Cardboard.SDK != null)
        {
            Cardboard.SDK.Recenter();
        }


        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<UiSeting_Wnd>(transform.FindChild("WindowRoot"), CurrenUiSeting.FullSceneEnter));
        // The as-cast turns any pending task that is not a FullSceneTask into null, which leads to
        // the plain tab-group open below.
        UIOpenTask.FullSceneTask addTask=Singleton<UIOpenTask>.Instance.GetTask() as UIOpenTask.FullSceneTask;
        if (addTask != null)
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.VIDEO_TAB, addTask.openType, addTask.openCategory, addTask.openPage));
        }
        else
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.VIDEO_TAB));
        }
    }
    /// <summary>
    /// Only delegates to the base exit; this scene adds no cleanup of its own.
    /// </summary>
    public override void ExitState(KOFSceneManage context, params object[] args)
    {
        base.ExitState(context, args);
    }
    public override void DoUpdate(KOFSceneManage context)
    {
        
    }
}
