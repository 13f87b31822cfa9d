/*
 * Shows a status bar of SIM operators with their signal, the battery level and charging state, the
 * clock and the Wi-Fi strength, all read from the shared NetWorkModel. Awake caches the text
 * fields, starts repeating clock and Wi-Fi refreshes, and subscribes to model notifications. Start
 * then asks the model for network data, and the ReceiveNetWorkAllInfo notification calls
 * FillNetWorkUIInfo. Battery, charging and signal events each redraw only their own part from the
 * model's latest NetWorkInfo, and OnDestroy removes the same handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NetWorkUILogic : MonoBehaviour {

    /// <summary>
    /// Signal bars per SIM; a strength is divided by 20 to get how many of these are lit.
    /// </summary>
    static readonly int MAXSINGALSTEP = 5;
    /// <summary>
    /// Number of operator slots whose visibility is set from the SIM count.
    /// </summary>
    static readonly int MAXSIMCARDNUMS = 2;
    private Transform mCacheTransform = null;
    private NetWorkModel mNetWorkModel = null;

    private Text operator1Name;
    private Text operator1NetStrength;
    private Text operator2Name;
    private Text operator2NetStrength;
    private Text batteryText;
    private Text timeNow;

    void Awake() {
        mCacheTransform = this.transform;
        operator1Name = mCacheTransform.FindChild("NetWorkPanel/operator1/Text").gameObject.GetComponent<Text>();
        operator1NetStrength = mCacheTransform.FindChild("NetWorkPanel/operator1/NetStrength").GetComponent<Text>();
        operator2Name = mCacheTransform.FindChild("NetWorkPanel/operator2/Text").gameObject.GetComponent<Text>();
        operator2NetStrength = mCacheTransform.FindChild("NetWorkPanel/operator2/NetStrength").GetComponent<Text>();
        batteryText = mCacheTransform.FindChild("NetWorkPanel/Battery/Image/Text").gameObject.GetComponent<Text>();
        timeNow = mCacheTransform.FindChild("NetWorkPanel/Battery/Text").gameObject.GetComponent<Text>();
        mNetWorkModel = NetModelManager.Instance.GetOneModel<NetWorkModel>();
        // The clock is redrawn at once and then every 60 seconds, and the Wi-Fi bars at once and
        // then every 30 seconds; both are invoked by method name.
        InvokeRepeating("ChangeTime", 0f, 60f);
        InvokeRepeating("ChangeWifiStrength", 0f, 30f);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveNetWorkAllInfo, ReceiveNetWorkAllInfo);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveBatteryChange, ReceiveBatteryChange);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveChargeing, ReceiveCharge);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveNoChargeing, ReceiveNoCharge);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ReceiveSingalChange, ReceiveSingalChange);
    }

    void Start() {
        if (mNetWorkModel != null)
        {
            // Handlers are already registered in Awake, so the notification that answers this
            // request can be received.
            mNetWorkModel.RequestNetWork();
        }
    }
    void OnDestroy() {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveNetWorkAllInfo, ReceiveNetWorkAllInfo);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveBatteryChange, ReceiveBatteryChange);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveChargeing, ReceiveCharge);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveNoChargeing, ReceiveNoCharge);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ReceiveSingalChange, ReceiveSingalChange);
    }

    void FillNetWorkUIInfo() {
        if (mNetWorkModel == null)
            return;
        NetWorkInfo tNetInfo = mNetWorkModel.GetNetWorkInfo();
        if (tNetInfo == null)
            return;
        ChangeSimcardState();
        // A battery reported before the bar opened shows at once.
        if (tNetInfo.battery != null) {
            // Writes the percentage text and also runs ChangeBatteryState, so the next call
            // repeats the colour and sprite update.
            ReceiveBatteryChange(null, null);
            ChangeBatteryState();
        }
    }

    void ChangeSimcardState() {
        if (mNetWorkModel == null)
            return;
        NetWorkInfo tNetInfo = mNetWorkModel.GetNetWorkInfo();
        if (tNetInfo == null)
            return;        
        if (tNetInfo.simInfos == null)
            return;
        int tSimInfoCount = tNetInfo.simInfos.Length;
        // Slots beyond the reported count are hidden: a single SIM shows operator1 and hides
        // operator2.
        for(int i = 0; i < MAXSIMCARDNUMS; i++) {
            KOFHelperFunction.SetVisible(mCacheTransform, "NetWorkPanel/operator" + (i+1), i < tSimInfoCount);
        }
        for (int i = 0; i < tSimInfoCount; i++) {
            SIMInfo tSimInfo = tNetInfo.simInfos[i];
            KOFHelperFunction.ChangeTextContent(mCacheTransform, "NetWorkPanel/operator" + (i+1) + "/Text", tSimInfo.operatorEname);
            KOFHelperFunction.ChangeTextContent(mCacheTransform, "NetWorkPanel/operator" + (i+1) + "/NetStrength", tSimInfo.netWorkType);
        }
    }

    void ChangeBatteryState() {
        NetWorkInfo tNetInfo = mNetWorkModel.GetNetWorkInfo();
        if (tNetInfo == null)
            return;
        int tPowerNumber = 0;
        // An unparsable or null battery string leaves 0, which counts as low.
        int.TryParse(tNetInfo.battery, out tPowerNumber);
        if (!tNetInfo.isCharge) {
            // Without charging, above 15 percent is white and 15 or less is red; while charging
            // the colour is always white.
            if(tPowerNumber > 15)
                KOFHelperFunction.ChangeButtonColor(mCacheTransform, "NetWorkPanel/Battery/Image", Color.white);
            else
                KOFHelperFunction.ChangeButtonColor(mCacheTransform, "NetWorkPanel/Battery/Image", Color.red);
        } else {
            KOFHelperFunction.ChangeButtonColor(mCacheTransform, "NetWorkPanel/Battery/Image", Color.white);
        }
        // The charging sprite and the Lighting icon both follow isCharge, turning on and off with
        // it.
        KOFHelperFunction.ChangeButtonSprite(mCacheTransform, "NetWorkPanel/Battery/Image", tNetInfo.isCharge);
        KOFHelperFunction.SetVisible(mCacheTransform, "NetWorkPanel/Battery/Image/Lighting", tNetInfo.isCharge);
    }

    void ChangeSingalStrength(string singalStrength, string path) {
        int tStrength = 0;
        int.TryParse(singalStrength, out tStrength);
        // Integer division: "75" gives 3, so Image0 to Image2 show and Image3 and Image4 hide;
        // "100" lights all five, and non-numeric input hides all of them.
        int tSingalStrength = tStrength / 20;
        for (int i = 0; i < MAXSINGALSTEP; i++) {
            KOFHelperFunction.SetVisible(mCacheTransform, path + "/NetStrength/Image" + i, i < tSingalStrength);
        }
    }

    void ChangeTime() {
        if (timeNow != null) {
            // The "t" format is the short time pattern of the current culture.
            timeNow.text = DateTime.Now.ToString("t");
        }
    }

    void ChangeWifiStrength() {
        if (mNetWorkModel == null)
            return;
        mNetWorkModel.GetWifiInfo();

        NetWorkInfo tNetInfo = mNetWorkModel.GetNetWorkInfo();
        if (tNetInfo == null)
            return;
        // The loop starts at 1, so only wifi2 to wifi5 are coloured: a strength of 65 gives 3,
        // making wifi2 and wifi3 white and wifi4 and wifi5 gray.
        int tSingalStrength = tNetInfo.wifiStrength / 20;
        for (int i = 1; i < MAXSINGALSTEP; i++) {
            KOFHelperFunction.ChangeButtonColor(mCacheTransform, "NetWorkPanel/Wifi/wifi" + (i+1), i < tSingalStrength? Color.white : Color.gray);
        }
    }

    void ReceiveNetWorkAllInfo(object sender, System.EventArgs e) {
        // Unity reports a destroyed component as null, so late notifications are dropped.
        if (this == null)
            return;
        FillNetWorkUIInfo();
    }

    void ReceiveBatteryChange(object sender, System.EventArgs e) {
        if (this == null)
            return;
        // The battery group is made visible on each battery report.
        KOFHelperFunction.SetVisible(mCacheTransform, "NetWorkPanel/Battery", true);
        NetWorkInfo tNetInfo = mNetWorkModel.GetNetWorkInfo();
        batteryText.text = string.Format("{0}%", tNetInfo.battery);
        ChangeBatteryState();
    }
    /// <summary>
    /// Charging start and stop both only redraw the battery colour and icons from the model.
    /// </summary>
    void ReceiveCharge(object obj, System.EventArgs args) {
        if (this == null)
            return;
        ChangeBatteryState();
    }

    void ReceiveNoCharge(object obj, System.EventArgs args) {
        if (this == null)
            return;
        ChangeBatteryState();
    }

    void ReceiveSingalChange(object obj, System.EventArgs args) {
        if (this == null)
            return;
        if (mNetWorkModel == null)
            return;
        NetWorkInfo tNetInfo = mNetWorkModel.GetNetWorkInfo();
        if (tNetInfo == null)
            return;
        if (tNetInfo.simInfos == null)
            return;
        int tLen = tNetInfo.simInfos.Length;
        // Bars are redrawn for every reported SIM, with operator paths numbered from 1.
        for (int i = 0; i < tLen; i++) {
            SIMInfo tSimInfo = tNetInfo.simInfos[i];
            ChangeSingalStrength(tSimInfo.signalStrength, "NetWorkPanel/operator" + (i+1));
        }
    }
}
