/*
 * Scene state whose entry runs the base entry, sets the light's time, places the cardboard root
 * and the light at fixed local poses, refreshes the shadow and recenters Cardboard; per-frame
 * update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainScene : KOFSceneBase
{
    public Lighting mLight;
    public MainScene()
    {
    }

    public override void EnterState(KOFSceneManage context, params object[] args)
    {
        base.EnterState(context, args);

        if (mLight != null)
            mLight.SetTime(0);

        if (TordezoCardboardRoot != null)
        {
            TordezoCardboardRoot.transform.localPosition = new Vector3(13.1f, 8.98f, 0f);
            // Rotation is reset to identity here, whereas the other scenes set fixed Euler angles.
            TordezoCardboardRoot.transform.localRotation = Quaternion.identity;
        }


        if (mLight != null)
        {
            mLight.transform.localPosition = new Vector3(5.8f, 39f, -163.1f);
            mLight.transform.localEulerAngles = new Vector3(30.3154f, 0f, 0f);
            // Called only after the light's position and angles are assigned, so it sees the new
            // pose.
            mLight.RecalculateShadow();
        }
        if (Cardboard.SDK != null)
        {
            Cardboard.SDK.Recenter();
        }
    }

    public override void DoUpdate(KOFSceneManage context)
    {

    }

   
}
