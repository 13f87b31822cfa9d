using KofEngine;
using UnityEngine;

/// <summary>
/// A state of the hall that KOFSceneManage enters and leaves: it places the camera rig
/// (TordezoCardboardRoot) and opens its windows under its "WindowRoot" child, boxes under
/// "MsgRoot". Leaving closes the windows it opened there.
/// </summary>
public class KOFSceneBase : MonoBehaviour
{
    public GameObject TordezoCardboardRoot;

    public virtual void EnterState(KOFSceneManage context, params object[] args)
    {
    }

    public virtual void ExitState(KOFSceneManage context, params object[] args)
    {
        foreach (string root in new[] { "WindowRoot", "MsgRoot" })
        {
            Transform parent = transform.FindChild(root);
            if (parent == null)
            {
                continue;
            }
            foreach (KOFWindowBase window in parent.GetComponentsInChildren<KOFWindowBase>(true))
            {
                UnitySingleton<KOFWindowManage>.Instance.CloseWindow(window.GetType());
            }
        }
    }

    public virtual void DoUpdate(KOFSceneManage context)
    {
    }
}
