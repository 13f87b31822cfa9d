/*
 * Spins the Panel/Rotation child about its local forward axis at RotationSpeed degrees per second,
 * so 10 gives one turn in 36 seconds.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	
	private Transform mCacheTransform = null;
	private Transform mRotation = null;

	public int RotationSpeed = 10;
	
	void Awake () {
		mCacheTransform = transform;
		mRotation = mCacheTransform.FindChild("Panel/Rotation");
	}
	
	void Update () {
		if(mRotation != null)
		{
			mRotation.Rotate(Vector3.forward, RotationSpeed * Time.smoothDeltaTime);
			
		}
	}
}
