using UnityEngine;

/// <summary>
/// The hall's light: the time of day (the states' 0..5) picks its light set; shadows follow the
/// light's transform once recalculated.
/// </summary>
public class Lighting : MonoBehaviour
{
    public int mTime;

    public Vector3 mShadowDirection;

    public void SetTime(int time)
    {
        mTime = time;
    }

    public void ReculateShadow()
    {
        mShadowDirection = transform.forward;
    }
}
