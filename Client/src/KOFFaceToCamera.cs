using UnityEngine;

[ExecuteInEditMode]
public class KOFFaceToCamera : MonoBehaviour {
    public Transform Target;

    private Transform mCacheTransform;

    // Use this for initialization
    void Start() {
        mCacheTransform = transform;
    }

    // Update is called once per frame
    void Update() {
        Vector3 tTempVect = Vector3.zero;
        if (Target != null) {
            tTempVect = Target.position;
        }
        // Points forward away from the target, so a label's readable face turns toward it; with no
        // Target the world origin is used.
        mCacheTransform.forward = -(tTempVect - mCacheTransform.position).normalized;
    }
}
