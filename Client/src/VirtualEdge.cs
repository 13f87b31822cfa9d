/*
 * Turns this object about its local y axis toward the head's yaw each frame, easing rather than
 * snapping. It keeps following until the gaze ray from the pointer hits an object tagged
 * EnterVirtualEdge, which stops it. A ray that hits nothing resumes following, and hits on other
 * objects leave the state unchanged.
 */
using UnityEngine;

public class VirtualEdge : MonoBehaviour {
    private static readonly int FollowSpeed = 5;

    public Transform mBngZapper;
    private Transform mCacheTransform;
    private Vector3 fwd;
    private RaycastHit hit;
    private bool mLockRotation;

    void Awake(){
        mCacheTransform = transform;
        mLockRotation = true;
    }
    
    void Start () {
        if(Cardboard.SDK == null)
        {
            return;
        }

        if(mBngZapper == null)
        {
            mBngZapper = Cardboard.SDK.transform.FindChild("Head/Main Camera/ZapperCanvas/ZapperCircle");
        }
    }
    
    void Update () {
        JudgeCanRotation();
        if (mLockRotation && Cardboard.SDK != null)
        {
            Quaternion q = Cardboard.SDK.HeadPose.Orientation;
            Vector3 euler = q.eulerAngles;
            // Pitch and roll are dropped, so only yaw is followed.
            euler.Set(0, euler.y, 0);
            Quaternion targetQuat = Quaternion.Euler(euler);

            // With FollowSpeed 5 at 60 frames a second the factor is about 0.083, closing roughly
            // 8% of the remaining angle each frame. Quaternion.Lerp clamps factors above 1.
            mCacheTransform.localRotation = Quaternion.Lerp(mCacheTransform.localRotation, targetQuat, FollowSpeed * Time.smoothDeltaTime);
        }
    }


    void JudgeCanRotation()
    {
        if (mBngZapper != null)
        {
            fwd = mBngZapper.TransformDirection(Vector3.forward);
            if(Physics.Raycast(mBngZapper.position , fwd , out hit , 1000))
            {
                if(hit.transform.CompareTag("EnterVirtualEdge"))
                {
                    mLockRotation = false;
                }
            }
            else
            {
                mLockRotation = true;
            }
        }
    }
}
