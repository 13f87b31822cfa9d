/*
 * Gives a UI button a highlight effect driven by outside calls to onTarget and outTarget. With a
 * non-blank childName, onTarget raises the object in sibling order, shows its "Image", childName
 * and DetailBtnPath children and sets isProminent. Update then slides the object along its local
 * back axis. outTarget hides those children and snaps the object back to the local position saved
 * in Start. With a childName of only spaces and state 99, the two calls instead swap the object's
 * own Image sprite between bg_Stay and the sprite captured in Start. OnDisable also stops the
 * slide and restores the position.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 主界面可左右，视频轮播，游戏界面星级，可上下，新闻列表界的各种按钮，------通用按钮效果
/// </summary>
public class AllTypeButtonEffectMng : MonoBehaviour
{
    //子节点的名称
    public string childName;

    //详情按钮路径
    public string DetailBtnPath;

    //获取坐标
    private Transform mCacheTransform;

    //状态 0：主界面绕球走效果  1:视频轮播物体拟弹出效果  2:游戏界面五角星定位效果 99：按及态与Button效果混合
    public int state;

    //计时
    private float timer;

    //点击状态
    private bool isProminent;

    //初始位置
    private Vector3 vPosition;

    //停留状态背景图以及默认图片
    public Sprite bg_Stay;
    /// <summary>
    /// Captured in Start from this object's Image, and only in the state 99 case; outTarget puts it
    /// back.
    /// </summary>
    private Sprite bg_Default;

    void Awake()
    {
        mCacheTransform = transform;
    }

    /// <summary>
    /// 初始化一些事情
    /// </summary>
    void Start()
    {
        // Rest position: Update measures travel from it, and outTarget and OnDisable restore it.
        vPosition = this.transform.localPosition;

        // Only a blank childName reaches this branch; state 99 keeps its own image's sprite to restore.
        if (string.IsNullOrEmpty(childName.Trim()))
        {
            if (state==99)
            {
                bg_Default = transform.GetComponent<Image>().sprite;
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(true);
            }   
        }
        else
        {
            if (state != 99)
            {
                // Faces the world origin; the next line then flips forward. Local back (-forward),
                // the axis Update moves along, therefore points toward the origin.
                mCacheTransform.LookAt(new Vector3(0, 0, 0));
                mCacheTransform.forward = -transform.forward;
            } 
        }
        isProminent = false;
    }
    /// <summary>
    /// 主要的移动效果
    /// </summary>
    void Update()
    {
        // Speed is 4 × 0.7 = 2.8 units per second. Motion stops once the local position is 110 or
        // more away from the rest position.
        if(isProminent && Vector3.Distance(vPosition,mCacheTransform.localPosition) < 110)
        {
            mCacheTransform.Translate(-Vector3.forward * Time.deltaTime * 4f*0.7f);
        }  
    }
    /// <summary>
    /// 点击方法
    /// </summary>
    public void onTarget()
    {
        // A null or empty name returns here, but a name of only spaces passes and takes the sprite
        // branch below.
        if (string.IsNullOrEmpty(childName))
        {
            return;
        }
        if (string.IsNullOrEmpty(childName.Trim()))
        {
            if (state == 99)
            {
                Image img = mCacheTransform.GetComponent<Image>();
                if (img!=null)
                {
                    img.sprite = bg_Stay;
                }
            }
        }
        else
        {
            this.gameObject.transform.SetSiblingIndex(20);
            isProminent = true;
            KOFHelperFunction.SetVisible(mCacheTransform, "Image",true);
            KOFHelperFunction.SetVisible(mCacheTransform, childName, true);
            KOFHelperFunction.SetVisible(mCacheTransform, DetailBtnPath, true);
        }
    }
    /// <summary>
    /// 离开方法
    /// </summary>
    public void outTarget()
    {
        if (string.IsNullOrEmpty(childName))
        {
            return;
        }
        if (string.IsNullOrEmpty(childName.Trim()))
        {
            if (state == 99)
            {
                Image img = mCacheTransform.GetComponent<Image>();
                if (img != null)
                {
                    img.sprite = bg_Default;
                }
            }
        }
        else
        {
            isProminent = false;
            mCacheTransform.localPosition = vPosition;
            KOFHelperFunction.SetVisible(mCacheTransform,"Image", false);
            KOFHelperFunction.SetVisible(mCacheTransform, childName, false);
            KOFHelperFunction.SetVisible(mCacheTransform, DetailBtnPath, false);
        }
    }
    void OnDisable()
    {
        isProminent = false;
        mCacheTransform.localPosition = vPosition;
    }
}
