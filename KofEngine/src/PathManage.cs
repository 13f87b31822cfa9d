using UnityEngine;

namespace KofEngine
{
	public static class PathManage
	{
		public static string GetBasePath(){
			
			switch (Application.platform) {
			case RuntimePlatform.WindowsPlayer:
				return Application.streamingAssetsPath + "/";
			case RuntimePlatform.Android:
				// Android uses the persistent data folder here, not the streaming assets folder
				// the other cases use.
				return Application.persistentDataPath + "/";
			case RuntimePlatform.WindowsEditor:
				return Application.streamingAssetsPath + "/";
			default:
				return Application.streamingAssetsPath + "/";
			}
			
		}
		
		public static string GetStreamPath(){
			
			switch (Application.platform) {
			case RuntimePlatform.WindowsPlayer:
				return "file://" + Application.dataPath + "/StreamingAssets/";
			case RuntimePlatform.Android:
				// On Android the data path is the APK itself, so the URL points inside that
				// archive, after the '!' separator.
				return "jar:file://" + Application.dataPath + "!/assets/";
			case RuntimePlatform.WindowsEditor:
				return "file://" + Application.dataPath + "/StreamingAssets/";
			default:
				return "file://" + Application.dataPath + "/StreamingAssets/";
			}
			
		}
	}

}
