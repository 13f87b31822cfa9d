using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图片缓存
/// </summary>
public class KOFCacheTexture : Singleton<KOFCacheTexture>
{
    private Dictionary<string, Texture2D> mMemoryCache = new Dictionary<string, Texture2D>();

    /// <summary>
    /// 清除内存中的图片
    /// </summary>
    public void ClearMemeryCache()
    {
        mMemoryCache.Clear();
        Resources.UnloadUnusedAssets();
    }
}
