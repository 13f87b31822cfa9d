/*
 * Parses the JSON responses of finished requests and stores the outcome by sequence number: the
 * body string on success, or the server's errmsg on failure. NetProtoBase calls LoadData when a
 * download ends. Callers then read the stored text once with GetNetParamReceive or
 * GetNetParamErrMsg, and each of these removes the entry as it reads it.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public class DataManager : Singleton<DataManager>
{
	private Dictionary<long, string> mNetReceiveResult;
	private Dictionary<long, string> mNetReceiveErrMsg;
	public DataManager ()
	{
		mNetReceiveResult = new Dictionary<long, string> ();
		 mNetReceiveErrMsg = new Dictionary<long, string> ();
	}

	public int LoadData (NetParam param)
	{
		int err = -3;
		string errmsg = string.Empty;

		//清理错误队列
		if (mNetReceiveResult.ContainsKey (param.m_seq_num)) {
			mNetReceiveResult.Remove (param.m_seq_num);
		}

		if (mNetReceiveErrMsg.ContainsKey (param.m_seq_num)) {
			mNetReceiveErrMsg.Remove (param.m_seq_num);
		}

		string result = param.m_result.text;
		if (string.IsNullOrEmpty (result) || result == null) {
			return -10000; //其他错误
		}

		// The top-level JSON must be an object, and 'body' and 'err' are both required even on
		// failure. For example, {"err":0,"body":{...}} stores the body text and returns 0, while
		// {"err":3,"errmsg":"x","body":1} stores "x" and returns 3.
		JsonObject json_result = (JsonObject)SimpleJson.SimpleJson.DeserializeObject (result);

		if (!json_result.ContainsKey ("body")) {
			return -2; //没有返回数据
		}

		if (!json_result.ContainsKey ("err")) {
			return -1; //没有正确的返回err
		}

		err = int.Parse (json_result ["err"].ToString ());
		if (err != 0) {
			if (!json_result.ContainsKey ("errmsg")) {
				return -4; //服务器给的不规范
			}
			errmsg = json_result ["errmsg"].ToString ();
			mNetReceiveErrMsg.Add (param.m_seq_num, errmsg);
		} else {
			string body = json_result ["body"].ToString ();
			mNetReceiveResult.Add (param.m_seq_num, body);
		}
		return err;
	}

	public void NetSucCallBack(object sender, EventArgs args, ref bool intercept){
	}

	public void NetErrCallBack(object sender, EventArgs args, ref bool intercept){
	}

	public string GetNetParamReceive(NetParam param)
	{
		if (mNetReceiveResult.ContainsKey (param.m_seq_num)) {
			string result = mNetReceiveResult [param.m_seq_num];
			mNetReceiveResult.Remove (param.m_seq_num);
			return result;
		}
		return string.Empty;
	}

	public string GetNetParamErrMsg(NetParam param)
	{
		if (mNetReceiveErrMsg.ContainsKey (param.m_seq_num)) {
			string result = mNetReceiveErrMsg [param.m_seq_num];
			mNetReceiveErrMsg.Remove (param.m_seq_num);
			return result;
		}
		return null;
	}
}
