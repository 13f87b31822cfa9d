/*
 * Scene state that opens the mine tab. On entry it runs the base entry, then sets the light's time
 * and fixed poses for the cardboard root and light, refreshes the shadow and recenters Cardboard.
 * It then starts coroutines that open the settings window and the tab group window under the
 * WindowRoot child. A pending full-scene task from UIOpenTask, when present, supplies the type,
 * category and page the tab group opens with.
 */
using UnityEngine;
using UnityEngine.UI;


public class MineScene : KOFSceneBase
{
    public Lighting mLight;
    public MineScene()
    {
    }

    public override void EnterState(KOFSceneManage context, params object[] args)
    {
        base.EnterState(context, args);

        if (mLight != null)
            mLight.SetTime(4);

        if (TordezoCardboardRoot != null)
        {
            TordezoCardboardRoot.transform.localPosition = new Vector3(0.76f, 2.26f, -7.20f);
            TordezoCardboardRoot.transform.localEulerAngles = new Vector3(0f, 137.0166f, 0f);
        }

        if (mLight != null)
        {
            mLight.transform.localPosition = new Vector3(0f, 97.3f, -62.6f);
            mLight.transform.localEulerAngles = new Vector3(70f, -129f, 0f);
            mLight.RecalculateShadow();
        }
        if (Cardboard.SDK != null)
        {
            Cardboard.SDK.Recenter();
        }
        // Each window opens as a coroutine on this component, so it may still be running when
        // EnterState returns.
        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<UiSeting_Wnd>(transform.FindChild("WindowRoot"), CurrenUiSeting.FullSceneEnter));

        // The as cast gives null both when no task is pending and when the pending task is another
        // kind, so either case uses the default tab opening.
        var task = Singleton<UIOpenTask>.Instance.GetTask() as UIOpenTask.FullSceneTask;
        if (task != null)
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.MINE_TAB, task.openType, task.openCategory, task.openPage));
        }
        else
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.MINE_TAB));
        }
    }

    public override void DoUpdate(KOFSceneManage context)
    {
    }

   
}
