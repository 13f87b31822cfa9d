/*
 * Deactivates the object and its children on start, then schedules their reactivation after
 * delayTime seconds.
 */
using UnityEngine;

public class Delay : MonoBehaviour {

	public float delayTime = 1.0f;

	void Start () {
		gameObject.SetActiveRecursively (false);
		Invoke ("DelayFunc", delayTime);
	}
	
	void DelayFunc()
	{
		gameObject.SetActiveRecursively (true);
	}
}
