using UnityEngine;

public class PlayFull3dVideoController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Raised once when this component starts, so the video list opens as soon as the scene
		// loads.
		NotificationCenter.Instance.NotifyEvent(EventEnums.ShowVedioList,null);
	}
}
