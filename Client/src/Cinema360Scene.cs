/*
 * On entry, this scene places the viewer rig and light at fixed poses, sets the light time to 3
 * and recenters tracking. It then opens three windows under the scene's WindowRoot child: a
 * full-video screen, a progress window and a settings window in CinemaScene360 mode. The optional
 * first argument reaches the video screen as a VideoTask.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cinema360Scene : KOFSceneBase
{
    public Lighting mLight;
    public override void EnterState(KOFSceneManage context, params object[] args)
    {
        base.EnterState(context, args);
        if (TordezoCardboardRoot != null)
        {
            TordezoCardboardRoot.transform.localPosition = new Vector3(0f, 2f, 0f);
            TordezoCardboardRoot.transform.localEulerAngles = Vector3.zero;
        }

        if (mLight != null)
        {
            mLight.transform.localPosition = new Vector3(-129.5f, 234.9f, 292.5f);
            mLight.transform.localEulerAngles = new Vector3(51.8f, 173.1f, 0f);
            mLight.SetTime(3);
        }

        if (Cardboard.SDK != null)
        {
            Cardboard.SDK.Recenter();
        }

        VideoTask task = null;
        // With no arguments, or a first argument that is not a VideoTask, task stays null and the
        // video screen is still opened with null.
        if(args!=null&&args.Length>0)
        {
            task = args[0] as VideoTask;
        }

        // Each window is opened by a coroutine started on the window manager rather than on this
        // scene object. Their progress therefore depends on the manager's object, not on this
        // scene's.
        UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<FullVideoScreen_Wnd>(task, transform.Find("WindowRoot")));
        UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<FullVideoProgress_Wnd>(transform.Find("WindowRoot")));
        UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(UnitySingleton<KOFWindowManage>.Instance.OpenWindow<UiSeting_Wnd>(transform.Find("WindowRoot"), CurrenUiSeting.CinemaScene360));
    }
    public override void DoUpdate(KOFSceneManage context)
    {
       
    }
}
