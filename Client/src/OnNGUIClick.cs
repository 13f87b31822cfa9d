/*
 * Routes NGUI clicks to the nearest self-or-ancestor whose name ends in "_Wnd" by calling the
 * method named after this object plus "OnClick"; a "BackBtn" object calls
 * BackBtnOnClick(transform).
 */
using UnityEngine;

public class OnNGUIClick : MonoBehaviour
{
    private void OnClick()
    {
        SendMsgToWnd();
    }

    private static string WND_END = "_Wnd";
    private void SendMsgToWnd()
    {
        for (Transform tran = transform; tran != null; tran = tran.parent)
        {
            if (tran.name.EndsWith(WND_END))
            {
                tran.SendMessage(transform.name + "OnClick", transform, SendMessageOptions.DontRequireReceiver);
                return;
            }
        }
        // Reached only when no transform up to the root has a "_Wnd" name.
        Debug.logger.LogError("mylog", "Can't find wnd root");
    }
}
