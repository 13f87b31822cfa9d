/*
 * Button handlers for a settings panel. Return sends StopPlayVideo and loads the Main scene
 * through a slow scene-open coroutine. Reset opens the screen UI window under the first child of
 * the Cardboard SDK object. The settings button broadcasts a request to open the settings menu.
 * The notifications for entering the video image and for stopping playback both set mReturnScene
 * to false; their handlers are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using KofEngine;

public class NewSettinBtnLogic : MonoBehaviour
{

    private Transform mCacheTransform;
    private bool mReturnScene = true; 
    private void Awake()
    {
        mCacheTransform = transform;
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage, ReceiveEnterImage);
        NotificationCenter.Instance.AddEventHandler(EventEnums.StopPlayVideo, ReceiveStopPlay);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage, ReceiveEnterImage);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StopPlayVideo, ReceiveStopPlay);
    }

    public void OnReturnButton()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.StopPlayVideo, null, false);
        mReturnScene = true;
        //  返回首页
        StartCoroutine(KOFSceneManage.Instance.SlowOpenScene("Main"));
        mReturnScene = !mReturnScene;
    }

    public void OnResetButton()
    {
        KOFWindowManage.Instance.OpenWindow(UIPathEnum.SreenUIPath, Cardboard.SDK.transform.GetChild(0), "UI", null);
    }

    public void OnSetingButton()
    {
        NotificationCenter.Instance.NotifyEvent(EventEnums.OpenSettingMenu, null, false);
    }

    private void ReceiveEnterImage(object obj, System.EventArgs args)
    {
        // Unity's equality treats a destroyed component as null, so a notification that arrives
        // late changes nothing.
        if (this == null)
        {
            return;
        }
        mReturnScene = false;
    }

    private void ReceiveStopPlay(object obj, System.EventArgs args)
    {
        if (this == null)
        {
            return;
        }
        mReturnScene = false;
    }
}
