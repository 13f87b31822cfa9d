/*
 * Wraps Unity's Debug logging so Log, LogError and LogWarning print only in the Windows player or
 * editor; on any other platform each call does nothing.
 */
using UnityEngine;

namespace KofEngine
{
	public static class KOFDebug  
	{
		/// <summary>
		/// The platform is checked again on every call; the result is not cached.
		/// </summary>
		static bool JudgeHasLog()
		{
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		
		public static void Log(string content)
		{
			
			if (JudgeHasLog() == true)
				Debug.Log(content);
		}
		
		public static void LogError(string content)
		{
			if (JudgeHasLog() == true)
				Debug.LogError(content);
		}
		
		
		public static void LogWarning(string content)
		{
			if (JudgeHasLog() == true)
				Debug.LogWarning(content);
		}
		
		
	}
	
}
