using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 输入方式
/// </summary>
public enum Input_Type
{
    None,
    HeadController,
    HandleController,
    HeadSetController,
}

/// <summary>
/// The handle's buttons.
/// </summary>
public enum VRButton
{
    Trigger,
}

/// <summary>
/// Base of the components that the gaze and the handle act on: entering, staying on and leaving
/// the object, staying on it for ActivateTime (activate), and the trigger (button down, up and
/// click, only while canClick). GazeUpdate runs every frame, gazed at or not.
/// </summary>
public class GazeTarget : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// 当前输入方式
    /// </summary>
    public static Input_Type mInputType = Input_Type.HeadController;

    public float ActivateTime = 2f;

    public bool canClick = true;

    protected float lastClickTime;

    /// <summary>
    /// The reticle is not drawn over this target.
    /// </summary>
    public bool Invisible { get; set; }

    /// <summary>
    /// The gaze cursor's image over this target.
    /// </summary>
    public TORDEZOReticleType ReticleType = TORDEZOReticleType.Point;

    private TORDEZOReticle mReticle;

    private bool mGazing;

    private float mGazeDuration;

    private bool mActivated;

    protected virtual void OnGazeEnter() { }

    protected virtual void OnGaze(float gazeDuration) { }

    protected virtual void OnGazeExit(float gazeDuration) { }

    protected virtual void OnGazeActivate() { }

    protected virtual void OnButtonDown(VRButton button) { }

    protected virtual void OnButtonUp(VRButton button) { }

    protected virtual void OnButtonHeld(VRButton button) { }

    protected virtual void OnButtonClick() { }

    public virtual void GazeUpdate() { }

    void Update()
    {
        if (mGazing)
        {
            mGazeDuration += Time.deltaTime;
            OnGaze(mGazeDuration);
            if (mReticle != null)
            {
                mReticle.FillCircle(Mathf.Clamp01(mGazeDuration / ActivateTime));
            }
            if (!mActivated && mGazeDuration >= ActivateTime)
            {
                mActivated = true;
                OnGazeActivate();
            }
        }
        GazeUpdate();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mGazing = true;
        mGazeDuration = 0;
        mActivated = false;
        mReticle = Invisible ? null : FindObjectOfType<TORDEZOReticle>();
        if (mReticle != null)
        {
            mReticle.SetCursor(ReticleType);
        }
        OnGazeEnter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mGazing = false;
        if (mReticle != null)
        {
            mReticle.SetCursor(TORDEZOReticleType.Point);
            mReticle.RestPostion();
            mReticle = null;
        }
        OnGazeExit(mGazeDuration);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!canClick)
        {
            return;
        }
        OnButtonDown(VRButton.Trigger);
        OnButtonUp(VRButton.Trigger);
        lastClickTime = Time.time;
        OnButtonClick();
    }
}
