/*
 * Wraps one Transform and exposes common UI operations as properties: text, active state, images,
 * colors, sliders, colliders, layout groups and button sprites. Most accessors delegate to UiUtil,
 * which takes the first matching component on the node itself or, failing that, searches its
 * descendants depth-first. Child lookups return new wrappers that may hold null, and IsNULL tells
 * callers which case they have. The wrapper keeps no state beyond the Transform, so two wrappers
 * over one node see the same values.
 */
using UnityEngine;
using UnityEngine.UI;
public class UITransform
{
    /// <summary>
    /// Names which of a Button's SpriteState sprites buttonState copies into the button's Image;
    /// there is no member for the normal sprite.
    /// </summary>
    public enum ButtonImageState
    {
        BTN_PRESS,//按下状态
        BTN_DISABLE,//无效状态
        BTN_HIGHLIGHT,//高亮状态
    }

    /// <summary>
    /// 按名称获取子节点
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public UITransform this[string name]
    {
        get
        {
            // Returns a null wrapper when this wrapper is itself empty, so chained lookups like
            // a["x"]["y"] do not throw on a missing middle node.
            if (m_trans == null)
            {
                return new UITransform((Transform)null);
            }
            // FindChild is given the name relative to this node, so a plain name matches only a
            // direct child.
            Transform tran = m_trans.FindChild(name);
            if (tran != null)
            {
                return new UITransform(tran);
            }
            return new UITransform((Transform)null);
        }
    }

    public UITransform GetUITrans(string name)
    {
        // Does the same lookup as the string indexer but without its null guard, so calling it on
        // a wrapper that holds null throws.
        Transform tran = m_trans.FindChild(name);
        if (tran != null)
        {
            return new UITransform(tran);
        }
        return new UITransform((Transform)null);
    }
    public bool IsNULL()
    {
        return (m_trans == null);
    }
    /// <summary>
    /// May be null when the wrapper was built for a missing node; only some members check for that
    /// before use.
    /// </summary>
    Transform m_trans;
    /// <summary>
    /// 设置label上的text
    /// </summary>
    public string text
    {
        get
        {
            // Reads and writes only a Text on this node itself, not on its descendants. Reading
            // gives null when the node or its Text is missing.
            return UiUtil.GetLabel(m_trans);
        }
        set
        {
            UiUtil.SetLabel(m_trans, value);
        }
    }

    /// <summary>
    /// 设置文本，超出宽度时截断并加省略号
    /// </summary>
    public string extraText
    {
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                text = string.Empty;
                return;
            }
            // The full text is written first so that preferredWidth measures it. If the text is
            // wider than the rect, characters are dropped from the end one at a time until the
            // text fits within the rect width minus 18. Then "..." is appended, using those 18
            // units for the ellipsis.
            text = value;
            float charWidth = 0f;
            float totalWidth = 0f;
            float textWidth = 0f;
            Text textWidget = UiUtil.GetOneWidget<Text>(transform);
            if (textWidget != null)
            {
                if (textWidget != null)
                {
                    charWidth = textWidget.preferredWidth;
                }
                textWidth = rectTransform.rect.width;
            }
            // Example: with a rect width of 100 and a full text measuring 130, trimming continues
            // until the text measures 82 or less, and then "..." is added. When no Text is found,
            // both widths stay 0 and nothing is trimmed.
            if (charWidth > textWidth)
            {
                totalWidth = value.Length;
                for (int i = 0; i < totalWidth; i++)
                {
                    int length = (int)totalWidth - (i + 1);
                    value = value.Substring(0, length);
                    this.text = value;
                    charWidth = textWidget.preferredWidth;
                    // If no prefix ever fits, the loop ends on the empty string and no ellipsis is
                    // written.
                    if (charWidth > textWidth - 18f)
                    {
                        continue;
                    }
                    else
                    {
                        textWidget.text = value + "...";
                        break;
                    }

                }
            }
        }
    }

    /// <summary>
    /// 是否激活
    /// </summary>
    public bool active
    {
        get
        {
            // Reports activeSelf, so a node under an inactive parent still reads true. A null node
            // reads false.
            if (null == m_trans)
            {
                return false;
            }
            return m_trans.gameObject.activeSelf;
        }
        set
        {
            // UiUtil.SetActive skips a null node without logging.
            UiUtil.SetActive(m_trans, value);
        }
    }
    /// <summary>
    /// 通过缩放控制显示
    /// </summary>
    public bool newActive
    {
        get
        {
            if (null == m_trans)
            {
                return false;
            }
            return m_trans.gameObject.activeSelf;
        }
        // Hiding sets the scale to zero instead of deactivating, so the node stays active and
        // keeps running. Showing both activates it and restores scale one. The getter still reads
        // activeSelf, so a node hidden by scale reads true. Both branches dereference the node and
        // need it non-null.
        set
        {
            if (value)
            {
                UiUtil.SetActive(m_trans, value);
                m_trans.localScale = Vector3.one;
            }
            else
            {
                m_trans.localScale = Vector3.zero;
            }

        }
    }

    /// <summary>
    /// 自身状态
    /// </summary>
    public bool selfActive
    {
        get
        {
            if (null == m_trans)
            {
                return false;
            }
            return m_trans.gameObject.activeSelf;
        }
        // Unlike active, this setter calls SetActive directly and needs a non-null node.
        set
        {
            m_trans.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// 当前图片
    /// </summary>
    public string image
    {
        get
        {
            // Gives the texture name of the first Image on the node or a descendant, or an empty
            // string. Assigning to image has no effect.
            Image img = UiUtil.GetOneWidget<Image>(m_trans);
            if (img != null && img.mainTexture != null)
            {
                return img.mainTexture.name;
            }
            return string.Empty;
        }
        set
        {
        }
    }

    public string rawImage
    {
        set
        {
            // Write-only; loading is handed to IconCtrl.LoadIcon for this node.
            IconCtrl.LoadIcon(m_trans, value, false);
        }
    }

    public Texture texture
    {
        get
        {
            // Uses the first RawImage in the subtree. Reads give null and writes are dropped when
            // there is none.
            RawImage ri = UiUtil.GetOneWidget<RawImage>(m_trans);
            if (ri != null)
            {
                return ri.mainTexture;
            }
            return null;
        }
        set
        {
            UiUtil.SetTexture(transform, value);
        }
    }

    /// <summary>
    /// 设置所属标签组
    /// </summary>
    public Transform SetTab()
    {
        // Registers this node with a TabGroupRoot on its parent and adds one the first time.
        // Siblings that call SetTab therefore join the same group. The node must have a parent.
        TabGroupRoot tgr = transform.parent.GetComponent<TabGroupRoot>();
        if (tgr == null)
        {
            tgr = transform.parent.gameObject.AddComponent<TabGroupRoot>();
        }
        tgr.SetTab(transform);

        return transform;
    }
    /// <summary>
    /// boxCollider
    /// </summary>
    public BoxCollider boxcollider
    {
        get
        {
            // Returns the first BoxCollider on the node or a descendant, or null when there is
            // none or the node is null.
            BoxCollider boxcollider = UiUtil.GetOneWidget<BoxCollider>(m_trans);
            if (boxcollider != null)
            {
                return boxcollider;
            }
            return null;
        }
    }
    /// <summary>
    /// meshCollider
    /// </summary>
    public MeshCollider meshcollider
    {
        get
        {
            // Same search as boxcollider, for a MeshCollider.
            MeshCollider meshcollider = UiUtil.GetOneWidget<MeshCollider>(m_trans);
            if (meshcollider != null)
            {
                return meshcollider;
            }
            return null;
        }
    }

    /// <summary>
    /// unitySprite
    /// </summary>
    public Sprite unitySprite
    {
        get
        {
            // Uses the first SpriteRenderer in the subtree. Reading gives null and writing does
            // nothing when none exists.
            SpriteRenderer unitySprite = UiUtil.GetOneWidget<SpriteRenderer>(m_trans);
            if (unitySprite != null)
            {
                return unitySprite.sprite;
            }
            return null;
        }
        set
        {
            SpriteRenderer unitySprite = UiUtil.GetOneWidget<SpriteRenderer>(m_trans);
            if (unitySprite != null)
            {
                unitySprite.sprite = value;
            }

        }
    }

    /// <summary>
    /// 设置按钮状态-只有使用UGUI按钮时候才有用
    /// </summary>
    public ButtonImageState buttonState
    {
        set
        {
            //设置按钮事件背景。不可用UI
            Button button = m_trans.GetComponent<Button>();
            if (button == null)
            {
                return;
            }
            Image img = button.GetComponent<Image>();
            if (img == null)
            {
                return;
            }

            switch (value)
            {
                case ButtonImageState.BTN_PRESS:
                    {
                        img.sprite = button.spriteState.pressedSprite;
                        break;
                    }
                case ButtonImageState.BTN_DISABLE:
                    {
                        img.sprite = button.spriteState.disabledSprite;
                        break;
                    }
                case ButtonImageState.BTN_HIGHLIGHT:
                    {
                        img.sprite = button.spriteState.highlightedSprite;
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 进度条数据
    /// </summary>
    public float sliderValue
    {
        get
        {
            // Uses the first Slider in the subtree. Without one, reads give 0 and writes are
            // dropped, and both log an error.
            return UiUtil.GetSlider(m_trans);
        }
        set
        {
            UiUtil.SetSlider(m_trans, value);
        }
    }
    public UITransform(Transform tran)
    {
        // Accepts null and produces a wrapper for which IsNULL is true.
        m_trans = tran;
    }

    public UITransform(GameObject obj)
    {
        // A null GameObject leaves m_trans at its default of null, the same as passing a null
        // Transform.
        if (obj != null)
        {
            m_trans = obj.transform;
        }
    }
    public Transform transform
    {
        get
        {
            return m_trans;
        }
    }
    public GameObject gameObject
    {
        get
        {
            // Dereferences the node without a check, so it throws on a wrapper holding null; test
            // IsNULL first.
            return m_trans.gameObject;
        }
    }
    /// <summary>
    /// 设置颜色
    /// </summary>
    public Color color
    {
        get
        {
            // Colors the first Graphic found in the subtree, which can be a Text, an Image or a
            // RawImage.
            return UiUtil.GetColor(transform);
        }
        set
        {
            UiUtil.SetColor(transform, value);
        }
    }
    /// <summary>
    /// 设置rect
    /// </summary>
    public RectTransform rectTransform
    {
        get
        {
            // On a UI node this is the node's own RectTransform. The setter copies values into it
            // instead of replacing the component.
            return UiUtil.GetRectTransform(transform);
        }
        set
        {
            UiUtil.SetRectTransform(transform, value);
        }
    }

    /// <summary>
    /// 获取Sprite的颜色
    /// </summary>
    public Color spriteRendercolor
    {
        get
        {
            // White is returned when no SpriteRenderer is found, which matches a SpriteRenderer's
            // default color.
            SpriteRenderer unitySprite = UiUtil.GetOneWidget<SpriteRenderer>(m_trans);
            if (unitySprite != null)
            {
                return unitySprite.color;
            }
            return Color.white;
        }
        set
        {
            SpriteRenderer unitySprite = UiUtil.GetOneWidget<SpriteRenderer>(m_trans);
            if (unitySprite != null)
            {
                unitySprite.color = value;
            }

        }
    }
    /// <summary>
    /// 调整image填充量
    /// </summary>
    public float fillAmount
    {
        set
        {
            // Write-only; sets the first Image in the subtree and logs an error when there is
            // none.
            Image img = UiUtil.GetOneWidget<Image>(m_trans);
            if (img != null)
            {
                img.fillAmount = value;
            }
            else
            {
                Debug.LogError("wrong");
            }
        }
    }

    /// <summary>
    /// 是否可点击
    /// </summary>
    public bool clickable
    {
        get
        {
            // The getter searches the node and its descendants for a BoxCollider and reads false
            // when none is found. The setter, through SetClickable, toggles only a collider on the
            // node itself.
            BoxCollider box = UiUtil.GetOneWidget<BoxCollider>(m_trans);
            if (box != null)
            {
                return box.enabled;
            }
            return false;
        }
        set
        {
            UiUtil.SetClickable(m_trans, value);
        }
    }

    /// <summary>
    ///GridLayout
    /// </summary>
    public GridLayoutGroup gridLayoutGroup
    {
        get
        {
            // First GridLayoutGroup in the subtree, or null.
            return UiUtil.GetOneWidget<GridLayoutGroup>(m_trans);
        }
    }

    /// <summary>
    ///CanvasGroup
    /// </summary>
    public float canvasGroupAlpha
    {
        get
        {
            // Both accessors dereference the search result directly, so the node or one of its
            // descendants must carry a CanvasGroup.
            return UiUtil.GetOneWidget<CanvasGroup>(m_trans).alpha;
        }
        set
        {
            UiUtil.GetOneWidget<CanvasGroup>(m_trans).alpha = value;
        }
    }

    /// <summary>
    ///HorizontalLayoutGroup
    /// </summary>
    public HorizontalLayoutGroup horizontalLayoutGroup
    {
        get
        {
            // First HorizontalLayoutGroup in the subtree, or null.
            return UiUtil.GetOneWidget<HorizontalLayoutGroup>(m_trans);
        }
    }

}
