using UnityEngine;

namespace KofEngine
{
	/// <summary>
	/// A component of which one instance lives: the first in the scene, else one on an object of
	/// its own that survives scene loads.
	/// </summary>
	public class KOFSingleton<T> : MonoBehaviour where T : KOFSingleton<T>
	{
		private static T mInstance;

		public static T Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = FindObjectOfType<T>();
					if (mInstance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						mInstance = go.AddComponent<T>();
					}
				}
				return mInstance;
			}
		}
	}
}
