/*
 * Plain data holders for device status: battery, charging, flight mode, Wi-Fi and data state in
 * NetWorkInfo, and each card's operator names, signal strengths and network type in SIMInfo.
 */
using UnityEngine;

public class NetWorkInfo 
{

    public string battery;
    public bool isCharge;
    public bool isFlight;
	public bool isWifi;
    public int wifiStrength;
    public string dataSystem;
    public SIMInfo[] simInfos;
    public SIMInfo primarySIM;
    public SIMInfo dataPrimarySIM;
}

public class SIMInfo
{
    public string operatorAbb;
    public string operatorEname;
    public string operatorCname;
    public string signalStrength;
    /// <summary>
    /// 1 is telephony 3 is wlan
    /// </summary>
    public string netWorkType;
    public string mobileDataStrength;
    /// <summary>
    /// 卡片是否可以通信
    /// </summary>
    public bool simActive;
}
