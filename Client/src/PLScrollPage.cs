/*
 * Pages through a horizontal row of pages by shifting this RectTransform's anchored x, and keeps a
 * row of numbered indicator toggles in step. Setup runs through notifications. One records the
 * page width from the Page_ template. Another carries a page count, clones the indicators, then
 * raises SwitchPage for page 0. After that, left and right events, SwitchPage events and indicator
 * clicks all end in ScrollToPage. Only ScrollToPage changes mCurrentPage; it moves the row, shows
 * the new page and switches on its indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLScrollPage : MonoBehaviour
{
    private Transform mCacheTransform;
    private RectTransform mCacheRectTransform;
    /// <summary>
    /// Anchored x recorded in Awake. Page 0 sits here, and page n lies n steps of (OnePageSize +
    /// SpaceX) to its left.
    /// </summary>
    private float InitX ;
    /// <summary>
    /// Width of one page. It stays 0 until Create2dVideoListDone arrives, and until then every page
    /// scrolls to InitX.
    /// </summary>
    private float OnePageSize;
    private int TotalPageNum;
    private float SpaceX ;
    private Transform mClonePage;
    private Transform mClonePoint;

    private GridLayoutGroup mGridLayout;

    /// <summary>
    /// -1 means no page has been shown yet, so the first ScrollToPage, even to page 0, is not
    /// rejected as a repeat.
    /// </summary>
    private int mCurrentPage = -1;

    void Awake()
    {
        mCacheTransform = transform;
        mClonePage = mCacheTransform.FindChild("Page_");
        // The indicator template is found under the parent, not under this object. Its parent is
        // the container that CreatePoint fills and the show/hide handlers toggle.
        mClonePoint = mCacheTransform.parent.FindChild("Points/Point_");

        mGridLayout = mCacheTransform.GetComponent<GridLayoutGroup>();
        if(mGridLayout != null)
        {
            SpaceX = mGridLayout.spacing.x;
        }

        mCacheRectTransform = mCacheTransform.GetComponent<RectTransform>();
        if(mCacheRectTransform != null)
        {
            InitX = mCacheRectTransform.anchoredPosition3D.x;
        }

        NotificationCenter.Instance.AddEventHandler(EventEnums.Create2dVideoListDone, ReceiveCreateAllPageDone);
        NotificationCenter.Instance.AddEventHandler(EventEnums.CreatePoints, ReceiveCreatePoints);
        NotificationCenter.Instance.AddEventHandler(EventEnums.MoveLeftPage, ReceiveMoveLeftPage);
        NotificationCenter.Instance.AddEventHandler(EventEnums.MoveRightPage, ReceiveMoveRightPage);
        NotificationCenter.Instance.AddEventHandler(EventEnums.SwitchPage, ReceiveSwitchPage);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ShowVedioList, ReceiveShowPointsList);
        NotificationCenter.Instance.AddEventHandler(EventEnums.HideVedioList, ReceiveHidePointsList);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.Create2dVideoListDone, ReceiveCreateAllPageDone);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.CreatePoints, ReceiveCreatePoints);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.MoveLeftPage, ReceiveMoveLeftPage);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.MoveRightPage, ReceiveMoveRightPage);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.SwitchPage, ReceiveSwitchPage);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowVedioList, ReceiveShowPointsList);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.HideVedioList, ReceiveHidePointsList);
    }

    /// <summary>
    /// 创建分页图标
    /// </summary>
    /// <param name="pointNum"></param>
    void CreatePoint(int pointNum)
    {
        if (pointNum < 0 || mClonePoint == null)
        {
            return;
        }

        // Each call adds clones beside the template without removing earlier ones, and pointNum 0
        // adds none. Clone names are 0-based to match page numbers, while the shown label is
        // 1-based, e.g. Point_2 shows 3.
        for (int index = 0; index < pointNum; ++index)
        {
            GameObject obj = GameObject.Instantiate(mClonePoint.gameObject);
            Vector3 localPos = mClonePoint.localPosition;
            Quaternion localRotation = mClonePoint.localRotation;

            obj.name = string.Format("Point_{0}", index);
            obj.transform.SetParent(mClonePoint.parent);
            obj.transform.localPosition = localPos;
            obj.transform.localRotation = localRotation;
            KOFHelperFunction.ChangeTextContent(obj.transform, "Text", (index + 1).ToString());

            obj.SetActive(true);
        }
    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="page"></param>
    public void OnClickPageBtn(Transform page)
    {
        if(page == null)
        {
            return;
        }

        Toggle toggle = page.GetComponent<Toggle>();
        if(toggle == null)
        {
            return;
        }

        // A toggle being switched off also reaches here; only the one turned on scrolls.
        if(!toggle.isOn)
        {
            return;
        }

        // The name, e.g. Point_2 from CreatePoint, is read with '_' as the separator. ScrollToPage
        // drops a negative result.
        int pageNum = KOFHelperFunction.GetStringNumBySymble(page.name, '_');

        ScrollToPage(pageNum);
    }

    /// <summary>
    /// 滚动到指定页面
    /// </summary>
    /// <param name="pageNum"></param>
    void ScrollToPage(int pageNum)
    {
        // Only negative numbers and the current page are rejected. There is no upper bound here,
        // so callers must pass a number below TotalPageNum.
        if(pageNum < 0 || pageNum == mCurrentPage)
        {
            return;
        }
        // The old page is hidden before mCurrentPage changes, since its name is built from that
        // field. On the first call the name is Page_-1.
        KOFHelperFunction.SetVisible(mCacheTransform, string.Format("Page_{0}", mCurrentPage), false);
        // Set before the indicator toggle is switched on. If that toggle's handler leads back into
        // OnClickPageBtn, the call for the same page returns at the check above.
        mCurrentPage = pageNum;

        Vector3 targetPos = Vector3.zero;
        // Example: SpaceX 20 and OnePageSize 400 put page 2 at InitX - 840.
        float xPos = pageNum > 0 ? (SpaceX + OnePageSize) * pageNum : 0;
        targetPos.Set(-xPos + InitX ,mCacheRectTransform.anchoredPosition3D.y , mCacheRectTransform.anchoredPosition3D.z);
        mCacheRectTransform.anchoredPosition3D = targetPos;

        if(mClonePoint != null )
        {
            Transform point = mClonePoint.parent.FindChild(string.Format("Point_{0}", pageNum));
            if(point != null)
            {
                Toggle toggle = point.GetComponent<Toggle>();
                if(toggle != null)
                {
                    toggle.isOn = true;
                }
            }
        }

        KOFHelperFunction.SetVisible(mCacheTransform, string.Format("Page_{0}", mCurrentPage), true);
    }

    #region 接受事件 Receive
    private void ReceiveCreateAllPageDone(object obj , System.EventArgs args)
    {
        if(mClonePage == null || this == null)
        {
            return;
        }

        RectTransform rectTransform = mClonePage.GetComponent<RectTransform>();
        // Taken from the template's sizeDelta, so all pages are treated as having its width.
        OnePageSize =rectTransform.sizeDelta.x;
    }

    private void ReceiveCreatePoints(object obj , System.EventArgs args)
    {
        if(this == null  || args == null)
        {
            return;
        }

        SwitchPageArgs go = args as SwitchPageArgs;
        if(go == null)
        {
            return;
        }

        TotalPageNum = go.mPageNum;
        CreatePoint(go.mPageNum);

        // Raised only after TotalPageNum is set and the indicators exist, so page 0 is shown and
        // its indicator can be switched on.
        NotificationCenter.Instance.NotifyEvent(EventEnums.SwitchPage, new SwitchPageArgs(0), true);
    }

    private void ReceiveMoveLeftPage(object obj , System.EventArgs args)
    {
        // Wraps around: left from page 0 goes to the last page. With TotalPageNum 0, the index
        // stays -1 and nothing scrolls. ScrollToPage moves mCurrentPage itself.
        int page = mCurrentPage - 1;
        if(page < 0 )
        {
            page += TotalPageNum;
        }

        ScrollToPage(page);
    }

    private void ReceiveMoveRightPage(object obj , System.EventArgs args)
    {
        int page = mCurrentPage + 1;
        // Wraps from the last page to 0; with 3 pages, 2 goes to 0. With TotalPageNum 0 and no
        // page shown, -1 + 1 = 0 is left unchanged by the wrap, so page 0 is scrolled to, unlike
        // the left move.
        if(page >= TotalPageNum)
        {
            page -= TotalPageNum;
        }

        ScrollToPage(page);
    }


    private void ReceiveSwitchPage(object obj , System.EventArgs args)
    {
        if(this == null  || args == null)
        {
            return;
        }

        SwitchPageArgs go = args as SwitchPageArgs;
        if(go == null)
        {
            return;
        }

        ScrollToPage(go.mPageNum);
    }

    private void ReceiveShowPointsList(object obj, System.EventArgs args)
    {
        if(mClonePoint == null || this == null)
        {
            return;
        }
        // Shows the whole indicator container, not just the template.
        KOFHelperFunction.SetVisible(mClonePoint.parent, true);
    }

    private void ReceiveHidePointsList(object obj , System.EventArgs args)
    {
        if(mClonePoint == null || this == null)
        {
            return;
        }
        KOFHelperFunction.SetVisible(mClonePoint.parent , false);
    }
    #endregion
}
