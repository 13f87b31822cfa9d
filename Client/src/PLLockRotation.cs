/*
 * Keeps Target floating just ahead of the gaze pointer and, while locked, turns it about its local
 * y axis by as much as the head has turned since the last lock. FixedUpdate raycasts along the
 * gaze to pick a side or release the lock. Update applies the yaw and LateUpdate places Target.
 * Notification handlers lock, unlock, nudge or show parts of it. The shared state is the lock
 * flag, the chosen side and a baseline pair of Target yaw and head yaw captured at each lock.
 * Target must be assigned before Awake, which reads its rotation.
 */
using UnityEngine;

using UnityEngine.UI;

public class PLLockRotation : MonoBehaviour
{
    /// <summary>
    /// LateUpdate subtracts x and y from the pointer's world position, then moves z units along the
    /// pointer's forward direction.
    /// </summary>
    [Tooltip("x 越大越往右偏 y越大越往下偏，z越大距离越远")]
    public Vector3 InitOffect = new Vector3(0, 0.5f, 0.1f);

    public Transform Target;
    private Transform mCacheTransform;
    /// <summary>
    /// Target's local Euler angles at the last lock. Together with mInitHeadY it forms the baseline
    /// to which Update adds the head's yaw change.
    /// </summary>
    private Vector3 mInitTargetRotation;

    /// <summary>
    /// Set from gaze in JudgeCanRotation. With LeftSide, Update turns Target only while head yaw is
    /// below mInitHeadY; with RightSide only while it is above; with NoneSide always.
    /// </summary>
    public enum HeadRotationSide
    {
        LeftSide,
        RightSide,
        NoneSide
    }

    /// <summary>
    /// True means Update makes Target follow head yaw. It starts true while mInitHeadY is still 0,
    /// so before the first lock a head yaw of 90 adds 90 to Target's starting yaw.
    /// </summary>
    private bool RotationLock = true;

    private HeadRotationSide mCurrentSide = HeadRotationSide.NoneSide;

    /// <summary>
    /// Optional BoxCollider on this object, kept disabled while locked and enabled while unlocked.
    /// </summary>
    private BoxCollider mBackCollider;

    private float mInitHeadY;

    private Transform mBngZapper;
    private Vector3 fwd;
    private RaycastHit hit;
    void Awake()
    {
        mCacheTransform = transform;
        mBackCollider = mCacheTransform.GetComponent<BoxCollider>();
        if(mBackCollider != null)
        {
            mBackCollider.enabled = false;
        }

        mInitTargetRotation = Target.localEulerAngles;
        mDemoMenu = mCacheTransform.FindChild("AllS/demoMenu");

        // Two events share the lock handler, and each lock re-captures the baseline. OnDestroy
        // removes every one of these subscriptions with the same key and handler.
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.LockSettingRotation.ToString(), ReceiveLockSettingRotation);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.OutSideSettingButton.ToString(), ReceiveLockSettingRotation);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.UnLockSettingRotaion.ToString(), ReceiveUnlockSettingRotation);
        NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.BtnHideSettingMenu.ToString(), ReceiveHideSettingMenu);
        NotificationCenter.Instance.AddEventHandler(EventEnums.WarningTimerFinished, ReceiveWarningFinished);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ShowSettingBtn, ReceiveShowSettingBtn);
        NotificationCenter.Instance.AddEventHandler(EventEnums.HideSettingBtn, ReceiveHideSettingBtn);
    }

    void Start()
    {
        // Looked up in Start rather than Awake. Until it is found, JudgeCanRotation and LateUpdate
        // do nothing.
        mBngZapper = Cardboard.SDK.transform.FindChild("Head/Main Camera/CrossHair/Panel/BngZapper/Image");
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.LockSettingRotation.ToString(), ReceiveLockSettingRotation);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.OutSideSettingButton.ToString(), ReceiveLockSettingRotation);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.UnLockSettingRotaion.ToString(), ReceiveUnlockSettingRotation);
        NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.BtnHideSettingMenu.ToString(), ReceiveHideSettingMenu);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.WarningTimerFinished, ReceiveWarningFinished);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowSettingBtn, ReceiveShowSettingBtn);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.HideSettingBtn, ReceiveHideSettingBtn);
    }

    void FixedUpdate()
    {
        // Gaze is tested on the physics step, so the side and the lock can change at a different
        // rate from the per-frame rotation in Update.
        JudgeCanRotation();
    }

    void Update()
    {
        if (Target == null || !RotationLock)
        {
            return;
        }

        Quaternion q = Cardboard.SDK.HeadPose.Orientation;
        Vector3 euler = q.eulerAngles;
        Vector3 targetEuler = Vector3.zero;
        bool canRotation = false;
        if (mCurrentSide == HeadRotationSide.LeftSide)
        {
            if (euler.y < mInitHeadY)
            {
                canRotation = true;
            }
        }
        else if(mCurrentSide == HeadRotationSide.RightSide)
        {
            if(euler.y > mInitHeadY)
            {
                canRotation = true;
            }
        }
        else
        {
            canRotation = true;
        }

        if(canRotation)
        {
            // Example: a baseline Target yaw of 30 and head yaw of 100, with the head now at 110,
            // gives Target yaw 40. Pitch and roll stay at their baseline values.
            targetEuler.Set(mInitTargetRotation.x, mInitTargetRotation.y + euler.y - mInitHeadY, mInitTargetRotation.z);
            Target.localEulerAngles = targetEuler;
        }
    }

    private bool mEndRotationJudge = false;

    private Transform mDemoMenu;

    private bool IsUpdate;

    void JudgeCanRotation()
    {
        if(mDemoMenu == null || mBngZapper == null)
        {
            return;
        }

        // With the menu inactive only the side is cleared; the lock flag keeps its value.
        if(!mDemoMenu.gameObject.activeSelf)
        {
            mCurrentSide = HeadRotationSide.NoneSide;
            return;
        }

        fwd = mBngZapper.TransformDirection(Vector3.forward);
        if (Physics.Raycast(mBngZapper.position, fwd, out hit, 1000))
        {
            // Hits on other objects change nothing. While gaze rests on a side button, the lock
            // handler runs on every physics step and moves the baseline to the current pose.
            // Update then adds only the yaw gained since that step, and only in that side's
            // direction, so Target turns step by step one way.
            if (hit.transform.CompareTag("OutSideSettingButton"))
            {
                if (hit.transform.name.CompareTo("RightSide") == 0)
                {
                    mCurrentSide = HeadRotationSide.RightSide;
                    ReceiveLockSettingRotation(null, null);
                }
                else if(hit.transform.name.CompareTo("LeftSide") == 0)
                {
                    mCurrentSide = HeadRotationSide.LeftSide;
                    ReceiveLockSettingRotation(null, null);
                }
            }
        }
        else
        {
            // A ray hitting nothing within 1000 units unlocks, which stops the following and
            // enables the back collider.
            mCurrentSide = HeadRotationSide.NoneSide;
            ReceiveUnlockSettingRotation(null, null);
        }
    }

    void LateUpdate()
    {
        if (Target == null || mBngZapper == null)
        {
            return;
        }

        Vector3 targetPos = mBngZapper.position;
        // The offsets are along world x and y, not the pointer's own axes. For example, a pointer
        // at (1, 2, 3) with offset (0, 0.5, 0.1) gives (1, 1.5, 3) plus 0.1 along the pointer's
        // forward. This runs whether or not rotation is locked.
        targetPos.Set(mBngZapper.position.x - InitOffect.x, mBngZapper.position.y - InitOffect.y, mBngZapper.position.z);
        Target.position = targetPos + mBngZapper.forward * InitOffect.z;
    }

    //解锁头部
    private void ReceiveUnlockSettingRotation(object obj , System.EventArgs args)
    {
        // Unity's overloaded == is true for a destroyed component, so a notification arriving
        // after destruction does nothing. The other handlers use the same guard.
        if(this == null)
        {
            return;
        }

        RotationLock = false;
        if (mBackCollider != null)
        {
            mBackCollider.enabled = true;
        }
    }

    //锁定头部
    private void ReceiveLockSettingRotation(object obj , System.EventArgs args)
    {
        if(this == null || Cardboard.SDK == null)
        {
            return;
        }

        // Both halves of the baseline are captured together, so Update's delta starts at zero and
        // Target keeps its current yaw until the head moves.
        mInitTargetRotation = Target.localEulerAngles;
        Quaternion q = Cardboard.SDK.HeadRotation;
        mInitHeadY = q.eulerAngles.y;
        RotationLock = true;
        if (mBackCollider != null)
        {
            mBackCollider.enabled = false;
        }
    }

    private void ReceiveWarningFinished(object obj , System.EventArgs args)
    {
        if(this == null)
        {
            return;
        }

        // Turns following back on without re-capturing the baseline. On the next Update, Target
        // takes the yaw given by the old baseline and the current head yaw.
        RotationLock = true;
        KOFHelperFunction.SetVisible(mCacheTransform, "C02", true);
    }

    private void ReceiveHideSettingMenu(object obj , System.EventArgs args)
    {
        if(this == null)
        {
            return;
        }

        if(Target != null)
        {
            // Adds 12 degrees to Target's local yaw. While RotationLock is on and Update may
            // rotate, the next Update recomputes yaw from the baseline and replaces this offset.
            Vector3 targetEuler = new Vector3(Target.localEulerAngles.x, Target.localEulerAngles.y + 12, Target.localEulerAngles.z);
            Target.localEulerAngles = targetEuler;
        }
    }

    private void ReceiveShowSettingBtn(object obj , System.EventArgs args)
    {
        if(this == null)
        {
            return;
        }
        // The C02 child is shown here and by ReceiveWarningFinished, and hidden by
        // ReceiveHideSettingBtn.
        KOFHelperFunction.SetVisible(mCacheTransform, "C02", true);
    }

    private void ReceiveHideSettingBtn(object obj , System.EventArgs args)
    {
        if(this == null)
        {
            return;
        }

        KOFHelperFunction.SetVisible(mCacheTransform, "C02", false);
    }
}
