/*
 * A MonoBehaviour singleton that forwards request calls to NetProtoBase. Every fifth frame it
 * drains Net's per-type queues and starts one SendRequest coroutine for each request that Net
 * hands out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JALTETECNetManager : UnitySingleton<JALTETECNetManager> {

	private NetParam m_net_request;

    public int AsyncRequest(NetParam param) {
        return NetProtoBase.AsyncRequest(param);
    }

    public IEnumerator SyncRequest(NetParam param) {
        yield return StartCoroutine(NetProtoBase.SyncRequest(param));
    }

	// value between 0 and 1
	public float GetProgress(int seq_num){
		return NetProtoBase.GetProgress (seq_num);
	}

    public int GetErrCode(NetParam param, bool clear = true) {
        return NetProtoBase.GetErrCode(param, clear);
    }


	private void StopRequest(){
		StopAllCoroutines ();
	}
	
	void Update () {
		if (Time.frameCount % 5 == 0) {
			NetRequest ();
		}
	}

	private void NetRequest () {
		m_net_request = Net.GetRequest ();

		// The loop ends because each queue that gives out a request marks itself in flight, so a
		// single drain dispatches at most one request per type.
		while (m_net_request != null) {
			StartCoroutine (Net.SendRequest (m_net_request));
			m_net_request = Net.GetRequest ();
		}
	}
}
