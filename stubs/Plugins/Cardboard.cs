// Stand-in for the Google Cardboard plug-in's called parts. There is no headset: the head's rotation is
// what the host or the code sets on the CardboardHead's transform, and Recenter turns it back to straight ahead.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public enum BackButtonModes { Off, OnlyInVR, On }

    public class Pose3D
    {
        public Quaternion Orientation { get; internal set; } = Quaternion.identity;
        public Vector3 Position { get; internal set; }
    }

    static Cardboard sSDK;

    /// <summary>The first Cardboard to wake, or, once it is gone, the one found in the scene (as the SDK does).</summary>
    public static Cardboard SDK
    {
        get { if (sSDK == null) sSDK = FindObjectOfType<Cardboard>(); return sSDK; }
        private set { sSDK = value; }
    }

    public bool VRModeEnabled { get; set; } = true;
    public bool EnableAlignmentMarker { get; set; } = true;
    public bool EnableSettingsButton { get; set; } = true;
    public BackButtonModes BackButtonMode { get; set; } = BackButtonModes.OnlyInVR;
    /// <summary>How often Recenter was called.</summary>
    public int Recenters { get; private set; }

    void Awake()
    {
        if (SDK == null) SDK = this;
    }

    void OnDestroy()
    {
        if (SDK == this) SDK = null;
    }

    Transform Head
    {
        get
        {
            CardboardHead head = GetComponentInChildren<CardboardHead>(true);
            return head != null ? head.transform : transform;
        }
    }

    public Pose3D HeadPose { get { return new Pose3D { Orientation = HeadRotation, Position = Head.localPosition }; } }
    public Quaternion HeadRotation { get { return Head.localRotation; } }

    public void Recenter()
    {
        Recenters++;
        Head.localRotation = Quaternion.identity;
    }
}

public class CardboardHead : MonoBehaviour
{
    public bool trackRotation = true;
}

public class CardboardEye : MonoBehaviour
{
    public LayerMask toggleCullingMask;
}
