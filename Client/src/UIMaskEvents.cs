/*
 * Drives a mask mesh from two NotificationCenter events. One switches the MeshCollider on or off,
 * and mEnableEvent mirrors that. The other picks whether the material's _Color fades toward black
 * or toward clear each frame. Handlers are added in Awake and removed in OnDestroy, and Awake
 * needs a MeshRenderer and a MeshCollider on the same object.
 */
using UnityEngine;

public class UIMaskEvents : MonoBehaviour
{
    public static readonly string UIMaskEventEnable = "UIMaskEvents_UIMaskEventEnable";
    public static readonly string UIBlackMaskEventEnable = "UIMaskEvents_UIBlackMaskEventEnable";

    private bool mEnableEvent;
    private bool mEnableBlackMask;
    private Material mMaterial;
    private MeshCollider mMeshCollider;

    private Color StartColor = Color.black;
    private Color EndColor = Color.clear;
    public float FadeOutSpeed = 2;

    void Awake()
    {
        // Unity's .material gives this renderer its own material instance, so fading does not
        // touch other objects.
        mMaterial = transform.GetComponent<MeshRenderer>().material;
        mMeshCollider = transform.GetComponent<MeshCollider>();
        // The collider stays off until an event turns it on.
        mMeshCollider.enabled = false;
        NotificationCenter.Instance.AddEventHandler(UIMaskEventEnable, ReceiveUIMaskEvent);
        NotificationCenter.Instance.AddEventHandler(UIBlackMaskEventEnable, ReceiveUIBlackMaskEvent);
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(UIMaskEventEnable, ReceiveUIMaskEvent);
        NotificationCenter.Instance.RemoveEventHandler(UIBlackMaskEventEnable, ReceiveUIBlackMaskEvent);
    }

    void Update()
    {
        if (mMaterial != null)
        {
            Color c = mMaterial.GetColor("_Color");
            if (mEnableBlackMask)
            {
                // Each frame closes a fraction t of the remaining colour gap. At 60 fps with speed
                // 2, t is about 0.033, so about 3.3% of the gap closes each frame, and the colour
                // only nears the target.
                mMaterial.SetColor("_Color", Color.Lerp(c, StartColor, Time.smoothDeltaTime * FadeOutSpeed));
            }
            else
            {
                mMaterial.SetColor("_Color", Color.Lerp(c, EndColor, Time.smoothDeltaTime * FadeOutSpeed));
            }
        }
    }

    void ReceiveUIMaskEvent(object obj, System.EventArgs args, ref bool isIntercept)
    {
        // Unity's overloaded equality treats a destroyed component as null, so late events are
        // ignored.
        if (this == null || transform == null)
        {
            return;
        }
        // Events whose args are not ObjectParamArgs<bool> are ignored.
        ObjectParamArgs<bool> temp = args as ObjectParamArgs<bool>;
        if (temp == null)
        {
            return;
        }
        // mEnableEvent changes only when the collider exists.
        if (mMeshCollider != null)
        {
            mMeshCollider.enabled = temp.mParam;
            mEnableEvent = temp.mParam;
        }
    }

    void ReceiveUIBlackMaskEvent(object obj, System.EventArgs args, ref bool isIntercept)
    {
        if (this == null || transform == null)
        {
            return;
        }
        ObjectParamArgs<bool> temp = args as ObjectParamArgs<bool>;
        if (temp == null)
        {
            return;
        }
        mEnableBlackMask = temp.mParam;
    }
}
