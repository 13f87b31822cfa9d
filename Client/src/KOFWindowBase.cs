using UnityEngine;

/// <summary>
/// Base of the windows that KOFWindowManage opens by type: Awake names the view
/// (mAssetBundleName/mAssetName), Start receives the arguments of OpenWindow, and the listeners
/// are added after Start and removed before the window is destroyed.
/// </summary>
public class KOFWindowBase : MonoBehaviour
{
    protected internal string mAssetBundleName;
    protected internal string mAssetName;

    public virtual void Awake() { }

    public virtual void Start(params object[] args) { }

    public virtual void OnEnable() { }

    public virtual void OnDisable() { }

    public virtual void Update() { }

    /// <summary>
    /// A window destroyed with its scene, not closed, drops its listeners here.
    /// </summary>
    public virtual void OnDestroy() { OnRemoveEventListener(); }

    public virtual void OnAddEventListener() { }

    public virtual void OnRemoveEventListener() { }
}
