/*
 * Extension helpers for Unity GameObjects: they bind an object's public fields to descendants
 * found by name, create prefab or empty children, and destroy all children. AssignAssetsInChildren
 * finds each field's target through FindTransform's recursive search. CreateLocalChildLoad loads a
 * prefab from Resources and hands it to CreateLocalChild, or falls back to CreateLocalEmptyChild
 * when nothing loads.
 */
using System;
using System.Reflection;
using UnityEngine;
using Client.UIScript;

/// <summary>
/// 反射赋值
/// </summary>
public static class Assignment
{
    /// <summary>
    /// 反射绑定
    /// </summary>
    /// <param name="o"></param>
    /// <param name="obj"></param>
    public static void AssignAssetsInChildren(this GameObject o, object obj)
    {
        // A null root only logs an error and binds nothing; obj itself must not be null because
        // its type is read.
        if (o != null)
        {
            // GetFields with no flags returns public fields only, static and instance, so private
            // fields are never bound; each field's own name is the child name searched for.
            FieldInfo[] fields = obj.GetType().GetFields();
            foreach (var field in fields)
            {
                Transform child = FindTransform(o.transform, field.Name);
                if (child == null)
                {
                    // A field whose child isn't found is skipped and keeps its current value.
                    Debug.LogError(field.Name + " AssignAssetsInChildren Is NULL !!!");
                    continue;
                }
                if (child != null)
                {

                    UIItem item =new UIItem(child.gameObject);
                    // The field's type decides what is stored: UIItem gets a new wrapper,
                    // GameObject gets the object, and any other type gets the Transform, so such
                    // fields must be typed Transform or something a Transform can be assigned to.
                    if (field.FieldType == typeof(UIItem))
                    {
                        field.SetValue(obj, item);
                    }
                    else if (field.FieldType == typeof(GameObject))
                    {
                        field.SetValue(obj, child.gameObject);
                    }
                    else
                    {
                        field.SetValue(obj, child);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("### AssignGameObject Parent Donot Find ###");
        }
    }

    /// <summary>
    /// 查找
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform FindTransform(Transform transform, string name)
    {
        // Transform.Find looks only at direct children (or a slash-separated path), never at the
        // transform itself.
        Transform findTransform = transform.Find(name);
        if (findTransform != null)
        {
            return findTransform;
        }
        else
        {
            int childCount = transform.childCount;
            // The search is depth-first: with children A and B, a match anywhere under A is
            // returned before anything under B, although each level checks its direct children
            // first. With duplicate names the first hit wins, and null means no match anywhere.
            for (int i = 0; i < childCount; ++i)
            {
                findTransform = FindTransform(transform.GetChild(i), name);
                if (findTransform != null)
                {
                    return findTransform;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 创建子节点
    /// </summary>
    /// <param name="o"></param>
    /// <param name="prefab">GameObject</param>
    /// <param name="point">position</param>
    /// <returns></returns>
    public static GameObject CreateLocalChild(this GameObject o, GameObject prefab, Vector3 point = new Vector3())
    {
        GameObject childGo = null;
        if (prefab != null)
        {
            childGo = GameObject.Instantiate(prefab) as GameObject;
            childGo.name = prefab.name;
            // The parent is set before the local values are copied, so position, rotation and
            // scale become the prefab's local values relative to the new parent.
            childGo.transform.parent = o.transform;
            childGo.transform.localPosition = prefab.transform.localPosition;
            childGo.transform.localRotation = prefab.transform.localRotation; ;
            childGo.transform.localScale = prefab.transform.localScale;
        }
        else
        {
            Debug.LogError("Prefab Resources Is Null......");
        }
        // Returns null when the prefab is null, so callers must check.
        return childGo;
    }

    /// <param name="o"></param>
    /// <param name="childPath"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static GameObject CreateLocalChildLoad(this GameObject o, string childPath, Vector3 point = new Vector3())
    {
        // Resources.Load returns null when nothing exists at the path, which selects the fallback
        // below.
        GameObject prefab = Resources.Load(childPath) as GameObject;
        GameObject childGo = null;
        if (prefab != null)
        {
            childGo = CreateLocalChild(o, prefab, point);
        }
        else
        {
            // The fallback always gives the caller a GameObject, named after the last path
            // segment; for example "Prefabs/UI/LoginView" gives "LoginView".
            childGo = CreateLocalEmptyChild(o, childPath);
            string[] names = childPath.Split(Convert.ToChar("/"));
            childGo.name = names[names.Length - 1];
        }
        return childGo;

    }

    /// <param name="o"></param>
    /// <param name="name"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static GameObject CreateLocalEmptyChild(this GameObject o, string name, Vector3 point = new Vector3())
    {
        GameObject childGo = new GameObject(name);
        childGo.transform.parent = o.transform;
        return childGo;
    }

    /// <summary>
    /// 清除所有子节点
    /// </summary>
    /// <param name="o"></param>
    public static void ClearAllChild(this GameObject o)
    {
        Transform child;
        // Destroy is deferred until the end of the frame, so childCount stays the same during the
        // loop and every child is visited; SetActive(false) hides each child immediately.
        for (int i = 0; i < o.transform.childCount; i++)
        {
            child = o.transform.GetChild(i);
            if (child.gameObject)
            {
                child.gameObject.SetActive(false);
                GameObject.Destroy(child.gameObject);
            }
        }
    }
    public static void SetOnClickListener(this GameObject o, EventTriggerListener.VoidDelegate DelegateClick)
    {
    }

    
}
