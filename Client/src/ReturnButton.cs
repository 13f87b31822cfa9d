/*
 * Switches the scene manager to the main scene once the gaze duration reported to this target
 * exceeds 1.
 */
using UnityEngine;

public class ReturnButton : GazeTarget
{

    protected override void OnGaze(float gazeDuration)
    {
        base.OnGaze(gazeDuration);
        if (gazeDuration > 1)
        {
            UnitySingleton<KOFSceneManage>.Instance.ChangeScene(KOFSceneManage.KOFSceneType.MainScene);
        }
    }
}
