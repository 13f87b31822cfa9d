/*
 * Page buttons that either call a go-home delegate with index 0 or post a PageCtrl notification
 * under the event name in listener, with true for Next and false for Previous. PageCtrlPanelLogic
 * writes module on the Previous and Next instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageCtrlButton : MonoBehaviour {

    public delegate void ActionPageCtrl(int star,int end,int pageCount);
    public delegate void ActionPageGoHome(int index);

    public ActionPageCtrl action;
    public ActionPageGoHome actionPageHome;

    public string receiveSwitchStr = "ReceiveSwitchVideoForPage";
    public string module ="Video";

    public string listener = "ReceiveSwitchVideoForPage";
    public string listenerGoHome = string.Empty;


    void Start () {
       
    }

    public void FirstOnClick()
    {
        if (actionPageHome != null)
            actionPageHome(0);
    }
	public void PreviouOnClick () {
        NotificationCenter.Instance.NotifyEvent(listener, new PageCtrl(false),true);
    }

    public void NextOnClick()
    {
        NotificationCenter.Instance.NotifyEvent(listener, new PageCtrl(true), true);
    }
}
