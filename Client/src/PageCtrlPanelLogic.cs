/*
 * Shows or hides the Previous, Next, FirstPage and page-number controls from HasMoreFlag
 * notifications. It also passes the app type to the module field of the Previous and Next buttons.
 * Handlers are registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageCtrlPanelLogic : MonoBehaviour {

    private GameObject btnPreviou;
    private GameObject btnPageIndex;
    private GameObject btnNext;
    private GameObject btnFirstPage;

    public int index = 1;

    public string thisReceiveStr = "ReceivePageCtrl";
    public string receiveSwitchStr = "ReceiveSwitchVideoForPage";

    private HasMoreFlag hasMoreFlag;

    void Awake()
    {
        btnPreviou = transform.FindChild("Previou").gameObject;
        btnPageIndex = transform.FindChild("Index/PageIndex").gameObject;
        btnNext = transform.FindChild("Next").gameObject;
        btnFirstPage = transform.FindChild("FirstPage").gameObject;
        // Subscribes under the current value of thisReceiveStr; OnDestroy removes the handler
        // using the same field, so that value must stay the same after Awake.
        NotificationCenter.Instance.AddEventHandler(thisReceiveStr, ReceivePageCtrl);
        NotificationCenter.Instance.AddEventHandler(EventEnums.AppTypesName, GetAppTypesName);
    }

    void GetAppTypesName(object sender,System.EventArgs e)
    {
        // A direct cast, so arguments of another EventArgs type throw InvalidCastException.
        AppType appType = (AppType)e;
        string module = appType.type;
        btnPreviou.GetComponent<PageCtrlButton>().module = module;
        btnNext.GetComponent<PageCtrlButton>().module = module;
    }

    void Start () {

    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(thisReceiveStr, ReceivePageCtrl);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.AppTypesName, GetAppTypesName);
    }

    void ReceivePageCtrl(object sender, System.EventArgs e)
    {
        hasMoreFlag = (HasMoreFlag)e;

        if (hasMoreFlag != null)
        {
            if (hasMoreFlag.flag)
            {
                btnNext.gameObject.SetActive(true);
                btnFirstPage.gameObject.SetActive(true);
            }
            else
            {
                btnNext.gameObject.SetActive(false);
                btnFirstPage.gameObject.SetActive(false);
            }

            // This check runs after the flag check and alone decides FirstPage. With flag true and
            // index 1, Previous, FirstPage and the page number are hidden but Next shows. With
            // flag false and index 3, Next is hidden and Previous, FirstPage and "3" show.
            if (hasMoreFlag.index <= 1)
            {
                btnPreviou.gameObject.SetActive(false);
                btnFirstPage.gameObject.SetActive(false);
            }
            else
            {
                btnPreviou.gameObject.SetActive(true);
                btnFirstPage.gameObject.SetActive(true);
            }

            if (hasMoreFlag.flag == true && hasMoreFlag.index <= 1)
            {
                btnPageIndex.gameObject.SetActive(false);
            }
            else
            {
                btnPageIndex.gameObject.SetActive(true);
            }
            
            btnPageIndex.transform.FindChild("Text").GetComponent<Text>().text = hasMoreFlag.index.ToString();
        }
        else
        {
            // A null argument hides all three navigation buttons and leaves the page number as it
            // was.
            btnNext.gameObject.SetActive(false);
            btnPreviou.gameObject.SetActive(false);
            btnFirstPage.gameObject.SetActive(false);
        }
    }

  
    void Update () {
	
	}
}
