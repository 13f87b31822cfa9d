/*
 * Switches between double-screen stereo VR and single-screen display and holds a popup button menu
 * for each mode tab. Mode changes configure the Cardboard SDK, the middle divider line, the
 * post-render camera clear flags and the distortion shader keyword, and store the choice under
 * GlassGuide. mCurrentTab records the active tab, and the menu buttons toggle or hide the BtnRoot
 * child under it. TopUILayerManager opens this window at start and whenever HandleCtrl_Wnd hides.
 */
using QuaroNo.Api;
using UnityEngine;

public class SwitchModel_Wnd : MonoBehaviour
{
    private TransContainer mContainer;
    /// <summary>
    /// Set only by the two mode methods; every menu handler indexes mContainer by it, so it relies
    /// on Start having run.
    /// </summary>
    private Transform mCurrentTab;
    private Transform mMiddleLine;

    // Use this for initialization
    void Awake()
    {
        mContainer = new TransContainer(transform);
        // The divider is optional; a missing tagged object leaves mMiddleLine null and the mode
        // methods skip it.
        GameObject lineObj = GameObject.FindGameObjectWithTag("TORDEZOMiddleLine");
        if (lineObj != null)
        {
            mMiddleLine = lineObj.transform;
        }
    }

    void Start()
    {
        // With no stored value (-1) or 1, the window starts in double mode. Any other value runs
        // the double setup first and then switches to single, ending with mCurrentTab on
        // SingleTab.
        int hasGuide = PlayerPrefs.GetInt("GlassGuide", -1);
        if (hasGuide == -1 || hasGuide == 1)
        {
            DoubleModelBtnOnClick();
        }
        else
        {
            DoubleModelBtnOnClick();
            SingleModelBtnOnClick();
        }
    }

    public void MaskBtnOnClick()
    {
        // Only hides an open menu; it never opens one.
        if (mContainer[mCurrentTab]["BtnRoot"].active)
        {
            mContainer[mCurrentTab]["BtnRoot"].active = false;
        }
    }

    public void HandleSetBtnOnClick ()
    {
        KOFHelperFunction.SendButtonClicksHANDLE_SETTING();
        // The menu is hidden before HandleCtrl_Wnd opens, which then closes this window through
        // SetMaskEvent(false).
        mContainer[mCurrentTab]["BtnRoot"].active = false;
        TopUILayerManager.Instance.OpenWindow("HandleCtrl_Wnd", null);
    }

    public void BuyGlassBtnOnClick()
    {
        KOFHelperFunction.SendButtonClicksVR_GLASS();
        mContainer[mCurrentTab]["BtnRoot"].active = false;
        // Opens the product list page under UrlKeep.DOMAIN in the external browser.
        string url = UrlKeep.DOMAIN + @"/launcher/productlists/index";
        Application.OpenURL(url);
    }

    public void HomePageBtnOnClick()
    {
        mContainer[mCurrentTab]["BtnRoot"].active = false;
        Singleton<TORDEZODevice>.Instance.TORDEZOClient.GotoStore();
    }

    public void DoubleBtnOnClick()
    {
        // DoubleBtn and SingleBtn both toggle the menu of whichever tab is current.
        mContainer[mCurrentTab]["BtnRoot"].active = !mContainer[mCurrentTab]["BtnRoot"].active;
    }

    public void SingleModelBtnOnClick()
    {
        KOFHelperFunction.SendButtonClicksSCREEN_SINGLE();
        //新手引导就不显示了
        PlayerPrefs.SetInt(PlayerPrefsMngr.GlassGuide, 0);
        PlayerPrefs.Save();
        SwitchSingleModel();
        // After the tab switch, its menu starts hidden and the tab becomes current for later menu
        // clicks.
        mContainer["ModelRoot/SingleTab"].SetTab();
        mContainer["ModelRoot/SingleTab/BtnRoot"].active = false;
        mCurrentTab = mContainer["ModelRoot/SingleTab"].transform;
    }

    public void SingleBtnOnClick()
    {
        mContainer[mCurrentTab]["BtnRoot"].active = !mContainer[mCurrentTab]["BtnRoot"].active;
    }

    public void DoubleModelBtnOnClick()
    {
        KOFHelperFunction.SendButtonClicksSCREEN_DOUBLE();
        // Writing 1 makes Start choose double mode alone next time.
        PlayerPrefs.SetInt(PlayerPrefsMngr.GlassGuide, 1);
        PlayerPrefs.Save();
        SwitchDoubleModel();
        mContainer["ModelRoot/DoubleTab"].SetTab();
        mContainer["ModelRoot/DoubleTab/BtnRoot"].active = false;
        mCurrentTab = mContainer["ModelRoot/DoubleTab"].transform;
    }

    private void SwitchDoubleModel()
    {
        Cardboard sdk = Cardboard.SDK;
        if (sdk == null)
        {
            return;
        }
        if (mMiddleLine != null)
        {
            mMiddleLine.gameObject.SetActive(true);
        }
        // Stereo rendering is turned on with the alignment marker, settings button and back button
        // all disabled.
        sdk.VRModeEnabled = true;
        sdk.EnableAlignmentMarker = false;
        sdk.EnableSettingsButton = false;
        sdk.BackButtonMode = Cardboard.BackButtonModes.Off;

        Transform trCurCamera = sdk.transform.Find("Stereo Render/PostRender");
        if (trCurCamera != null)
        {
            Camera cam = trCurCamera.GetComponent<Camera>();
            if (cam != null)
            {
                // Depth clear in double mode; SwitchSingleModel sets Nothing on the same camera.
                cam.clearFlags = CameraClearFlags.Depth;
            }
        }
        // The distortion keyword is global, so it affects every shader that checks it until
        // SwitchSingleModel disables it.
        Shader.EnableKeyword("CARDBOARD_DISTORTION");
    }

    private void SwitchSingleModel()
    {
        Cardboard sdk = Cardboard.SDK;
        if (sdk == null)
        {
            return;
        }
        if (mMiddleLine != null)
        {
            mMiddleLine.gameObject.SetActive(false);
        }
        sdk.VRModeEnabled = false;

        Transform trCurCamera = sdk.transform.Find("Stereo Render/PostRender");
        if (trCurCamera != null)
        {
            Camera cam = trCurCamera.GetComponent<Camera>();
            if (cam != null)
            {
                cam.clearFlags = CameraClearFlags.Nothing;
            }
        }

     
        Shader.DisableKeyword("CARDBOARD_DISTORTION");
    }
}
