/*
 * Every frame, shows or hides this item's first child by where the item sits relative to its
 * moving parent, so only items near the visible area stay active. Awake takes the grid cell size
 * from whichever feed window is open and caches the transform; Update then adds the parent's and
 * the item's local positions and compares the sum's y with the cell height.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AutoHideItem : MonoBehaviour
{
	public Transform mParentTrans;
	public GameObject manager;
	Transform mTrans;
	Vector3 mPosition;
	Vector3 mLocalPosition;
	GridCell mGridCell;
	/// <summary>
	/// The three window lookups run in order, so if more than one feed window is open, the last one
	/// found supplies mGridCell.
	/// </summary>
	void Awake(){
		VideoFeed_Wnd window= UnitySingleton<JALTETECWindowManage>.Instance.GetWindow<VideoFeed_Wnd> ();
		if (window != null) {
			mGridCell=window.m_gridcell;
		}
		GameFeed_Wnd window_1=UnitySingleton<JALTETECWindowManage>.Instance.GetWindow<GameFeed_Wnd>();
		if(window_1 !=null){
			mGridCell=window_1.m_gridcell;
		}
		PrivateVideoFeed_Wnd window_2=UnitySingleton<JALTETECWindowManage>.Instance.GetWindow<PrivateVideoFeed_Wnd>();
		if(window_2 !=null){
			mGridCell=window_2.m_gridcell;
		}
		mTrans = transform;
		mPosition = mTrans.position;
		mLocalPosition = mTrans.localPosition;
	}

	private void UpdateTableItem()
	{

		if (mParentTrans == null || mTrans == null)
			return;

		Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		// Band is ±1.1 cell heights: with Height 100, pos.y of 105 keeps the child active and 115
		// deactivates it.
		if (pos.y>mGridCell.Height*1.1f || pos.y<mGridCell.Height*-1.1f) {
			if (transform.childCount > 0) {
				transform.GetChild (0).gameObject.SetActive (false);
			}
		} else {
			if (transform.childCount > 0) {
				transform.GetChild (0).gameObject.SetActive (true);
			}
		}
	}

	void Update()
	{
		UpdateTableItem ();
	}
}
