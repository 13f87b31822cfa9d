/*
 * Turns Unity EventSystem pointer enter/exit into gaze callbacks for subclasses. Enter records the
 * start time, calls OnGazeEnter, and starts a coroutine that calls OnGaze once per frame with
 * elapsed seconds while mGazeEnter is set. Exit passes the total duration to OnGazeExit and clears
 * the flag, which ends the coroutine at its next check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class CureUIButtonBase : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler
{
    float mGazeStartTime;
    bool mGazeEnter;
    public void OnPointerEnter (PointerEventData data)
    {
        mGazeStartTime = Time.time;
        OnGazeEnter();
        // The flag must be set before StartCoroutine. The coroutine's first loop test runs
        // immediately inside that call and would otherwise end at once.
        mGazeEnter = true;
        StartCoroutine(GazeUpdate());
    }

    public void OnPointerExit(PointerEventData data)
    {
        OnGazeExit(Time.time - mGazeStartTime);
        mGazeEnter = false;
    }

    IEnumerator GazeUpdate()
    {
        while (mGazeEnter)
        {
            OnGaze(Time.time - mGazeStartTime);
            yield return 0;
        }
    }

    protected virtual void OnGazeEnter() {}
    protected virtual void OnGaze(float gazeDuration) { }
    protected virtual void OnGazeExit(float gazeDuration) { }


}
