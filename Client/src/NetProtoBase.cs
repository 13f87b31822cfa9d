/*
 * Connects requests to Net and DataManager. It builds each URL with ToUrl, installs
 * NetOverCallBack as the completion hook, and turns outcomes into one error code: 0 for success,
 * NET_ERROR for transport failures and malformed replies, or the server's positive err. For sync
 * requests the code is also stored per sequence number for GetErrCode. The constructor clears that
 * shared table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetProtoBase {
	public NetProtoBase(){
		s_session_err_code.Clear ();
	}

	public static string m_sync_err_action = "action_sync_request_err";
	public static string m_sync_suc_action = "action_sync_request_suc";
	public static string m_net_suc_action = "action_request_suc";
	public static string m_net_err_action = "action_request_err";
	public static string m_net_request_start = "action_request_start";

	//errorcode
	public static int NET_ERROR = 10000;

	private static Dictionary<int, int> s_session_err_code = new Dictionary<int, int>();

	private static Hashtable s_param = new Hashtable ();

	public static int m_last_net_cost = 0;

	#region interface

	public static void UnInit(){
		
	}

    public static int AsyncRequest(NetParam param) {
        param.m_url = ToUrl(param);
        param.m_over_callback = NetOverCallBack;

        // An empty URL skips queueing, yet the sequence number is still returned.
        if (!string.IsNullOrEmpty(param.m_url)) {
            Hashtable param_table = new Hashtable();
            param_table.Add("net_param", param);
            Net.AsyncRequest(param);

        }
        return param.m_seq_num;
    }

    public static IEnumerator SyncRequest(NetParam param, bool set_mask = true) {
        param.m_url = ToUrl(param);
        param.m_over_callback = NetOverCallBack;
        param.m_sync = true;

        if (!string.IsNullOrEmpty(param.m_url)) {
            Hashtable new_param = new Hashtable();
            new_param.Add("net_param", param);
            yield return UnitySingleton<KOFNetManager>.Instance.StartCoroutine(Net.SyncRequest(param));
        }

    }

	public static float GetProgress(int seq_num){
		return Net.GetProgress (seq_num);
	}
	#endregion

	#region private function
	//回调
	static void NetOverCallBack(NetParam param) {
		// The cost is stored in milliseconds; for example, m_time_cost 0.25 becomes 250.
		m_last_net_cost = (int)(param.m_time_cost * 1000);
		int err = 0;


		if (param.m_error != null || param.m_is_time_out) {
			err = NET_ERROR;
		}else{
			err = LoadData (param);
		}

		param.m_err_code = err;
		// The success callback runs only for code 0; anything else goes to the fail callback.
		if (err == 0) {
			if(param.m_suc_callback != null){
				param.m_suc_callback(param);
			}
		} else {
			if(param.m_fail_callback != null){
				param.m_fail_callback(param);
			}
		}

		if (param.m_sync) {
			SetErrCode(param.m_seq_num, err);
			if(err != 0)
			{
				Hashtable err_param = new Hashtable();
				err_param.Add("err_code", err);
			}else{
				Hashtable suc_param = new Hashtable();
                suc_param.Add("net_param", param);
			}

		}
	
	}

	static string ToUrl(NetParam param) {
		return param.ToUrl ();
	}

	static int LoadData(NetParam param) {
		int err = Singleton<DataManager>.Instance.LoadData (param);
		// Negative DataManager results collapse into NET_ERROR: -2 becomes 10000, while a server
		// err of 5 passes through as 5.
		if(err != 0 && err < 0)//错误代码
		{
			err = NET_ERROR;
		}
		return err;
	}

	public static void SetErrCode(int seq_num, int err_code)
	{
        if (s_session_err_code.ContainsKey(seq_num))
        {
            s_session_err_code.Remove(seq_num);
        }
        s_session_err_code.Add(seq_num, err_code);
	}

	public static int GetErrCode(NetParam param, bool clear = true)
	{
		// Returns -1 when no code is stored. With clear set, a second read also returns -1.
		if (s_session_err_code.ContainsKey (param.m_seq_num)) {
			int err = s_session_err_code[param.m_seq_num];
            if (clear)
            {
                s_session_err_code.Remove(param.m_seq_num);           
            }
			return err;
		} else {
			return -1;
		}
	}
	#endregion

	public static int GetLastNetCost(){
		return m_last_net_cost;
	}
}
