/*
 * A least-recently-used cache that maps keys to objects and holds at most a set number of entries.
 * The dictionary holds the values, and m_key_list holds the keys in recency order. GetObject and
 * the indexer move a found key to the end of the list. AddObject appends its key and then evicts
 * when the count goes over the limit. Eviction takes the oldest key, or, when CanRemove is set,
 * goes through ForceCheckDel. HandleRemove is told about each entry that is evicted or deleted.
 */
using System.Collections.Generic;

public class ObjectPool<K, T>
{
    public delegate void HandleFunc(K key, T cur_object);
    /// <summary>
    /// Runs after an entry has left both collections. Clear does not call it, and neither does
    /// AddObject when it replaces the value for an existing key.
    /// </summary>
    public HandleFunc HandleRemove;

    public delegate bool MatchFunc(K key, T cur_object);
    public MatchFunc CanRemove;

    private Dictionary<K, T> m_obj_hash = new Dictionary<K, T>();
    /// <summary>
    /// Holds each stored key once. Index 0 is treated as the least recently used key and the end as
    /// the most recent.
    /// </summary>
    private BetterList<K> m_key_list = new BetterList<K>();
    private int m_pool_size;

    public ObjectPool(int size)
    {
        m_pool_size = size;
    }

    /// <summary>
    /// Evicts nothing by itself; trimming waits for the next AddObject. Without CanRemove each add
    /// evicts only one entry, so 10 entries under a new limit of 5 become 11 and then 10 after one
    /// add.
    /// </summary>
    public void SetMaxPoolSize(int size)
    {
        m_pool_size = size;
    }

    public int GetUsedSize()
    {
        return m_key_list.size;
    }

    public bool ContainsKey(K key)
    {
        return m_obj_hash.ContainsKey(key);
    }

    public void Clear()
    {
        m_obj_hash.Clear();
        m_key_list.Clear();
    }

    /// <summary>
    /// 根据key查询缓存
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public T this[K key]
    {
        // A miss returns default(T), which looks the same as a stored default value. A hit also
        // refreshes the key's recency.
        get
        {
            T ret;
            ret = default(T);
            GetObject(key, ref ret);
            return ret;
        }
    }

    /// <summary>
    /// 根据key获取缓存
    /// </summary>
    /// <param name="cur_key"></param>
    /// <param name="ret"></param>
    /// <returns></returns>
    public bool GetObject(K cur_key, ref T ret)
    {
        if (m_obj_hash.ContainsKey(cur_key))
        {
            ret = m_obj_hash[cur_key];
            // Linear scan. The found key moves to the end, so it becomes the last one evicted.
            for (int i = 0; i < m_key_list.size; i++)
            {
                if (m_key_list[i].Equals(cur_key))
                {
                    m_key_list.RemoveAt(i);
                    m_key_list.Add(cur_key);
                    break;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 添加object缓存
    /// </summary>
    /// <param name="cur_key"></param>
    /// <param name="cur_object"></param>
    public void AddObject(K cur_key, T cur_object)
    {
        // On a repeated key the old value is dropped without HandleRemove, and the key moves to
        // the end.
        if (m_obj_hash.ContainsKey(cur_key))
        {
            for (int i = 0; i < m_key_list.size; i++)
            {
                if (m_key_list[i].Equals(cur_key))
                {
                    m_key_list.RemoveAt(i);
                    break;
                }
            }
            m_obj_hash.Remove(cur_key);
        }
        m_key_list.Add(cur_key);
        m_obj_hash.Add(cur_key, cur_object);

        // Example: with a limit of 2 and keys [a,b], adding c gives [a,b,c]. With no CanRemove, a
        // is evicted and HandleRemove(a, …) runs.
        if (m_key_list.size > m_pool_size)
        {
            if (CanRemove == null)
            {
                // With a limit of 0, index 0 is the key just added, so it is evicted at once.
                K key = m_key_list[0];
                T ret = m_obj_hash[key];
                m_key_list.RemoveAt(0);
                m_obj_hash.Remove(key);
                if (HandleRemove != null)
                {
                    HandleRemove(key, ret);
                }
            }
            else
            {
                ForceCheckDel(cur_key);
            }
        }
    }

    /// <summary>
    /// 强制检查删除
    /// </summary>
    /// <param name="cur_key"></param>
    public void ForceCheckDel(K cur_key)
    {
        // CanRemove is called without a null check, so it must be set first. The scan runs from
        // the oldest key.
        for (int i = 0; i < m_key_list.size; i++)
        {
            if (CanRemove(m_key_list[i], m_obj_hash[m_key_list[i]]))
            {
                // The key just added is never removed. The i-- makes the loop revisit the same
                // index, which now holds the following key.
                if (!m_key_list[i].Equals(cur_key))
                {
                    K key = m_key_list[i];
                    T ret = m_obj_hash[key];
                    m_key_list.RemoveAt(i);
                    m_obj_hash.Remove(key);
                    if (HandleRemove != null)
                    {
                        HandleRemove(key, ret);
                    }
                    i--;
                }
            }
            // Stops once the count is within the limit. If CanRemove rejects every entry, the pool
            // stays over the limit.
            if (m_key_list.size <= m_pool_size) break;
        }
    }

    /// <summary>
    /// 删除缓存
    /// </summary>
    /// <param name="cur_key"></param>
    public void DeleteObject(K cur_key)
    {
        // A missing key does nothing.
        if (m_obj_hash.ContainsKey(cur_key))
        {
            for (int i = 0; i < m_key_list.size; i++)
            {
                if (m_key_list[i].Equals(cur_key))
                {
                    m_key_list.RemoveAt(i);
                    break;
                }
            }
            T ret = m_obj_hash[cur_key];
            m_obj_hash.Remove(cur_key);
            if (HandleRemove != null)
            {
                HandleRemove(cur_key, ret);
            }
        }
    }

    /// <summary>
    /// 获得全部缓存
    /// </summary>
    /// <returns></returns>
    public Dictionary<K, T> GetObjectHash()
    {
        // Returns the internal dictionary itself, so changes made through it bypass m_key_list.
        return m_obj_hash;
    }

    public int GetObjectSize()
    {
        return m_key_list.size;
    }
}
