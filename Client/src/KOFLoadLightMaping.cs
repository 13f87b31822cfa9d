/*
 * Swaps the scene between two baked lighting setups, a night one and a bright one, in response to
 * notifications. Start applies the bright setup, the OnEnterVedioImage event switches to night,
 * and ShowVedioList switches back. Each switch replaces the global lightmap list, reassigns each
 * listed renderer's lightmap slot and offset, and rewrites the ambient and fog render settings.
 */
using UnityEngine;
using System;

/// <summary>
/// Per-renderer lightmap slot and atlas scale/offset, matched by index to LightInfo.allRender.
/// </summary>
[Serializable]
public class MapData {
    public int lightmapIndex;
    public Vector4 lightmapScaleOffset;
}

/// <summary>
/// One complete lighting setup; the near and far lightmap arrays pair up by index, as do data and
/// allRender.
/// </summary>
[Serializable]
public class LightInfo {
    public Texture2D[] allNeraLightMaps;
    public Texture2D[] allFarLightMaps;
    public MapData[] data;
    public MeshRenderer[] allRender;
    public UnityEngine.Rendering.AmbientMode AmbientMode;
    public float AmbientIntensity;
    public Color32 AmbientSkyColor;
    public Color32 FogColor;
    public float FogDistance;
}

public class KOFLoadLightMaping : MonoBehaviour {
    public LightInfo NightLightInfo;
    public LightInfo BrightLightInfo;
    void Awake() {
        NotificationCenter.Instance.AddEventHandler(EventEnums.OnEnterVedioImage, ReceiveSwitchNightLight);
        NotificationCenter.Instance.AddEventHandler(EventEnums.ShowVedioList, ReceiveSwitchBrightLight);
    }

    // Use this for initialization
    void Start() {
        SetLightInfo(BrightLightInfo);
    }

    void OnDestroy() {
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.OnEnterVedioImage, ReceiveSwitchNightLight);
        NotificationCenter.Instance.RemoveEventHandler(EventEnums.ShowVedioList, ReceiveSwitchBrightLight);
    }

    /// <summary>
    /// A null setup is ignored. allFarLightMaps must be at least as long as allNeraLightMaps, and
    /// data at least as long as allRender, because each pair is read with the same index.
    /// </summary>
    private void SetLightInfo(LightInfo lightInfo) {
        if (lightInfo == null) {
            return;
        }
        LightmapSettings.lightmaps = null;
        LightmapData[] tLightmaps = new LightmapData[lightInfo.allNeraLightMaps.Length];
        for (int i = 0; i < lightInfo.allNeraLightMaps.Length; i++) {
            LightmapData tData = new LightmapData();
            tData.lightmapNear = lightInfo.allNeraLightMaps[i];
            tData.lightmapFar = lightInfo.allFarLightMaps[i];
            tLightmaps[i] = tData;
        }
        LightmapSettings.lightmaps = tLightmaps;
        LightmapSettings.lightmapsMode = LightmapsMode.CombinedDirectional;

        for (int i = 0; i < lightInfo.allRender.Length; i++) {
            lightInfo.allRender[i].gameObject.isStatic = false;
            lightInfo.allRender[i].lightmapIndex = lightInfo.data[i].lightmapIndex;
            lightInfo.allRender[i].lightmapScaleOffset = lightInfo.data[i].lightmapScaleOffset;
            lightInfo.allRender[i].gameObject.isStatic = true;
        }
        RenderSettings.ambientMode = lightInfo.AmbientMode;
        RenderSettings.ambientIntensity = lightInfo.AmbientIntensity;
        RenderSettings.ambientSkyColor = lightInfo.AmbientSkyColor;
        RenderSettings.fog = true;
        RenderSettings.fogColor = lightInfo.FogColor;
        // FogDistance is applied as the fog density, and fog is switched on for both setups.
        RenderSettings.fogDensity = lightInfo.FogDistance;
    }

    private void ReceiveSwitchNightLight(object obj, System.EventArgs args) 
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // notification arriving late does nothing.
        if (this == null) {
            return;
        }
        SetLightInfo(NightLightInfo);
    }

    private void ReceiveSwitchBrightLight(object obj, System.EventArgs args) {
        if (this == null) {
            return;
        }
        SetLightInfo(BrightLightInfo);
    }
}
