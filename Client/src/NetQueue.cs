/*
 * Holds the pending requests of one type in FIFO order, plus a flag marking that one request is in
 * flight. CanRequest is true only when the flag is clear and the list is non-empty. GetRequest
 * sets the flag and pops the head, and SetCanRequest clears the flag after the send completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetQueue
{
	bool m_has_request;
	BetterList<NetParam> m_request_list = new BetterList<NetParam>();
	
	public void RemoveTypeOfRequest(int type) {
		for (int i = 0; i < m_request_list.size; ++i) {
			if(m_request_list[i].m_request_type == type){
				// After RemoveAt the next element shifts into index i, so i is stepped back to
				// check it.
				m_request_list.RemoveAt(i);
				i --;
			}
		}
	}
	
	public bool AddRequest(NetParam param)
	{
		// A request marked m_can_abandon is refused while anything is pending or in flight; other
		// requests are always appended.
		if (m_request_list.size > 0 || m_has_request) {
			if(param.m_can_abandon){
				return false;
			}
		}
		
		m_request_list.Add (param);
		return true;
	}
	
	public NetParam GetRequest()
	{
		m_has_request = true;
		// Expects a non-empty list, which callers ensure through CanRequest.
		NetParam ret = m_request_list [0];
		m_request_list.RemoveAt (0);
		return ret;
	}

	public bool CanRequest()
	{
		// if has never request and request list is not empty
		if (! m_has_request && m_request_list.size > 0) {
			return true;
		} else {
			return false;
		}
	}

	public List<NetParam> ClearRequest()
	{
		List<NetParam> remove_list = new List<NetParam>();
		for (int i = 0; i < m_request_list.size; i++) {
			remove_list.Add(m_request_list[i]);
		}
		m_request_list.Clear ();
		m_has_request = false;
		return remove_list;
	}

	public List<NetParam> ClearAbandonRequest()
	{
		List<NetParam> remove_list = new List<NetParam>();
		// The index advances only when nothing is removed, so elements shifting into place are not
		// skipped.
		for (int i = 0; i < m_request_list.size;) {
			if(m_request_list[i].m_can_abandon){
				remove_list.Add(m_request_list[i]);
				m_request_list.RemoveAt(i);
			}else{
				i ++;
			}
		}
		return remove_list;
	}

	public BetterList<NetParam> GetAllRequest()
	{
		return m_request_list;
	}


	public void SetCanRequest()
	{
		m_has_request = false;
	}

	public int RequestNum()
	{
		return m_request_list.size;
	}

}
