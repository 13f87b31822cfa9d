/*
 * Carries one HTTP request through the pipeline. It holds the settings filled in by Init and the
 * setters, the callbacks the pipeline invokes, and the result fields (m_result, m_error,
 * m_is_time_out, m_err_code, m_time_cost) that SendRequest and NetOverCallBack write. Subclasses
 * override ToUrl to build the address; the base returns an empty string, which keeps NetProtoBase
 * from queueing the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class NetParam {
	public string m_host;
	public string m_command;

	public int m_request_type;
	public bool m_can_abandon;
	public bool m_abandon_other;
	public Callback<NetParam> m_suc_callback;
	public Callback<NetParam> m_fail_callback;
	public Callback<NetParam> m_over_callback;
	public Callback<NetParam> m_abandon_callback;

	public string m_url;
	public  bool m_sync;
	public bool m_is_time_out;
	public string m_error;

	public WWW m_result;

	public int m_retry_time = 1;
	public float m_time_out = 15f;
	public int m_err_code;
	public float m_time_cost;
	public int m_seq_num;

	public int m_cur_page;

	public int m_is_login;

	static int m_static_seq_num = 0;

	public Hashtable m_params;

	public void Init(string host, string command, int request_type = 0, bool can_abandon = false, bool abandon_other = false)
	{
		m_host = host;
		m_can_abandon = can_abandon;
		m_abandon_other = abandon_other;
		m_command = command;
		m_request_type = request_type;
		m_params = new Hashtable ();
		// One static counter gives the numbers 1, 2, … 10000000, and the next Init reaches
		// 10000001 and resets to 0. Calling Init again also discards earlier params.
		m_static_seq_num ++;
		if (m_static_seq_num > 10000000){
			m_static_seq_num = 0;
		}
		m_seq_num = m_static_seq_num;
	}

	public void AddParam(object k, object v){
		if (m_params.ContainsKey (k)) {
			m_params.Remove(k);
		}
		m_params.Add (k, v);
	}

	public void SetIsLogin ()
	{
		m_is_login = 1;
	}

	public void SetRetryTimes (int retry)
	{
		m_retry_time = retry;
	}

	public void SetTimeOut (int time_out)
	{
		m_time_out = time_out;
	}

	public void SetCallBack (Callback<NetParam> suc, Callback<NetParam> fail)
	{
		m_suc_callback = suc;
		m_fail_callback = fail;
	}

	public virtual string ToUrl ()
	{
		return string.Empty;
	}
}
