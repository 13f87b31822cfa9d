using UnityEngine;
//消失脚本
namespace KofEngine
{
	/// <summary>
	/// Tween the object's alpha.
	/// </summary>
	public class TweenAlpha : MonoBehaviour {
		/// <summary>
		/// The default start colour is white with zero alpha, so fading out ends fully transparent.
		/// </summary>
		public Color StartColor = new Color(1f,1f,1f,0f);
		public Color EndColor = Color.white;	
		bool mStartEnable = false;	
		Material mMaterial;
		
		
		void Start(){
			MeshRenderer meshrenderer = transform.GetComponent<MeshRenderer>();
			// Reading .material gives this renderer its own material instance, so the fade does
			// not change other objects that share the material.
			mMaterial = meshrenderer.material;
		}
		// Update is called once per frame
		void Update ()
		{
			Color mColor = mMaterial.GetColor ("_Color");		
			if (mStartEnable == true) {
				// Lerping by frame time eases towards the target rather than finishing in a fixed
				// time. Fading out uses five times this rate, so it finishes sooner than fading
				// in.
				mColor = Color.Lerp (mColor,EndColor, Time.smoothDeltaTime);
			} else {
				mColor = Color.Lerp (mColor,StartColor, Time.smoothDeltaTime * 5);
			}
			mMaterial.SetColor ("_Color",mColor);		
	  } 
		
		public void StartEnable(){
		
			mStartEnable = true;
		}
		
		public void StartDisable(){
			
			mStartEnable = false;
		}

		void OnDestroy(){
			// The renderer's own material instance goes with this component.
			Destroy(mMaterial);
		}
		
	}
}
