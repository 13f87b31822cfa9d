/*
 * onTarget shows a button's "Background/Enter" child only when its moduleType differs from the
 * type most recently broadcast through ReceiveButtonIsShow. outTarget always hides that child.
 */
using UnityEngine;
using System;
using KOFSDK;
/// <summary>
/// 点击后按钮Effect管理类
/// </summary>
public class ButtonEffectMng : MonoBehaviour
{
    //模块类型标记
    public string moduleType;

    /// <summary>
    /// Last broadcast type. It stays null until the first event, so before then a non-null
    /// moduleType shows Enter.
    /// </summary>
    private string receivedType;
    void Awake()
    {
        // OnDestroy removes the handler again.
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveButtonIsShow, ReceiveIsSelectGoByType);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveButtonIsShow, ReceiveIsSelectGoByType);
    }

    private void ReceiveIsSelectGoByType(object sender,EventArgs e)
    {
        AppType obj = (AppType)e;
        receivedType = obj.type;
    }
    /// <summary>
    /// 按钮状态判定
    /// </summary>
    public void onTarget()
    {
        // Example: moduleType "game" with receivedType "game" hides Enter, while a received
        // "video" shows it.
        if (moduleType== receivedType)
        {
            this.transform.FindChild("Background/Enter").gameObject.SetActive(false);
        }
        else
        {
            this.transform.FindChild("Background/Enter").gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// 离开
    /// </summary>
    public void outTarget()
    {
        this.transform.FindChild("Background/Enter").gameObject.SetActive(false);
    }

}
