/*
 * Builds the request URL for NetParam. It takes the host, adds '?' if the host lacks one, adds an
 * optional prefix followed by '=', then base parameters and then each entry of m_params as
 * "&key=escaped value". The StringBuilders are static and shared by every instance, so each one is
 * reset before use and the string is taken before ToUrl returns.
 */
using System.Collections;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class ProjNetParam : NetParam {
	bool m_need_encryp = true;
	string m_encryp_prefix = string.Empty;

	public ProjNetParam(string host, string command = "", int request_type = 0, bool can_abandon = false, bool abandon_other = false){
		Init(host, command, request_type, can_abandon, abandon_other);
	}

	#region ToUrl 
	private static StringBuilder m_url_builder = new StringBuilder(ConstDefine.GET_PARAM_LENGTH);
	private static StringBuilder m_encry_builder = new StringBuilder(ConstDefine.GET_PARAM_LENGTH);
	private static StringBuilder m_out_builder = new StringBuilder(ConstDefine.GET_PARAM_LENGTH);
	private static StringBuilder m_out_builder_temp = new StringBuilder(ConstDefine.GET_PARAM_LENGTH);

	public override string ToUrl ()
	{

		if (m_host == string.Empty) {
			Debug.LogError("[NetParam error]: host empty.");
			return string.Empty;
		}

		m_url_builder.Length = 0;	
		
		//-------------------Host--------------------------
		m_url_builder.Append (m_host);
		// For host "api" with m_params {page:2}, the result is
		// "api?&__from=launcher&dt=…&version=…&lc=…&page=2".
		if (m_url_builder [m_url_builder.Length - 1] != '?') {
			m_url_builder.Append('?');
		}
		
		//-------------------encryp-----------------------
		if(! string.IsNullOrEmpty(m_encryp_prefix)) {
			m_url_builder.Append(m_encryp_prefix);
			m_url_builder.Append('=');
		}

		// get add on param
		m_encry_builder.Length = 0;
		AddBaseParam (m_encry_builder);
		m_out_builder.Length = 0;
		// Hashtable enumeration order is not insertion order, so the order of the extra parameters
		// in the query is unspecified.
		foreach (DictionaryEntry param in m_params) {
			m_encry_builder.Append ('&');
			m_encry_builder.Append (param.Key);
			m_encry_builder.Append ('=');
			m_encry_builder.Append (WWW.EscapeURL(param.Value.ToString()));
		}
			m_out_builder.Append(m_encry_builder);
		
		//-------------------param--------------------------

		m_url_builder.Append (m_out_builder);

		return m_url_builder.ToString ();
	}

	#endregion
	
	public void SetNeedEncryp(bool need_encryp){
		m_need_encryp = need_encryp;
	}
	
	public void SetEncrypPrefix(string prefix) {
		m_encryp_prefix = prefix;
	}

	void AddBaseParam(StringBuilder builder)
	{
		builder.Append ("&__from=launcher");
		// This is the same identifier that the editor device returns from GetMobileDt.
		builder.Append ("&dt=" + SystemInfo.deviceUniqueIdentifier);
		builder.Append ("&version=" + ConfigUtil.GetStringField (ConfigType.VERSION));
		builder.Append ("&lc=10000001");
	}

}
