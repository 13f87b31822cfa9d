/*
 * Fades this window's CanvasGroup in from transparent and closes the window through
 * KOFWindowManage.
 */
using UnityEngine;
using KOFSDK;


public class MessageBox : MonoBehaviour {

	private CanvasGroup mCanvasGroup = null;
	private float StartAlpha = 0;
	private float EndAlpha = 1;

	void Start () {
		mCanvasGroup = GetComponent<CanvasGroup>();
		mCanvasGroup.alpha = StartAlpha;
	}

	void Update()
	{
		if (mCanvasGroup == null) {
						return;
				}
        //渐变出现警告，而非突然出现，较明显
		mCanvasGroup.alpha = Mathf.Lerp (mCanvasGroup.alpha, EndAlpha, mCanvasGroup.alpha + Time.smoothDeltaTime);
	}

	
    // Auto Close.
    public void AutoClose()
    {
        KOFWindowManage.Instance.CloseWindow(UIPathEnum.MessageBox);
    }
}
