// Stand-in for the iTween plug-in's called parts: a tween component that moves a value over time in Update.
using UnityEngine;

/// <summary>
/// ScaleTo puts this component on the object (or restarts the one there) and changes the object's local scale
/// from its current value to the given one, evenly over the given seconds, by Time.deltaTime each Update. At the
/// end the scale is exact and the component stays on the object, disabled, for the next call.
/// </summary>
public class iTween : MonoBehaviour
{
    Vector3 mFrom;
    Vector3 mTo;
    float mTime;
    float mElapsed;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        if (target == null) return;
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.mFrom = target.transform.localScale;
        tween.mTo = scale;
        tween.mTime = time;
        tween.mElapsed = 0f;
        tween.enabled = true;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? mElapsed / mTime : 1f;
        transform.localScale = Vector3.Lerp(mFrom, mTo, t);
        if (t >= 1f) enabled = false;
    }
}
