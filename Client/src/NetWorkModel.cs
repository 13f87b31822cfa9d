/*
 * Collects device status from an Android plugin and from battery and charging callbacks into one
 * shared NetWorkInfo, and announces each change through a NotificationCenter event. RequestNetWork
 * builds the single SIM entry that signal-strength updates later write into. Battery callbacks
 * read the charging flag set by ReceiveCharge and ReceiveNotCharge, so the order of those messages
 * decides whether the low-battery box appears.
 */
using UnityEngine;

public class NetWorkModel : MonoBehaviour {

	private NetWorkInfo netWorkInfo = new NetWorkInfo();

	public void RequestNetWork( ){
	    SIMInfo sim = new SIMInfo();
		// An AndroidJavaException from a plugin call is logged and the method carries on, so the
		// SIM entry keeps whatever it had been given and the event still fires.
		try {
			if (KOFMain.LauncherNetWorkPlugin != null) {
				netWorkInfo.wifiStrength = KOFMain.LauncherNetWorkPlugin.Call<int>("getWifiRssi",KOFMain.MainActivity);
				sim.netWorkType = KOFMain.LauncherNetWorkPlugin.Call<string>("getNetworkType",KOFMain.MainActivity);
				sim.operatorEname = KOFMain.LauncherNetWorkPlugin.Call<string>("unityGetOperators",KOFMain.MainActivity);
			}
		}catch(AndroidJavaException ex){
			KofEngine.KOFDebug.LogError (ex.ToString ());
		}

		netWorkInfo.simInfos = new SIMInfo[]{sim};
		netWorkInfo.primarySIM = sim;

		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveNetWorkAllInfo, null, false);
	}
	
	public NetWorkInfo GetNetWorkInfo(){
		if (netWorkInfo == null) {
			return null;		
		} 

		return netWorkInfo;
	}

    public void ReceiveGetBatteryInfo(string data ){
		netWorkInfo.battery = data;
		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveBatteryChange, null, false);
		if (!netWorkInfo.isCharge) {
						int bat = 0;
						// TryParse leaves bat at 0 when the text is not a number, and 0 counts as
						// low; "14" opens the box, "15" does not.
						int.TryParse (netWorkInfo.battery, out bat);
						if (bat < 15) {
								var wg = KOFWindowManage.Instance.OpenMessageBox (UIPathEnum.MessageBox, Localization.Get ("BatteryLowContent"), null);
								if (wg != null && Camera.main != null && Cardboard.SDK != null) {
										// Places the box two units in front of the main camera and
										// turns it with the head rotation, so it sits in view.
										wg.GetComponent<RectTransform> ().anchoredPosition3D = Camera.main.transform.position + Camera.main.transform.forward * 2;
										wg.transform.rotation = Cardboard.SDK.HeadRotation;
								}
						}
				} 
	}

	public void ReceiveCharge( ){
		netWorkInfo.isCharge = true;
		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveChargeing, null, false);
	}

	public void ReceiveNotCharge( ){
		netWorkInfo.isCharge = false;
		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveNoChargeing, null, false);
	}

	public void ReceiveSingalStrengths( string  signalStrength ){
		if (netWorkInfo == null) {
			return ;
		}
		
		if (netWorkInfo.simInfos == null) {
			return ;
		}

		netWorkInfo.simInfos [0].signalStrength = signalStrength;
		NotificationCenter.Instance.NotifyEvent (EventEnums.ReceiveSingalChange, null, false);
	}

	public void GetWifiInfo( ){
		netWorkInfo.isWifi = UnityEngine.Application.internetReachability  == NetworkReachability.ReachableViaLocalAreaNetwork;
		
		if (KOFMain.LauncherNetWorkPlugin != null) {
			netWorkInfo.wifiStrength = KOFMain.LauncherNetWorkPlugin.Call<int>("getWifiRssi",KOFMain.MainActivity);
		}
	}

}
