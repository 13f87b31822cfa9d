/*
 * In play mode, applies the serialized lightmap mode and far/near textures to LightmapSettings and
 * then removes itself; in edit mode Start does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SerializedLightmapSetting : MonoBehaviour
{
	[HideInInspector]
	public Texture2D[] lightmapFar;
	[HideInInspector]
	public Texture2D[] lightmapNear;
	
	[HideInInspector]
	public LightmapsMode mode;
	
	public void Start()
	{
		if(Application.isPlaying)
		{
			//以下修复lightmap在播放时丢失的问题
			//做法：在播放前得到当前的Lightmap设置并缓存，在播放时应用Lightmap的数据
			LightmapSettings.lightmapsMode = mode;
			int farLen = lightmapFar == null ? 0 : lightmapFar.Length;
			int nearLen = lightmapNear == null ? 0 : lightmapNear.Length;
			// Sized by the longer array, so the shorter one leaves later slots null: 3 far and 1
			// near give 3 entries, with a near map only at index 0. With both arrays empty,
			// lightmaps is set to null.
			int lightmapCount = (farLen < nearLen) ? nearLen : farLen;
			LightmapData[] lightmaps = null;
			if(lightmapCount > 0)
			{
				lightmaps = new LightmapData[lightmapCount];
				for(int i = 0; i < lightmapCount; i++)
				{
					lightmaps[i] = new LightmapData();
					if(i < farLen)
					{
						lightmaps[i].lightmapFar = lightmapFar[i];
					}
					if(i < nearLen)
					{
						lightmaps[i].lightmapNear = lightmapNear[i];
					}
				}
			}
			LightmapSettings.lightmaps = lightmaps;
			Component.Destroy(this);
		}
	}
}
