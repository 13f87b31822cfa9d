/*
 * On entry, this scene poses the viewer rig and light, sets the light time to 2 and recenters
 * tracking, then uses the arguments to choose which windows to open. With a VideoTask as the first
 * argument it opens the CinemaScene settings, video-settings and play-control windows. Without one
 * it opens the settings window in FullSceneEnter mode and a tab group on the private-video tab,
 * placed from a queued UIOpenTask FullSceneTask when there is one.
 */
using UnityEngine;

public class CinemaScene : KOFSceneBase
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

        VideoTask task = null;
        if (args != null && args.Length > 0)
        {
            task = args[0] as VideoTask;
        }
        // A task selects the playback windows; null args, empty args or a first argument of
        // another type take the browsing branch below.
        if(task!=null)
        {
            UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<UiSeting_Wnd>(transform.Find("WindowRoot"), CurrenUiSeting.CinemaScene));
            UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<VideoSeting_Wnd>(task, transform.Find("WindowRoot")));
            UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<SRYYPlayCtrl_Wnd>(transform.Find("WindowRoot")));
        }
        else
        {
            // These coroutines are started on this scene object itself rather than on the window
            // manager. Unity stops them if this object is deactivated or destroyed.
            StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<UiSeting_Wnd>(transform.FindChild("WindowRoot"), CurrenUiSeting.FullSceneEnter));
            // The pending task is used only if it is a FullSceneTask; any other kind casts to
            // null.
            UIOpenTask.FullSceneTask addTask = Singleton<UIOpenTask>.Instance.GetTask() as UIOpenTask.FullSceneTask;
            if (addTask != null)
            {
                // The task's openType, openCategory and openPage are forwarded so the tab group
                // opens at that type, category and page.
                StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.PRIVATE_VIDEO_TAB, addTask.openType, addTask.openCategory, addTask.openPage));
            }
            else
            {
                StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<TabGroup_Wnd>(transform.FindChild("WindowRoot"), TAB_ENUM.PRIVATE_VIDEO_TAB));
            }
        }
    }
    public override void DoUpdate(KOFSceneManage context)
    {
        
    }
}
