/*
 * Switches the visible back button with the playback state. Entering a video hides BackTOhall and
 * shows and arms BackTOList, while stop or show-list events do the opposite. It also opens a
 * scene-change panel on request: the first time it builds the panel from a Resources prefab, and
 * afterwards it reactivates the stored instance. OnCloseBtnGoToChange hides it.
 */
using UnityEngine;

public class UIBtnController : MonoBehaviour {

    private Transform mCacheTransform;

    /// <summary>
    /// Static, so every UIBtnController shares one panel instance; because Unity's equality treats
    /// a destroyed object as null, a destroyed panel is built again on the next request.
    /// </summary>
    public static GameObject scencePanel;  

	// Use this for initialization
    void Awake()
    {
        mCacheTransform = transform;

        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage, ReceiveEnterImage);//进入图片
        NotificationCenter.Instance.AddEventHandler(EventEnums.ShowVedioList, ReceiveStopPlay);//显示视列列表
        //退出
        NotificationCenter.Instance.AddEventHandler(EventEnums.StopPlayVideo, ReceiveStopPlay);
        
        NotificationCenter.Instance.AddEventHandler(EventEnums.ChangeScence, ReceiveChangeScence);

        NotificationCenter.Instance.AddEventHandler(EventEnums.GoToChangeScnce, ReceiveGoToChange);


    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage, ReceiveEnterImage);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowVedioList, ReceiveStopPlay);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.StopPlayVideo, ReceiveStopPlay);

        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ChangeScence, ReceiveChangeScence);
 
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.GoToChangeScnce, ReceiveGoToChange);
        
    }

    private void ReceiveEnterImage(object obj, System.EventArgs args)
    {
        KOFHelperFunction.SetVisible(mCacheTransform, "BackTOhall", false);

        KOFHelperFunction.SetVisible(mCacheTransform, "BackTOList", true);
        // Only the button being shown gets canActivate set; the hidden one keeps whatever value it
        // had.
        SetBtnEnable(mCacheTransform, "BackTOList", true);

    }

    private void ReceiveStopPlay(object obj, System.EventArgs args)
    {
        KOFHelperFunction.SetVisible(mCacheTransform, "BackTOhall", true);

        SetBtnEnable(mCacheTransform, "BackTOhall", true);


        KOFHelperFunction.SetVisible(mCacheTransform, "BackTOList", false);
    }


    private void SetBtnEnable(Transform root,string path,bool isEnable)
    {
        if (root == null || string.IsNullOrEmpty(path))
        {
            return;
        }
        // A missing child or component ends the call without change.
        Transform trans = root.FindChild(path);
        if (trans == null)
        {
            return;
        }
        BNG_ZapperAction action = trans.GetComponent<BNG_ZapperAction>();
        if (action == null)
        {
            return;
        }
        action.canActivate = isEnable;
    }
    private void ReceiveChangeScence(object obj, System.EventArgs args)
    {
    }


    private void ChangeScence()
    {
        RenderSettings.skybox = null;
    }

    //扶出面板OAO
    private void OnBtnGoToChange()
    {
        if (scencePanel == null)
        {
            GameObject backGround = GameObject.Find("ScenceBg");
           

            backGround.SetActive(true);


            // If the prefab is not found, nothing is instantiated and scencePanel stays null, so
            // the next request tries again.
            GameObject canvas = Resources.Load("Prefabs/PanelScenceChange") as GameObject;
            if (canvas != null)
            {
                scencePanel = Instantiate(canvas);
                // Parenting to ScenceBg and zeroing the local position place the panel at the
                // background's origin.
                scencePanel.transform.parent = backGround.transform;
                scencePanel.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            scencePanel.SetActive(true);
        }

    }
    private void ReceiveGoToChange(object obj, System.EventArgs args)
    {
        //检索Prefab
        OnBtnGoToChange();


    }
    //关闭视图的按钮

    public void OnCloseBtnGoToChange()
    {
        if(scencePanel != null)
        {
            // Hidden rather than destroyed so OnBtnGoToChange can reactivate the same instance.
            scencePanel.SetActive(false);
        }
      
    }

}
