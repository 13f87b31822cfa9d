/*
 * Wraps a root Transform and hands out UITransform wrappers for nodes found by name, by Transform
 * or by GameObject. Names given to Prepare are found once by a breadth-first walk of the whole
 * subtree and cached. Any other name is resolved on each access as a direct child of the root.
 * Empty names, unmatched names and null GameObjects yield a UITransform holding null rather than
 * null itself, so callers test IsNULL.
 */
using UnityEngine;
using System.Collections;


public class TransContainer
{
    /// <summary>
    /// Maps node names to cached UITransform instances. It is filled only by Prepare, and
    /// Hashtable.Add throws if a name already cached is prepared again.
    /// </summary>
    private System.Collections.Hashtable m_hash = new System.Collections.Hashtable();
    private Transform m_root;
    public TransContainer(Transform root)
    {
        Init(root);
    }
    ~TransContainer()
    {
        m_hash.Clear();
        m_root = null;
    }
    /// <summary>
    /// The constructor passes no names, so construction only records the root and caches nothing. A
    /// null root leaves m_root unset.
    /// </summary>
    private void Init(Transform root, string[] need_names = null)
    {
        if (null == root)
            return;

        m_root = root;
        GetAllTrans(need_names);
    }
    /// <summary>
    /// 预存必要节点 加快访问速度
    /// </summary>
    /// <param name="need_names"></param>
    public void Prepare(string[] need_names = null)
    {
        // Names not found under the root are simply not cached and later resolve as direct
        // children of the root.
        GetAllTrans(need_names);
    }
    private void GetAllTrans(string[] need_names)
    {
        if (need_names == null)
        {
            return;
        }
        System.Collections.Hashtable hash = new System.Collections.Hashtable();
        UiUtil.GetAllTrans(m_root, need_names, ref hash);

        foreach (System.Collections.DictionaryEntry de in hash)
        {
            UITransform ui_tran = new UITransform((Transform)de.Value);
            m_hash.Add(de.Key, ui_tran);
        }
    }

    /// <summary>
    /// A cached name returns the same UITransform instance on every call. Any other non-empty name
    /// builds a fresh wrapper over a direct child of the root.
    /// </summary>
    private UITransform GetTrans(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return new UITransform((Transform)null);
        }
        if (m_hash.Contains(name))
        {
            return (UITransform)m_hash[name];
        }

        return new UITransform(UiUtil.GetTrans(m_root, name));
    }

    public UITransform this[string name]
    {
        get
        {
            // GetTrans always returns a wrapper object, so a missing node shows up as IsNULL on
            // the result rather than as null here.
            UITransform trans=GetTrans(name);
            if (trans == null)
            {
                Debug.Log("get null");

            }
            return trans;
        }
    }
    public UITransform this[Transform t]
    {
        get
        {
            return new UITransform(t);
        }
    }

    public UITransform this[GameObject t]
    {
        get
        {
            if (t == null)
            {
                return new UITransform((Transform)null);
            }
            else
            {
                return new UITransform(t);
            }
        }
    }

    public UITransform this[object t]
    {
        get
        {
            // Dispatches on the runtime type's full name, so a RectTransform gives
            // "UnityEngine.RectTransform" and falls to the null wrapper instead of the Transform
            // case. A null argument throws at GetType.
            System.Type tt = t.GetType();
            switch (tt.ToString())
            {
                case "UnityEngine.Transform":
                    return this[(Transform)t];
                case "System.String":
                    return this[(string)t];
                case "UnityEngine.GameObject":
                    return this[(GameObject)t];
                default:
                    return new UITransform((Transform)null);
            }
        }
    }
    public UITransform root
    {
        get
        {
            // Builds a new wrapper on every read; it holds null if the container was constructed
            // with a null root.
            return new UITransform(m_root);
        }
    }
}
