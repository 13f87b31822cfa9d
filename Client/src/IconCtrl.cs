/*
 * Caches textures loaded from Resources under UI_Textures/ in a capacity-limited ObjectPool keyed
 * by name, and assigns them to RawImage components. s_tran_list maps each texture name to the
 * transforms currently showing it. The pool's CanRemove and HandleRemove callbacks check that
 * list, so a texture is unloaded only once none of its users is active. Emptied lists are recycled
 * through s_free_list. All state is static, so every instance shares it, and Start and OnDestroy
 * both wipe it.
 */
using System.Collections.Generic;  
using UnityEngine;  
using UnityEngine.UI;  
using System;  
using System.Collections;  
public class IconCtrl :Singleton<IconCtrl>{
	public static string TEXTURE_PATH = "UI_Textures/";
	private static ObjectPool<string,Texture > s_texture_pool;
	/// <summary>
	/// Capacity given to the pool when LoadIcon first creates it.
	/// </summary>
	private static int s_icon_pool_size = 70;
	private static List<BetterList<Transform>> s_free_list = new List<BetterList<Transform>>();
	private static Hashtable s_tran_list = new Hashtable();
	public static string s_dyn_prefix = "dyn_";

    /// <summary>
    /// Static scratch slot that GetObject fills through its ref argument. SetTexture can also
    /// overwrite it.
    /// </summary>
    private static Texture texture = null;
    private static Hashtable s_param = new Hashtable();

	public void Start()
	{
		Clear();
	}
	/// <summary>
	/// called when destroyed; releases all cached textures
	/// </summary>
	public void OnDestroy()
	{
		Clear();
	}
	/// <summary>
	/// destroy logic
	/// </summary>
	private void Clear()
	{
		//unload all texture in texture pool called by C#
        foreach (DictionaryEntry item in s_tran_list)
        {
            // Each user list goes back to the free list before the map is cleared. After that,
            // every pooled texture is unloaded.
            DelBetterList(item.Value as BetterList<Transform>);
        }
		s_tran_list.Clear();
        if (s_texture_pool != null)
        {
            foreach (KeyValuePair<string, Texture > item in s_texture_pool.GetObjectHash())
            {
                UnityEngine.Resources.UnloadAsset(item.Value);
            }
            s_texture_pool.Clear();
        } 
	}
	//加载材质球，设置更换贴图
	public static bool LoadIcon(Transform obj, string sp_name, bool is_default = false)
	{
		// The pool and its callbacks are created lazily on the first call.
		if (s_texture_pool == null)
		{
			s_texture_pool = new ObjectPool<string, Texture>(s_icon_pool_size);
			s_texture_pool.HandleRemove = RemoveIconTexture;
            s_texture_pool.CanRemove = CanRemoveIconTexture;
        }
        if (obj == null)
        {
			Debug.logger.LogError(string.Empty, "[Load Icon obj null]: " + sp_name);
            return false;
        }
		
		BetterList<Transform> belst = null;

        texture = null;
        RawImage image = obj.gameObject.GetComponent<RawImage>();
        if (image == null)
        {
			image = obj.gameObject.AddComponent<RawImage>();
        }

        // A pool hit reuses the cached texture; a miss loads it from Resources.
        if (!s_texture_pool.GetObject(sp_name, ref texture))
        {
            texture = LoadTexture(sp_name);
        }
		if (texture == null)
		{
			return false;
		}
		// From here on, the key is the asset's own name. Loading "items/sword" yields a texture
		// named "sword", so entries are tracked under "sword".
		sp_name = texture.name;
        if (image == null)
        {
			image = obj.gameObject.AddComponent<RawImage>();
        }
        else if ( (image.mainTexture != null) &&
             s_tran_list.ContainsKey(image.mainTexture.name))
        {
            //如果当前显示的不是这个sp,且表里包含要显示的sp，则脱节点
            if (image.mainTexture.name != sp_name)
            {
                // The image is switching textures, so obj leaves the old texture's user list. An
                // emptied list is dropped and recycled.
                belst = s_tran_list[image.mainTexture.name] as BetterList<Transform>;
                if (belst.Contains(obj))
                {
                    belst.Remove(obj);
                    if (belst.size == 0)
                    {
                        s_tran_list.Remove(image.mainTexture.name);
                        DelBetterList(belst);
                    }
                }
            }
            else
            {
                // The same texture is already shown, so the code only makes sure obj is registered
                // and returns early.
                belst = s_tran_list[sp_name] as BetterList<Transform>;
                if (!belst.Contains(obj))
                {
                    belst.Add(obj);
                }
				s_texture_pool.GetObject(sp_name, ref texture);
                return true;
            }
        }

        image.texture = null;
        //加入集合

        //设置精灵
        //belst:当前挂载此sp的tf集合
        //obj:当前tf
        belst = s_tran_list[sp_name] as BetterList<Transform>;
        // Registers obj as a user of this texture, creating the user list from the free list if
        // needed.
        if (belst != null)
        {
            if (!belst.Contains(obj))
            {
				belst.Add(obj);
            }
        }
        else
        {
			belst = GetBetterList();
			belst.Add(obj);
  			s_tran_list.Add(sp_name, belst);
        }
        // A texture freshly loaded from Resources enters the pool here.
        if (!s_texture_pool.GetObject(sp_name, ref texture))
        {
            s_texture_pool.AddObject(sp_name, texture);
        }
        image.texture = texture;
        return true;
	}
	public static string GetDynTextureName(string sp_name)
	{
		return (s_dyn_prefix + sp_name);
	}

	//~~~~外部脚本调用~~~~
	public static void SetTexture(object tex)
	{
		texture = (tex as Texture);
	}
	/// <summary>
	/// Returns null if nothing exists at that path or the asset is not a Texture.
	/// </summary>
	private static Texture LoadTexture(string sp_name)
	{
		UnityEngine.Object t_tex = Resources.Load(TEXTURE_PATH + sp_name, typeof(Texture));
		return (t_tex as Texture);
	}
	/// <summary>
	/// Prunes destroyed entries and inactive users, clearing their RawImage. Eviction is refused
	/// while any user is still active.
	/// </summary>
	private static bool CanRemoveIconTexture(string cur_key, Texture obj)		
	{
		if (obj == null)
		{
			return false;
		}
		// Users are looked up by the texture's name rather than cur_key, which matches how
		// LoadIcon keys s_tran_list.
		BetterList<Transform> belst = (s_tran_list[obj.name] as BetterList<Transform>);
		bool b_canremove = true;
		if (belst != null)
		{
			for (int i = 0; i < belst.size; i++)
			{
				// Unity's == null is true for destroyed objects, so those entries are dropped.
				// Stepping i back after RemoveAt keeps the next entry from being skipped.
				if (belst[i] == null)
				{
					belst.RemoveAt(i);
					i--;
					continue;
				}
				if (belst[i].gameObject.activeSelf)
				{
					b_canremove = false;
				}
				else
				{
					RawImage tex = belst[i].GetComponent<RawImage>();
					if (tex != null)
						tex.texture = null;
					belst.RemoveAt(i);
					i--;
					continue;
				}
			}
		}

		return b_canremove;
	}
	/// <summary>
	/// The pool calls this when it removes an entry. It re-runs the check, which also prunes
	/// inactive users.
	/// </summary>
	private static void RemoveIconTexture (string cur_key, Texture obj)
	{
		if (obj == null)
		{
            return;
        }
		bool canremove = CanRemoveIconTexture(cur_key, obj);
		if (canremove)
		{
			BetterList<Transform> belst = (s_tran_list[obj.name] as BetterList<Transform>);
			if (belst != null)
			{
				s_tran_list.Remove(obj.name);
				DelBetterList(belst);
			}
            
			UnityEngine.Resources.UnloadAsset(obj);
		}
		else
		{
			// The texture still has active users, so it is put back under its key and stays
			// cached.
			s_texture_pool.AddObject(cur_key, obj);
		}

        return;
	}

	/// <summary>
	/// Reuses the first recycled list if there is one, otherwise allocates a new list.
	/// </summary>
	private static BetterList<Transform> GetBetterList()
	{
		BetterList<Transform> ret = null;
		if (s_free_list.Count > 0)
		{
			ret = s_free_list[0];
			s_free_list.RemoveAt(0);
		}
		else
		{
			ret = new BetterList<Transform>();
		}

		return ret;
	}
	/// <summary>
	/// The list is cleared and pooled, so the caller must not keep using it.
	/// </summary>
	private static void DelBetterList(BetterList<Transform> list)
	{
		list.Clear();
		s_free_list.Add(list);
    }
}
