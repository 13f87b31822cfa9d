using UnityEngine;

/// <summary>
/// The hall's light: keeps the time of day (the states' 0..5) and, once recalculated, the shadows'
/// direction (the light's forward). Nothing is rendered on this machine, so nothing reads them.
/// </summary>
public class Lighting : MonoBehaviour
{
    public int mTime;

    public Vector3 mShadowDirection;

    public void SetTime(int time)
    {
        mTime = time;
    }

    public void RecalculateShadow()
    {
        mShadowDirection = transform.forward;
    }
}
