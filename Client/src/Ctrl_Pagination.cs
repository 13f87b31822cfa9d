/*
 * Builds a paging bar by cloning the "PageCtrlPanel" resource under a given parent and tracks
 * which slice of items is on screen. Button clicks reach PageControl, which moves the item window
 * by one page and hands the new range or page number to whichever callback the owner set. After
 * loading data, the owner calls one of the PageWithLogic overloads to show or hide the Previous,
 * Next and first-page buttons and to write the page number. The Next limit depends on page_count,
 * which only the count-based overload sets.
 */
using UnityEngine;

using UnityEngine.UI;
using System;
public class Ctrl_Pagination
{
    public GameObject thisGameObject;
    Button leftBtn;
    Button rightBtn;
    /// <summary>
    /// start_num and end_num bound the current page's item range and shift together by data_count
    /// on each page step.
    /// </summary>
    public int start_num = 0;
    int isNextPreviou;
    public int end_num = 12;
    public int page_index =1;
    public int data_count = 12;
    public int count = 0;
    /// <summary>
    /// When true, Next advances even past page_count, for lists whose total is unknown.
    /// </summary>
    public bool isCount = false;
    /// <summary>
    /// Stays 0 until PageWithLogic(int) runs, so until then Next only advances when isCount is
    /// true.
    /// </summary>
    int page_count = 0;
    public delegate void ActionSearch(int start, int end);
    public ActionSearch action;
    public delegate void ActionSearchByIndex(int index);
    public ActionSearchByIndex actionByIndex;

    bool isControl = true;
    bool isShowOnlyOnePage = true;
    public GameObject previouGO;
    public GameObject pageIndexGO;
    public GameObject nextGO;
    public GameObject firstPage;
    public Ctrl_Pagination(GameObject parentGo)
    {
        InitThisGoForParentGo(parentGo, string.Empty, string.Empty);
    }

    #region 刷新层级关系 
    public Ctrl_Pagination(GameObject parentGo, string module, string listener, int count = 0)
    {
        // The stored count is not used to compute page_count; PageWithLogic(int) takes its own
        // count.
        this.count = count;
        InitThisGoForParentGo(parentGo, module, listener);
    }
    void InitThisGoForParentGo(GameObject parentGo, string module, string listener)
    {
        // The loaded object is deactivated before Instantiate, so the clone starts hidden until
        // PageWithLogic(int) finds more than one page.
        GameObject go = Resources.Load("PageCtrlPanel") as GameObject;
        go.SetActive(false);
        thisGameObject = GameObject.Instantiate(go);
        thisGameObject.transform.SetParent(parentGo.transform);
        thisGameObject.transform.localPosition = Vector3.zero;
        thisGameObject.transform.localRotation = Quaternion.identity;
        thisGameObject.transform.localScale = Vector3.one;

        previouGO = thisGameObject.transform.FindChild("Previou").gameObject;
        pageIndexGO = thisGameObject.transform.FindChild("Index/PageIndex").gameObject;
        nextGO = thisGameObject.transform.FindChild("Next").gameObject;
        firstPage = thisGameObject.transform.FindChild("FirstPage").gameObject;
        previouGO.GetComponent<PageCtrlButton>().module = module;
        nextGO.GetComponent<PageCtrlButton>().module = module;
        previouGO.GetComponent<PageCtrlButton>().listener = listener;
        nextGO.GetComponent<PageCtrlButton>().listener = listener;
        // Only the first-page button is wired to PageControl here; Previous and Next only receive
        // the module and listener strings.
        firstPage.GetComponent<PageCtrlButton>().actionPageHome += new PageCtrlButton.ActionPageGoHome(PageControl);
    }
    #endregion
    /// <summary>
    /// p is 0 for home, 1 for previous, 2 for next; any other value leaves the window unchanged but
    /// still fires the callback. Example with data_count 12: on page 2 the window is 12..24, and
    /// previous moves it to 0..12 on page 1.
    /// </summary>
    public void PageControl(int p)
    {
        try
        {
            switch (p)
            {
                case 0://home
                    start_num = 0;
                    end_num = data_count;
                    page_index = 1;
                    isNextPreviou = 0;
                    break;
                case 1://previou
                    if (page_index > 1)
                    {
                        start_num = start_num - data_count;
                        end_num = end_num - data_count;
                        page_index--;
                        isNextPreviou = 1;
                    }
                    
                    break;
                case 2://next
                    if (page_index < page_count || isCount)
                    {
                        start_num = start_num + data_count;
                        end_num = end_num + data_count;
                        page_index++;
                        isNextPreviou = 2;
                    }
                    break;
                default:
                    break;
            }
            // action takes priority; actionByIndex is called only when action is null, never both.
            if (action != null)
            {
                action(start_num, end_num);
            }
            else if (actionByIndex != null)
            {
                actionByIndex(page_index);
            }
            else
            {
                Debug.Log("传入的方法Action为空");
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "点击控件出错");
        }
    }

    /// <summary>
    /// For callers without a total count, flag alone decides whether Next is shown.
    /// </summary>
    public void PageWithLogic(bool flag)
    {
        if (page_index <= 1)
        {
            previouGO.SetActive(false);
        }
        else
        {
            previouGO.SetActive(true);
        }
        if (flag)
        {
            nextGO.SetActive(true);
        }
        else
        {
            nextGO.SetActive(false);
        }
        // The first-page button only appears from page 3, since on page 2 Previous already reaches
        // page 1.
        if (page_index<=2)
        {
            firstPage.SetActive(false);
        }
        else
        {
            firstPage.SetActive(true);
        }
        pageIndexGO.transform.FindChild("Text").GetComponent<Text>().text = page_index.ToString();
    }

    public void PageWithLogic(int count)
    {
        // Ceiling division: count 25 with data_count 12 gives 3 pages, 24 gives 2, 0 gives 0.
        page_count = (count % data_count == 0) ? count/data_count : count/data_count+1;
        // The whole bar is hidden when everything fits on one page or there is no data.
        if (page_count > 1)
        {
            thisGameObject.SetActive(true);
        }
        else
        {
            thisGameObject.SetActive(false);
        }
        if (page_index <= 1)
        {
            previouGO.SetActive(false);
        }
        else
        {
            previouGO.SetActive(true);
        }
        // Next is hidden on the last page, or whenever page_count is 0.
        if (page_index >= page_count)
        {
            nextGO.SetActive(false);
        }
        else
        {
            nextGO.SetActive(true);
        }
        if (page_index <= 2)
        {
            firstPage.SetActive(false);
        }
        else
        {
            firstPage.SetActive(true);
        }
        pageIndexGO.transform.FindChild("Text").GetComponent<Text>().text = page_index.ToString();
    }


}
