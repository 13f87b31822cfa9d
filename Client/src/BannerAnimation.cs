/*
 * Toggles the child Panel whenever more than one finger touches the screen, then restarts a
 * countdown that hides the Panel again a few seconds later.
 */
using UnityEngine;

public class BannerAnimation : MonoBehaviour {

	private Transform panel;
	private int times = 3;


	// Use this for initialization
	void Awake () {
		panel = transform.FindChild ("Panel");
	}

	void Start()
	{

	}

	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 1)
		{	
			panel.transform.gameObject.SetActive(!panel.transform.gameObject.activeSelf);
			if(gameObject.activeSelf) {
				CancelInvoke("WaitToHide");
				this.times = 3;
				// The first call comes at 0.1 s and then one comes every second; times goes
				// 3→2→1→0, so the Panel hides on the fourth call, at 3.1 s, and on every call
				// after that.
				InvokeRepeating("WaitToHide", 0.1f, 1f);
			}
		}

	}

	private void WaitToHide(){
		if (this.times > 0) {
			this.times--;
		} else {
			panel.transform.gameObject.SetActive (false);
		}
		
	}
}
