/*
 * Logs, once in Awake, the object's name, its CanvasRenderer's absolute and relative depth, and
 * its sibling index, which shows where it falls in UI draw order.
 */
using UnityEngine;
using KofEngine;

/// <summary>
/// @brief The kof GUI depth.UI深度管理
/// 
/// </summary>
public class KOFUGUIDepth : MonoBehaviour
{
	private Transform mCacheTransform;

	private CanvasRenderer mCanvasRender;

	void Awake () 
	{
		mCacheTransform = transform;
		mCanvasRender = mCacheTransform.GetComponent<CanvasRenderer>();

		KofEngine.KOFDebug.Log (mCacheTransform.name 
		                        + " Root Depth:" + mCanvasRender.absoluteDepth
		                        + " relativeDepth:" + mCanvasRender.relativeDepth
		                        + " GetSiblingIndex:" + mCacheTransform.GetSiblingIndex());
	}
}
