/*
 * Keeps one NetQueue per request type in a static table, hands out at most one request per type at
 * a time, and runs each request as a WWW download coroutine. Callers enqueue with AsyncRequest or
 * SyncRequest. A polling driver calls GetRequest and starts SendRequest, which waits for
 * completion or timeout, invokes m_over_callback, disposes the WWW and frees the type's queue.
 * Sync requests are also tracked in m_session_hash: m_result is non-null while the request runs
 * and is set to null when it finishes, which is how GetProgress and SyncRequest tell the two
 * states apart.
 */
using System;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Net {
	private static Dictionary<int, NetQueue> m_type_to_queue_hash = new Dictionary<int, NetQueue> ();

	/// <summary>
	/// Both tables are static, so constructing any instance wipes every pending queue and session.
	/// </summary>
	public Net(){
		ClearRequest ();
		m_session_hash.Clear ();
	}

	//同步请求
	private static Dictionary<int, NetParam> m_session_hash = new Dictionary<int, NetParam> ();

	#region 非阻塞
	public static int AsyncRequest(NetParam param) {
		AddRequest (param);
		return param.m_seq_num;
    }

    public static IEnumerator SyncRequest(NetParam param) {
        //添加请求
        bool ret = AddRequest(param);
        if (!ret) {
            yield break;
        }


        // Real time is used, so the 60-second limit ignores Time.timeScale. The session entry
        // appears only when SendRequest starts, so queue waiting counts toward the limit. The UI
        // mask is turned off whether the loop ends by completion or by the limit.
        float time = Time.realtimeSinceStartup;

        NotificationCenter.Instance.NotifyEvent(UIMaskEvents.UIMaskEventEnable, new ObjectParamArgs<bool>(true), true);

        while (!GetSessionOver(param.m_seq_num, true)) {
            if (Time.realtimeSinceStartup - time > 60) {
                break;
            }
            yield return null;
        }

        NotificationCenter.Instance.NotifyEvent(UIMaskEvents.UIMaskEventEnable, new ObjectParamArgs<bool>(false), true);
    }
	
#endregion

	#region 链接进度

	// 0-1
	public static float GetProgress(int seq_num){
		if (m_session_hash.ContainsKey(seq_num)) {
			if(m_session_hash[seq_num].m_result != null){
				return m_session_hash[seq_num].m_result.progress;
			}
			return 1;

		}
		return 0;		
	}

	/// <summary>
	/// With clear_code set, a finished session is removed, so a second call for the same number
	/// returns false.
	/// </summary>
	private static bool GetSessionOver(int seq_num, bool clear_code = true)
	{
		if (m_session_hash.ContainsKey(seq_num)) {
			NetParam param = m_session_hash[seq_num];
			if(param.m_result == null){
                if (clear_code)
                {
                    m_session_hash.Remove(seq_num);            
                }
				return true;
			}
			return false;
    
		}else {
			return false;
		}
	}

	private static int SetSession(NetParam param)
	{
		if (m_session_hash.ContainsKey (param.m_seq_num)) {
			m_session_hash.Remove(param.m_seq_num);
		}
		m_session_hash.Add (param.m_seq_num, param);
		return 0;
	}
	#endregion

	#region SendRequest
	public static IEnumerator SendRequest(NetParam param) {

		float begin_time = Time.realtimeSinceStartup;
		float curr_time = begin_time;
		bool is_time_out = false;
		WWW www = null;

		if (!string.IsNullOrEmpty (param.m_url)) {
			www = new WWW (param.m_url);
			param.m_result = www;
			if (param.m_sync) {
				SetSession(param);
			}

			// Polls once per frame. The timeout compares real seconds against param.m_time_out,
			// which defaults to 15.
			while(!www.isDone && !is_time_out){
				curr_time = Time.realtimeSinceStartup;
				// Timing out stops the wait; the WWW is disposed, which aborts it, once the
				// callback has run.
				if(curr_time - begin_time > param.m_time_out){
					Debug.logger.LogError("mylog", "async request time out, cost: " + (curr_time - begin_time));
					is_time_out = true;
				}

				yield return null;
		
			}

			// Both an error and a timeout are recorded, and NetOverCallBack turns either into
			// NET_ERROR. Only sync requests show a message box.
			if(www.error != null || is_time_out){
                if (param.m_sync)
                {
                    KOFHelperFunction.ShowMessageBox(" 网络异常， 请重试.");
                }
				if(www.error != null){
					param.m_error = www.error;
				}
				if(is_time_out){
					param.m_is_time_out = is_time_out;
				}
			}else{
				param.m_result = www;
				yield return new WaitForSeconds(0.01f);
			}
		}else{
			Debug.logger.LogError("mylog", "[Net error]: request_url null or empty");
			param.m_error = "request url empty.";
		}

		param.m_time_cost = Time.realtimeSinceStartup - begin_time;

		// finish http request, set the callback;
		if (param.m_over_callback != null) {
			// The callback runs before Dispose because DataManager.LoadData reads
			// param.m_result.text.
			param.m_over_callback(param);
		}
		if (www != null) {
			www.Dispose();
		}
		// Clears the type's in-flight flag so the next drain can dispatch another request of the
		// same type.
		SetCanRequest(param);
		if(param.m_sync){
			// Setting m_result to null and storing the entry again is the completion signal that
			// GetSessionOver polls.
			param.m_result = null;
			SetSession(param);

		}
		
	}
	#endregion

	#region NetQueue

	/// <summary>
	/// Returns the head of the first queue, in Dictionary enumeration order, that is idle and
	/// non-empty; returns null when none is.
	/// </summary>
	public static NetParam GetRequest(){
		foreach (var map_item in m_type_to_queue_hash) {
			if(map_item.Value.CanRequest()){
				return map_item.Value.GetRequest();
			}
		}
		return null;
	}

	/// <summary>
	/// When a queue already exists, abandon_other empties it, while otherwise only pending requests
	/// marked m_can_abandon are dropped. Each dropped request gets its m_abandon_callback. Emptying
	/// also resets the in-flight flag, so the next drain may dispatch this type again while an
	/// earlier send is still running.
	/// </summary>
	static bool AddRequest(NetParam param)
	{
		int type = param.m_request_type;
		// has add this type queue
		if (m_type_to_queue_hash.ContainsKey (type)) {
			if(param.m_abandon_other){
				List<NetParam> remove_list = m_type_to_queue_hash[type].ClearRequest();
				for (int i = 0; i < remove_list.Count; i++) {
					if(remove_list[i].m_abandon_callback != null){
						remove_list[i].m_abandon_callback(remove_list[i]);
					}
				}
			}else{
				List<NetParam> remove_list = m_type_to_queue_hash[type].ClearAbandonRequest();
				for (int i = 0; i < remove_list.Count; i++) {
					if(remove_list[i].m_abandon_callback != null){
						remove_list[i].m_abandon_callback(remove_list[i]);
					}
				}
			}
			bool ret = m_type_to_queue_hash[type].AddRequest(param);
			// A rejected request gets its own abandon callback, and the false result makes
			// SyncRequest return without waiting.
			if(ret == false && param.m_abandon_callback != null){
				param.m_abandon_callback(param);
				return false;
			}
		}else{
			// The first request of a type creates its queue and is accepted with no abandon
			// checks.
			NetQueue queue = new NetQueue();
			queue.AddRequest(param);
			m_type_to_queue_hash.Add(type, queue);
		}
        return true;
	}

	static void SetCanRequest(NetParam param)
	{
		int type = param.m_request_type;
		// has add this type queue
		if (m_type_to_queue_hash.ContainsKey (type)) {
			m_type_to_queue_hash[type].SetCanRequest();
		} 
	}

	static void ClearRequest()
	{
		m_type_to_queue_hash.Clear ();
	}

	static int GetRequestNum(NetParam param)
	{
		return m_type_to_queue_hash[param.m_request_type].RequestNum();
	}
	#endregion

	/// <summary>
	/// Strips tabs, line feeds and carriage returns, so "{\n\t\"a\":1\r\n}" becomes "{\"a\":1}".
	/// </summary>
	public static string ReplaceJsonData (string json)
	{
		json = json.Replace ("\t", string.Empty);
		json = json.Replace ("\n", string.Empty);
		json = json.Replace ("\r", string.Empty);

		return json;
	}
}
