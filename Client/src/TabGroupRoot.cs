/*
 * Marks the direct child equal to the given transform active and every other child inactive, so a
 * non-child hides them all.
 */
using UnityEngine;

public class TabGroupRoot : MonoBehaviour
{
    public void SetTab(Transform trans)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).Equals(trans))
            {
                UiUtil.SetActive(transform.GetChild(i), true);
            }
            else
            {
                UiUtil.SetActive(transform.GetChild(i), false);
            }
        }
    }
}
