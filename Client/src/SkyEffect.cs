/*
 * Keeps the sky mesh hidden and black until EnableSky arrives. It then shows the mesh and eases
 * the shared material's _Color toward white each frame.
 */
using UnityEngine;
using System;

public class SkyEffect : MonoBehaviour {
	public float Speed = 1;
	private Transform mCacheTransform;
	private MeshRenderer mMeshRender;
	private Material mMaterial;

    private bool IsStart = false;

	void Awake()
	{
		NotificationCenter.Instance.AddEventHandler (EventEnums.EnableSky, ReceiveStartEffect);
    }
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.EnableSky, ReceiveStartEffect);
    }
	
	void Start () {
		mCacheTransform = transform;
		mMeshRender = mCacheTransform.GetComponent<MeshRenderer>();
        // If EnableSky arrived before Start, the renderer was null in the handler, so IsStart
        // enables it here instead.
        mMeshRender.enabled = IsStart;
        mMaterial = mMeshRender.sharedMaterial;
        // Each Start sets the shared material back to black, so every load restarts the fade.
        mMaterial.SetColor("_Color", Color.black);
    }
	
	void Update () {
		if(IsStart){
			Color currentColor = mMaterial.GetColor("_Color");
            // Moves a fraction deltaTime*Speed of the remaining gap each frame. With Speed 1 and a
            // 0.02 frame that is 2%, so the colour approaches white without landing on it exactly.
            mMaterial.SetColor("_Color", Color.Lerp(currentColor, Color.white, Time.deltaTime * Speed));
		}
	}

	private void ReceiveStartEffect(System.Object obj , EventArgs args){
		if (this == null)
						return;
        
		IsStart = true;
		if(mMeshRender != null){
			mMeshRender.enabled = true;
		}
	}
}
