/*
 * Resets this scene's lighting and the viewer rig to the origin on entry and recenters head
 * tracking. It opens no windows and does nothing per frame.
 */
using UnityEngine;

public class BlackScene : KOFSceneBase
{
    public Lighting mLight;

    public override void EnterState(KOFSceneManage context, params object[] args)
    {
        base.EnterState(context, args);

        if (mLight != null)
        {
            mLight.SetTime(0);
        }
        if (TordezoCardboardRoot != null)
        {
            TordezoCardboardRoot.transform.localPosition = Vector3.zero;
        }

        if (mLight != null)
        {
            mLight.transform.localPosition = Vector3.zero;
            // Shadows are recalculated only after the light has been moved back to the origin, so
            // they match its final position.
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
