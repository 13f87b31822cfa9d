// Stand-in for the gaze-activation component of a VR interaction plug-in (BNG_ZapperAction), written from
// the project's calls: a trigger press, or the gaze staying ActivateTime seconds, activates it, and activating
// calls the public method named CallFunctionOnActivate on this object and its parents.
using UnityEngine;
using UnityEngine.EventSystems;

public class BNG_ZapperAction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public string CallFunctionOnActivate;
    public bool canActivate = true;
    /// <summary>Set while the action is activated; the project clears it to let it activate again.</summary>
    public bool isActivated;
    public Sprite ReplacementSprite;
    public float ActivateTime = 2f;

    bool mGazing;
    float mGazeTime;

    public void OnPointerEnter(PointerEventData eventData) { mGazing = true; mGazeTime = 0; }
    public void OnPointerExit(PointerEventData eventData) { mGazing = false; isActivated = false; }
    public void OnPointerClick(PointerEventData eventData) { Activate(); }

    void Update()
    {
        if (!mGazing || isActivated) return;
        mGazeTime += Time.deltaTime;
        if (mGazeTime >= ActivateTime) Activate();
    }

    void Activate()
    {
        if (!canActivate || string.IsNullOrEmpty(CallFunctionOnActivate)) return;
        isActivated = true;
        SendMessageUpwards(CallFunctionOnActivate, null, SendMessageOptions.DontRequireReceiver);
    }
}
