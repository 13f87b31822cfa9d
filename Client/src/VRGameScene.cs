/*
 * Scene state that opens the game tab. Entry mirrors the mine scene: base entry, light time, fixed
 * poses for the cardboard root and light, a shadow refresh and a Cardboard recenter. Coroutines
 * then open the settings window and the tab group under WindowRoot. A pending full-scene task, if
 * any, passes its type, category and page to the tab group.
 */
using UnityEngine;
using UnityEngine.UI;


public class VRGameScene : KOFSceneBase
{
    public Lighting mLight;
    public VRGameScene()
    {
    }

    public override void EnterState(KOFSceneManage context, params object[] args)
    {
        base.EnterState(context, args);

        if (mLight != null)
            mLight.SetTime(5);

        if (TordezoCardboardRoot != null)
        {
            TordezoCardboardRoot.transform.localPosition = new Vector3(-0.632f, 0.42f, 5.089f);
            TordezoCardboardRoot.transform.localEulerAngles = new Vector3(0f, 10.12163f, 0f);
        }

        if (mLight != null)
        {
            mLight.transform.localPosition = new Vector3(286.9f, 339.5f, 14.2f);
            // The shadow refresh comes after both transform assignments, so it works from the
            // final light pose.
            mLight.transform.localEulerAngles = new Vector3(68.7f, -69.8f, 180f);
            mLight.RecalculateShadow();
        }
        if (Cardboard.SDK != null)
        {
            Cardboard.SDK.Recenter();
        }

        // Runs as a coroutine on this component and can still be in progress when the tab group
        // open below starts.
        StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<UiSeting_Wnd>(transform.FindChild("WindowRoot"), CurrenUiSeting.FullSceneEnter));

        // A null result, from no pending task or a task of another kind, sends control to the
        // plain game-tab opening.
        var task = Singleton<UIOpenTask>.Instance.GetTask() as UIOpenTask.FullSceneTask;
        if (task != null)
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.GAME_TAB, task.openType, task.openCategory, task.openPage));
        }
        else
        {
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.GAME_TAB));
        }
    }

    public override void DoUpdate(KOFSceneManage context)
    {
    }

   
}
