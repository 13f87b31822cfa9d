/*
 * Loads a scene asynchronously as a coroutine and records its name only after loading finishes. A
 * null or empty name yields nothing and leaves CurrentScene unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace KofEngine
{
	public class SceneLoadManage   {
		
		static string mCurrentScene;
		
		public static string CurrentScene {
			get{ return mCurrentScene; }
		}
		
		public static IEnumerator<AsyncOperation> AsynLoadScene(string sceneName)
		{
			if (string.IsNullOrEmpty(sceneName) == false) {
				AsyncOperation ao = Application.LoadLevelAsync (sceneName);
				yield return ao;
				mCurrentScene = sceneName;
			}
		}
	}

}
