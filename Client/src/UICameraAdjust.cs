/*
 * Enlarges the orthographic size of the attached camera on screens narrower than the 576x1024
 * design aspect.
 */
using UnityEngine;
/// <summary>
/// UI相机适配
/// </summary>
[RequireComponent(typeof(UICamera))]
public class UICameraAdjust : MonoBehaviour {
    /// <summary>
    /// 设备屏幕宽
    /// </summary>
    private float device_width;
    /// <summary>
    /// 设备屏幕高
    /// </summary>
    private float device_height;
    public float standard_width = 576f;
    public float standard_height = 1024f;
	// Use this for initialization
	void Awake () {
        device_width = Screen.width;
        device_height = Screen.height;
        SetCameraSize();
    }

    /// <summary>
    /// 设置相机视口大小
    /// </summary>
    private void SetCameraSize()
    {
        float scale = 0;
        float standard_aspect = standard_width / standard_height;
        float device_aspect = device_width / device_height;
        // A 1080x2400 screen (0.45 against 0.5625) sets orthographicSize to 1.25. Equal or wider
        // screens leave the camera's size untouched.
        if (device_aspect < standard_aspect)
        {
            scale = standard_aspect / device_aspect;
            GetComponent<Camera>().orthographicSize = scale;
        }
        
    }
}
