/*
 * Drives a two-step launcher guide. A button moves the panel from step 0 to step 1, and the second
 * step opens the main window, closes the guide, recenters the Cardboard view and stores a
 * LauncherNewGuide flag of 1 in PlayerPrefs. While the pointer is over the step 0 button, the
 * button slides toward the world origin and VirtualEdge is switched off.
 */
using UnityEngine;

public class LauncherNewGuide : MonoBehaviour {

    private Transform mCacheTransform = null;
    private bool mEnter = false;
    private Transform mMoveButton;
    private Vector3 mInitPostion;
    private Vector3 mTargetPostion;
    private VirtualEdge mVirtualEdge;

    void Awake() {
        mCacheTransform = this.transform;
        mMoveButton = mCacheTransform.FindChild("Canvas/Panel/Bg/Step_0/Button");
        mVirtualEdge = GetComponent<VirtualEdge>();
    }

    public void NextStep0() {
        if (mCacheTransform == null)
            return;
        KOFHelperFunction.SetVisible(mCacheTransform, "Canvas/Panel/Bg/Step_0", false);
        KOFHelperFunction.SetVisible(mCacheTransform, "Canvas/Panel/Bg/Step_1", true);
    }

    public void NextStep1() {
        KOFWindowManage.Instance.OpenWindow(UIPathEnum.UIMain, null, "UI", null);
        KOFWindowManage.Instance.CloseWindow(UIPathEnum.UILauncherNewGuide);
        Cardboard.SDK.Recenter();
        PlayerPrefs.SetInt("LauncherNewGuide", 1);
        PlayerPrefs.Save();
    }

    public void OnPointEnter() {
        mEnter = true;
        mInitPostion = mMoveButton.position;
        // The target is one unit closer to the origin: a button at (0, 0, 5) aims at (0, 0, 4).
        mTargetPostion = (Vector3.zero - mMoveButton.position).normalized + mMoveButton.position;
        mVirtualEdge.enabled = false;
    }

    public void OnPoingExit() {
        mEnter = false;
        mMoveButton.position = mInitPostion;
        mVirtualEdge.enabled = true;
    }

    void Update() {
        if (mEnter)
        {
            mMoveButton.position = Vector3.Lerp(mMoveButton.position, mTargetPostion, Time.smoothDeltaTime * 10f);
        }
    }
}
