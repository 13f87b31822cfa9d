/*
 * Gaze reticle. Awake caches the child "Circle", its Image and its starting scale. SetPostion
 * places the circle distance units along the main camera's forward and turns it to face the
 * camera. FillCircle shows a radial fill only in Point mode, and SetCursor records the type and
 * calls SetTab on the matching child under Circle.
 */
using UnityEngine;
using UnityEngine.UI;

public class TORDEZOReticle : MonoBehaviour
{
    TransContainer mContainer;
    public Transform mCircle;
    public Image mCircleImage;
    Vector3 mOriginalScale;
    Vector3 mOriginalPostion; //最初位置
    TORDEZOReticleType mReticleType;

    // Use this for initialization
    void Awake()
    {
        // Awake throws if there is no child named "Circle", because every later call relies on
        // mCircle.
        mCircle = transform.FindChild("Circle");
        mCircleImage = mCircle.GetComponent<Image>() ;
        mContainer = new TransContainer(transform);


        mOriginalScale = mCircle.localScale;
        mOriginalPostion = mCircle.localPosition;
    }
    //设置光标与眼睛之间的距离 
    public void SetPostion(float distance)
    {
        //设置位置
        mCircle.position = Camera.main.transform.position + Camera.main.transform.forward * distance;
        // Scale grows linearly with distance to offset perspective shrinking: a starting scale of
        // 0.01 becomes 0.05 at distance 5.
        mCircle.LookAt(Camera.main.transform.position);
        //设置缩放
        mCircle.localScale = mOriginalScale * distance;

    }
    //恢复位置
    public void RestPostion()
    {
        // Puts the reticle back 5 units ahead and clears any fill.
        SetPostion(5f);
        mCircleImage.fillAmount = 0f;
    }
    public void FillCircle(float value)
    {
        if (mReticleType == TORDEZOReticleType.Point)
        {
            mCircleImage.fillAmount = value;
        }
        else
        {
            mCircleImage.fillAmount = 0f;
        }


    }
    public void SetCursor(TORDEZOReticleType type)
    {
        mReticleType = type;

        // A type not listed here updates mReticleType but switches no tab.
        switch (type)
        {
            case TORDEZOReticleType.Point:
                mContainer["Circle"]["Image"].SetTab();
                break;
            case TORDEZOReticleType.UpArrow:
                mContainer["Circle"]["Image_Up"].SetTab();
                break;
            case TORDEZOReticleType.DownArrow:
                mContainer["Circle"]["Image_Down"].SetTab();
                break;
        }

    }
   
}
