/*
 * Stretches this object on one axis so a 576x1024 design fills the screen's aspect ratio.
 */
using UnityEngine;

public class UIBackgroundAdjust : MonoBehaviour {

    public float standard_width = 576f;
    public float standard_height = 1024f;

	// Use this for initialization
	void Awake () {
        SetBackgroundSize();
    }
	
	/// <summary>
    /// 设置背景缩放比例
    /// </summary>
    private void SetBackgroundSize()
    {
        float device_width = Screen.width;
        float device_height = Screen.height;
        if (transform != null)
        {
            float standard_aspect = standard_width / standard_height;
            float device_aspect = device_width / device_height;
            float scale = 0;
            // The standard aspect is 0.5625. A 1440x1920 screen (0.75) gives x scale 0.75/0.5625 ≈
            // 1.333. A 1080x2400 screen (0.45) gives y scale 0.5625/0.45 = 1.25. An exact 0.5625
            // screen gives y scale 1.
            if (device_aspect > standard_aspect)
            {
                scale = device_aspect / standard_aspect;
                transform.localScale = new Vector3(scale, 1, 1);
            }
            else
            {
                scale = standard_aspect / device_aspect;
                transform.localScale = new Vector3(1, scale, 1);
            }
           
        }

    }
}
