/*
 * Highlights a feed item while it is gazed at and restores it when gaze leaves. On gaze enter it
 * plays an optional sound and moves the item's parent to the last sibling slot so it draws above
 * the others. It then scales the item to 1.2 over 0.3 seconds with iTween and activates the detail
 * button, button root and effects children. Gaze exit plays another optional sound, scales back to
 * 1.0 and deactivates the same children.
 */
using UnityEngine;

using UnityEngine.UI;

public class FeedAnimator : GazeTarget
{
	/// <summary>
	/// None skips the sound; any other value is passed to MusicManager by its enum name.
	/// </summary>
	public MusicEnum moveInMusic=MusicEnum.None;
	public MusicEnum selectMusic=MusicEnum.None;

	TransContainer mContainer;	

	Transform parent;

	void Awake ()
	{
		Invisible = true;
		// The container wraps this item's own transform, so the "DetailBtn", "BtnRoot" and
		// "SpecialEffectsRoot" keys are looked up under it and must exist there.
		mContainer=new TransContainer (transform);
	}
		

	protected override void OnGazeEnter ()
	{
		if (moveInMusic != MusicEnum.None){
			UnitySingleton<MusicManager>.Instance.Play(moveInMusic.ToString(),true);
		}

		// The grandparent holds all items' parents as siblings, so its last child marks the top
		// sibling position to take.
		parent=transform.parent.parent;
		//同级显示原则
		mContainer[transform.parent].rectTransform.SetSiblingIndex(
			//最后一个视图
			mContainer[parent.GetChild(parent.childCount-1)].rectTransform.GetSiblingIndex()
		);
		// The VideoFeed branch, the first five siblings and the rest all apply the same scale and
		// the same child activation.
		if (name.Contains ("VideoFeed")) {
			iTween.ScaleTo (gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.3f);
			mContainer ["DetailBtn"].active = true;
			mContainer ["BtnRoot"].active = true;
			mContainer ["SpecialEffectsRoot"].active = true;
		} else {
				int siblingIndex = mContainer.root.rectTransform.GetSiblingIndex ();
				if (siblingIndex < 5) {
					iTween.ScaleTo (gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.3f);
					mContainer ["DetailBtn"].active = true;
					mContainer ["BtnRoot"].active = true;
					mContainer ["SpecialEffectsRoot"].active = true;
				} else {
					iTween.ScaleTo (gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.3f);
					mContainer ["DetailBtn"].active = true;
					mContainer ["BtnRoot"].active = true;
					mContainer ["SpecialEffectsRoot"].active = true;
				}
		}
	}

	protected override void OnGaze (float gazeDuration)
	{
	}

	protected override void OnGazeExit (float gazeDuration)
	{
		// Played on gaze exit, before the scale-down starts.
		if (selectMusic != MusicEnum.None){
			UnitySingleton<MusicManager>.Instance.Play(selectMusic.ToString(),true);
		}
		if (name.Contains ("VideoFeed")) {
			iTween.ScaleTo (gameObject, new Vector3(1.0f,1.0f,1.0f), 0.3f);
			mContainer ["DetailBtn"].active = false;
			mContainer ["BtnRoot"].active = false;
			mContainer ["SpecialEffectsRoot"].active = false;
		} else {
				int siblingIndex = mContainer.root.rectTransform.GetSiblingIndex ();
				if (siblingIndex < 5) {
					iTween.ScaleTo (gameObject, new Vector3(1.0f,1.0f,1.0f), 0.3f);
					mContainer ["DetailBtn"].active = false;
					mContainer ["BtnRoot"].active = false;
					mContainer ["SpecialEffectsRoot"].active = false;
				} else {
					iTween.ScaleTo (gameObject, new Vector3(1.0f,1.0f,1.0f), 0.3f);
					mContainer ["DetailBtn"].active = false;
					mContainer ["BtnRoot"].active = false;
					mContainer ["SpecialEffectsRoot"].active = false;
				}
		}
	}
}
