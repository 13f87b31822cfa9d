/*
 * Records the transform's local scale and world position at Start. It then switches between a
 * reduced scale (ScaleTo19_9) and that original scale (ScaleTo21_9), and the latter also fires
 * VideoSeting_Events.OpenWnd. Both do nothing before Start has run.
 */
using UnityEngine;

public class MediaAdapt : MonoBehaviour
{
    Transform mCacheTransform;
    Vector3 mOriginalScale;
    Vector3 mOriginalPosition;





    void Start()
    {
        mCacheTransform = transform;
        mOriginalScale = mCacheTransform.localScale;
        mOriginalPosition = mCacheTransform.position;
    }

    public void ScaleTo19_9()
    {
        if (mCacheTransform == null)
        {
            return;
        }
        // The float is multiplied first, so no integer division happens. An original x of 2
        // becomes 2*19/21 ≈ 1.81.
        float new_x = mOriginalScale.x * 19 / 21;
        float new_y = mOriginalScale.y * 19 / 21;
        Vector3 new_scale = new Vector3(new_x, new_y, mOriginalScale.z * 0.95f);
        mCacheTransform.localScale = new_scale;

        // Position is reset to the one recorded at Start.
        Vector3 new_position = new Vector3(mOriginalPosition.x, mOriginalPosition.y, mOriginalPosition.z);
        mCacheTransform.position = new_position;
    }
    public void ScaleTo21_9()
    {
        if (mCacheTransform == null)
        {
            return;
        }
        //恢复缩放
        mCacheTransform.localScale = mOriginalScale;
        mCacheTransform.position = mOriginalPosition;
        NotificationCenter.Instance.NotifyEvent(VideoSeting_Events.OpenWnd, null, true);
    }
}
