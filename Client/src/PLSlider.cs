/*
 * Shows a value from 0 to 1 by scaling the Slider transform along x; a value outside that range
 * leaves the slider unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using KofEngine;

public class PLSlider : MonoBehaviour 
{

    /// <summary>
    /// The bounds are inclusive; IsValueInRange accepts both 0 and 1.
    /// </summary>
    public readonly float MINVALUE = 0;

    public readonly float MAXVALUE = 1f;

    /// <summary>
    /// The transform that is scaled to show the value; SetValue logs a warning and returns while it
    /// is unassigned.
    /// </summary>
    public Transform Slider;

    private Transform mCacheTransform;

    private float mCurrentValue;

    private void Awake()
    {
        mCacheTransform = transform;
    }

    public void SetValue(float value)
    {
        if (!IsValueInRange(value) || mCacheTransform == null)
        {
            return;
        }
        if (Slider == null)
        {
            Debug.LogWarning("Cannot find the fill sprite");
            return;
        }
        Vector3 targetScale = Vector3.zero;
        // For example, 0.25 sets the scale to (0.25, 1, 1), and y and z always stay 1.
        targetScale.Set(value, 1, 1);
        Slider.localScale = targetScale;
        mCurrentValue = value;
    }

    private bool IsValueInRange(float value)
    {
        // NaN fails both comparisons, so it is rejected like any other out-of-range value.
        return value >= MINVALUE && value <= MAXVALUE;
    }
}
