/*
 * Loads a prefab from Resources and instantiates it. If a parent is given, it reparents the copy
 * while keeping the prefab's local position, scale and rotation, then passes the result (null on
 * failure) to the callback and returns it.
 */
using UnityEngine;

namespace KofEngine
{
	public class ResourcesLoadManage   {
		
		public static GameObject  LoadPrefab(string path , Transform parent , System.Action<GameObject> action = null)
		{
			if (string.IsNullOrEmpty (path)) {
				KOFDebug.LogError("The path is null");
				
				return null;
			}
			
			// Reading asset right after LoadAsync makes the load finish synchronously before the
			// code goes on.
			ResourceRequest request = Resources.LoadAsync (path);
			if (request.asset == null) {
				KOFDebug.LogError(string.Format("Cannot find the Resources at path {0}" , path));
			}
			GameObject r = null;
			if (request.asset != null) 
			{
				r = Object.Instantiate(request.asset) as GameObject;
				
				if(r == null)
				{
					KOFDebug.LogError(string.Format("Cannot instantiate the Resources at path {0}" , path));
					
					// This early return skips the callback.
					return r;
				}
				
				Vector3 pos = Vector3.zero;
				Vector3 scale = Vector3.one;
				Vector3 euler = Vector3.zero;
				
				RectTransform trans = r.GetComponent<RectTransform>();
				
				// For UI objects this reads anchoredPosition3D, and the value is written back the
				// same way.
				pos = trans != null ? trans.anchoredPosition3D : r.transform.localPosition; 
				scale = r.transform.localScale;
				euler = r.transform.localEulerAngles;
				
				if(parent != null)
				{
					// SetParent keeps the world pose by default, which changes the local values,
					// so the saved values are written back afterwards.
					r.transform.SetParent(parent);
					
					if(trans != null)
						trans.anchoredPosition3D = pos;
					else
						r.transform.localPosition = pos;
					r.transform.localScale = scale;
					r.transform.localEulerAngles = euler;
				}
			}
			
			if (action != null)
			{
				action(r);
			}
			
			return r;
			
		}
		
		
	}

}
