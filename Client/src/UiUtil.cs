/*
 * Provides static helpers behind UITransform and TransContainer for finding nodes and components
 * and for reading or writing common UGUI widgets. Component lookups go through GetOneWidget, which
 * checks a node and then its children depth-first and returns the first match. Name lookups either
 * walk a subtree breadth-first for a set of names or check one name against direct children. Most
 * helpers accept a null Transform and log or return a default instead of throwing. ClearChild
 * removes a node's children with the destroy call that suits play or edit mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public static class UiUtil
{
    #region 获取脚本

    /// <summary>
    /// 获取一个控件脚本
    /// </summary>
    public static T GetOneWidget<T>(Transform go) where T : Component
    {
        // A null node logs and returns null. Recursion never passes null, because children come
        // from GetChild.
        if (go == null)
        {
            Debug.logger.Log("tordezo", "Get one Widget trans null!!");
            return null;
        }
        // The search is pre-order: the node's own component wins, and each child's subtree is
        // searched completely before the next sibling. Example: for root→A→A1 holding a Text and
        // root→B holding a Text, a Text lookup on root returns A1, not B.
        T the_t = go.GetComponent<T>();
        if (the_t != null)
            return the_t;

        for (int i = 0, count = go.childCount; i < count; ++i)
        {
            //递归搜索
            the_t = GetOneWidget<T>(go.GetChild(i));
            if (the_t != null)
            {
                return the_t;
            }
        }
        return null;
    }


    #endregion


    #region 操作gui

    /// <summary>
    /// 获取label上的text
    /// </summary>
    public static string GetLabel(Transform trans)
    {
        // Reads only the node's own Text and does not search descendants, unlike the
        // GetOneWidget-based helpers.
        if (trans == null)
        {
            return null;
        }
        Text text = trans.GetComponent<Text>();
        if (text!=null)
        {
            return text.text;
        }
        return null;
    }
    /// <summary>
    /// 设置label上的显示文字
    /// </summary>
    public static void SetLabel(Transform trans, string content)
    {
        if (trans == null)
        {
            Debug.logger.LogError("Uitil", "Transform is NULL");
            return;
        }

        // A node without its own Text is left unchanged and nothing is logged; only a null node
        // logs.
        Text text = trans.GetComponent<Text>();
        if (text != null)
        {
            text.text = content;
        } 
    }
    

    /// <summary>
    /// 激活
    /// </summary>
    public static bool SetActive(Transform trans, bool active)
    {
        // The return value tells whether the node existed, not whether its active state changed.
        if (trans != null)
        {
            trans.gameObject.SetActive(active);
            return true;
        }
        return false;
    }
    public static bool GetActive(Transform trans, bool active)
    {
        // Returns activeSelf, or false for a null node.
        if (trans != null)
        {
            return trans.gameObject.activeSelf;
        }
        return false;
    }

    #endregion
    #region 操作ui

    //////////////////////////////////////////
    // 按名称简易查找
    /////////////////////////////////////////

    /// <summary>
    /// 获得某个节点下所有需要脚本 到一个内存
    /// </summary>
    public static void GetAllTrans(Transform get_trans, string[] needAddWidgetObj, ref Hashtable res_hash)
    {
        // Turns the name array into a lookup set and then fills res_hash from a breadth-first
        // walk. A name repeated in the array, or a name already present in res_hash, makes
        // Hashtable.Add throw. A null array or root also throws.
        Hashtable need_name = new Hashtable();
        for (int i = 0; i < needAddWidgetObj.Length; ++i)
        {
            need_name.Add(needAddWidgetObj[i], 1);
        }
        GetAllNeedTrans(get_trans, ref need_name, ref res_hash);
    }

    /// <summary>
    /// 按节点名称遍历子节点 返回List
    /// </summary>
    /// <param name="root"></param>
    /// <param name="tran_name"></param>
    /// <returns></returns>
    public static List<Transform> GetAllTrans(Transform root, string tran_name)
    {
        List<Transform> res_trans = new List<Transform>();

        // Collects every descendant named tran_name but does not search below a match. Example:
        // root→X→X yields only the outer X. A null root throws.
        for (int i = 0; i < root.childCount; i++)
        {
            Transform ct = root.GetChild(i);

            if (ct.name == tran_name)
                res_trans.Add(ct);
            else
                res_trans.AddRange(GetAllTrans(ct, tran_name));
        }
        return res_trans;
    }


    /// <summary>
    /// 获得需要的节点  层级遍历
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="needName"></param>
    /// <param name="res_hash"></param>
    private static void GetAllNeedTrans(Transform trans, ref Hashtable needName, ref Hashtable res_hash)
    {
        Transform child = null;
        // Nodes are visited level by level, and each name is removed from needName when first
        // matched. When several nodes share a name, the first one reached at the shallowest depth
        // is recorded. The walk still visits the whole subtree after every name is found, and
        // needName is emptied of the matched names.
        System.Collections.Generic.Queue<Transform> queTrans = new System.Collections.Generic.Queue<Transform>();

        // 层级遍历
        queTrans.Enqueue(trans);

        while (queTrans.Count > 0)
        {
            Transform tranHead = queTrans.Dequeue();
            if (needName.Contains(tranHead.name))
            {
                needName.Remove(tranHead.name);
                res_hash.Add(tranHead.name, tranHead);
            }
            //添加孩子节点
            for (int index = 0, count = tranHead.childCount; index < count; ++index)
            {
                child = tranHead.GetChild(index);
                queTrans.Enqueue(child);
            }
        }
    }

    /// <summary>
    /// 获得下一个孩子节点名用于  TransContainer get内部
    /// </summary>
    public static Transform GetTrans(Transform parentTrans, string name)
    {
        // TransContainer's uncached lookups therefore reach only one level below its root; deeper
        // nodes have to be listed in Prepare.
        if (parentTrans == null)
        {
            return null;
        }

        //transform.FindChild找直接儿子
        return parentTrans.FindChild(name);
    }
    #endregion

    /// <summary>
    /// 获取slider数据
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static float GetSlider(Transform trans)
    {
        // Without a Slider in the subtree, this logs an error and returns 0.
        Slider obj = GetOneWidget<Slider>(trans);
        if (obj != null)
        {
            return obj.value;
        }
        else
        {
            Debug.logger.LogError("TORDEZOLauncher", "GetSlider null");
            return 0f;
        }
    }
    /// <summary>
    /// 设置Slider
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="value"></param>
    public static void SetSlider(Transform trans, float value)
    {
        Slider obj = GetOneWidget<Slider>(trans);
        if (obj != null)
        {
            obj.value = value;
        }
        else
        {
            Debug.logger.LogError("TORDEZOLauncher", "GetSlider null");
        }
    }

    /// <summary>
    /// 获得颜色
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static Color GetColor(Transform trans)
    {
        // Graphic is the UGUI base of Text, Image and RawImage, so the first of any of these in
        // the subtree decides. With none, this logs and returns white.
        Graphic graphic = GetOneWidget<Graphic>(trans);
        if (graphic != null)
        {
            return graphic.color;
        }
        else
        {
            Debug.logger.LogError("TORDEZOLauncher", "GetSlider null");
            return Color.white;
        }
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="color"></param>
    public static void SetColor(Transform trans, Color color)
    {
        Graphic graphic = GetOneWidget<Graphic>(trans);
        if (graphic != null)
        {
            graphic.color = color;
        }
        else
        {
            Debug.logger.LogError("TORDEZOLauncher", "GetSlider null");
        }
    }
    /// <summary>
    /// 获得RectTransform
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static RectTransform GetRectTransform(Transform trans)
    {
        // On a UI node, GetComponent returns the node's own RectTransform, so the search descends
        // only when the node has a plain Transform.
        RectTransform rect = GetOneWidget<RectTransform>(trans);
        if (rect != null)
        {
            return rect;
        }
        else
        {
            Debug.logger.LogError("TORDEZOLauncher", "Get RectTransform null");
            return null;
        }
    }

    /// <summary>
    /// 设置RectTransform
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="rectTrans"></param>
    public static void SetRectTransform(Transform trans, RectTransform rectTrans)
    {
        // rectTrans must be non-null; only its values are read, so it can belong to any other
        // node.
        RectTransform rect = GetOneWidget<RectTransform>(trans);
        if (rect != null)
        {
            // The node's own RectTransform takes the given one's anchors, pivot, size and position.
            rect.anchorMin = rectTrans.anchorMin;
            rect.anchorMax = rectTrans.anchorMax;
            rect.pivot = rectTrans.pivot;
            rect.sizeDelta = rectTrans.sizeDelta;
            rect.anchoredPosition3D = rectTrans.anchoredPosition3D;
        }
        else
        {
            Debug.logger.LogError("TORDEZOLauncher", "SetRectTransform null");
        }
    }
    /// <summary>
    /// 设置是否允许点击
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="enable"></param>
    public static void SetClickable(Transform trans, bool enable)
    {
        // Only a BoxCollider on the node itself is toggled; a node without one is left alone
        // without logging.
        if (trans == null)
        {
            Debug.logger.Log("TORDEZOLauncher", "SetUnClickable go null");
            return;
        }

        BoxCollider collider = trans.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = enable;
        }
    }

    /// <summary>
    /// Assigns to the first RawImage in the subtree; with none, nothing happens.
    /// </summary>
    public static void SetTexture(Transform trans, Texture texture)
    {
        RawImage image = GetOneWidget<RawImage>(trans);
        if (image != null)
        {
            image.texture = texture;
        }
    }

    /// <summary>
    /// 清空一个节点下所有孩子节点
    /// </summary>
    public static void ClearChild(Transform trans, bool need_unload = true)
    {
        bool isPlay = Application.isPlaying;

        if (trans == null)
            return;

        // Child 0 is taken on every pass because each removal shrinks childCount. In play mode,
        // Destroy takes effect only at the end of the frame, so the child is detached first;
        // otherwise it would still be counted and the loop would never end. DestroyImmediate in
        // edit mode removes it at once.
        while (trans.childCount != 0)
        {
            Transform child = trans.GetChild(0);
            if (isPlay)
            {
                child.SetParent(null);
                GameObject.Destroy(child.gameObject);
            }
            else
            {
                GameObject.DestroyImmediate(child.gameObject);
            }
        }
        // need_unload defaults to true, so each call also starts Resources.UnloadUnusedAssets
        // unless the caller passes false.
        if (need_unload)
            Resources.UnloadUnusedAssets();
    }
}
