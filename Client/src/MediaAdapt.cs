using UnityEngine;

/// <summary>
/// Rescales the video screen between aspect ratios relative to the scale and position captured in
/// Start.
/// </summary>
public class MediaAdapt : MonoBehaviour
{
    Transform mCacheTransfrom;
    Vector3 mOriginalScale;
    Vector3 mOriginalPotion;





    void Start()
    {
        mCacheTransfrom = transform;
        mOriginalScale = mCacheTransfrom.localScale;
        mOriginalPotion = mCacheTransfrom.position;
    }

    public void ScaleTo19_9()
    {
        if (mCacheTransfrom == null)
        {
            return;
        }
        // Shrinks x and y by 19/21, e.g. 21 becomes 19, and z by 0.95. Does nothing before Start
        // has run.
        float new_x = mOriginalScale.x * 19 / 21;
        float new_y = mOriginalScale.y * 19 / 21;
        Vector3 new_scale = new Vector3(new_x, new_y, mOriginalScale.z * 0.95f);
        mCacheTransfrom.localScale = new_scale;

        Vector3 new_postion = new Vector3(mOriginalPotion.x, mOriginalPotion.y, mOriginalPotion.z);
        mCacheTransfrom.position = new_postion;
    }
    public void ScaleTo21_9()
    {
        if (mCacheTransfrom == null)
        {
            return;
        }
        //恢复缩放
        mCacheTransfrom.localScale = mOriginalScale;
        mCacheTransfrom.position = mOriginalPotion;
        NotificationCenter.Instance.NotifyEvent(VideoSeting_Events.OpenWnd, null, true);
    }
}
