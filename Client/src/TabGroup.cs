/*
 * Shows one tab from a list and hides the rest. SetTab matches by reference or by name, activates
 * each match, deactivates every other entry and returns the last match, or null. A null or empty
 * argument hides every tab.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabGroup : MonoBehaviour
{
    /// <summary>
    /// May hold duplicates; DelTab removes only the first occurrence.
    /// </summary>
    public List<Transform> m_tab = new List<Transform>();

    public void AddTab(Transform obj)
    {
        m_tab.Add(obj);
    }

    public void DelTab(Transform obj)
    {
        m_tab.Remove(obj);
    }

    public void DelAll()
    {
        m_tab.Clear();
    }

    public Transform SetTab(Transform obj)
    {
        Transform result = null;
        for (int i = 0; i < m_tab.Count; i++)
        {
            if (obj == null || m_tab[i] != obj)
            {
                m_tab[i].gameObject.SetActive(false);
            }
            else
            {
                m_tab[i].gameObject.SetActive(true);
                result = m_tab[i];
            }
        }
        return result;
    }

    public Transform SetTab(string obj)
    {
        Transform result = null;
        for (int i = 0; i < m_tab.Count; i++)
        {
            // With two tabs named "A", SetTab("A") activates both and returns the second.
            if (string.IsNullOrEmpty(obj) || m_tab[i].name != obj)
            {
                m_tab[i].gameObject.SetActive(false);
            }
            else
            {
                m_tab[i].gameObject.SetActive(true);
                result = m_tab[i];
            }
        }
        return result;
    }
}
