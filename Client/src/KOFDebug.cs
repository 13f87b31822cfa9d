/*
 * Shows a frame-rate readout on a child named TextFPS, refreshed every frame through whichever
 * text component that child carries.
 */
using UnityEngine;
using UnityEngine.UI;


public class KOFDebug : MonoBehaviour {
    private Transform mCacheTransform;

    private int mFps = 60;

    // Use this for initialization
    private void Start() {
        mCacheTransform = transform;
    }

    // Update is called once per frame
    private void Update() {
        // Frame rate comes from one frame's duration, truncated: a deltaTime of 0.016 gives 1 /
        // 0.016 = 62.5, shown as 62.
        int fps = (int)(1 / Time.deltaTime);
        ChangeText(mCacheTransform, "TextFPS", string.Format("FPS: {0}", fps));
        // Both setters target the same child and each quietly returns when its component type is
        // missing, so either a TextMesh or a UI Text works.
        ChangeUGUIText(mCacheTransform, "TextFPS", string.Format("FPS: {0}", fps));
    }

    private void ChangeText(Transform root, string path, string content) {
        if (root == null || string.IsNullOrEmpty(path)) {
            return;
        }
        Transform t = root.FindChild(path);
        if (t == null) {
            return;
        }
        TextMesh m = t.GetComponent<TextMesh>();
        if (m == null) {
            return;
        }
        m.text = content;
    }

    private void ChangeUGUIText(Transform root, string path, string content) {
        if (root == null || string.IsNullOrEmpty(path)) {
            return;
        }
        Transform t = root.FindChild(path);
        if (t == null) {
            return;
        }
        Text m = t.GetComponent<Text>();
        if (m == null) {
            return;
        }
        m.text = content;
    }
}
