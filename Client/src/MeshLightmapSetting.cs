using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class MeshLightmapSetting : MonoBehaviour
{
	public int lightmapIndex;
	public Vector4 lightmapScaleOffset;
	
	public void SaveSettings()
	{
		//强行reset数据的缘故，set数据之前，必须先将isStatic此项设为false
		var renderer = GetComponent<Renderer>();
		gameObject.isStatic = false;
		lightmapIndex = renderer.lightmapIndex;
		lightmapScaleOffset = renderer.lightmapScaleOffset;
		gameObject.isStatic = true;
	}
	
	public void LoadSettings()
	{
		var renderer = GetComponent<Renderer>();
		renderer.lightmapIndex = lightmapIndex;
		renderer.lightmapScaleOffset = lightmapScaleOffset;
	}
	
	void Start()
	{
		// In play mode the saved values are applied once, and then the component removes itself.
		LoadSettings();
		if (Application.isPlaying)
			Component.Destroy(this);
	}
}
