/*
 * Resolves a url to a texture for a target's RawImage in three tiers: the memory dictionary, then
 * a file on disk, then an HTTP download. A disk hit is also kept in memory, and a download is left
 * to KofHttpHelper. Disk files live under TextureCache in the persistent data folder, named by the
 * url's MD5.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 图片缓存
/// An image by address: from memory, else from the local cache in the data folder, else over
/// HTTP (KofHttpHelper), which fills both caches.
/// </summary>
public class KOFCacheTexture : Singleton<KOFCacheTexture>
{
    public class TextureData
    {
        public Transform TexTransform;
        public Texture2D Tex;
        public string IconUrl;
    }

    private Dictionary<string, TextureData> mMemoryCache = new Dictionary<string, TextureData>();

    /// <summary>
    /// 加载图片到 target 的 RawImage
    /// </summary>
    public IEnumerator LoadTexture(string url, Transform target)
    {
        if (string.IsNullOrEmpty(url) || target == null)
        {
            yield break;
        }
        TextureData data;
        // Keyed by url, so one texture serves every target that asks for that address.
        if (mMemoryCache.TryGetValue(url, out data))
        {
            KOFHelperFunction.SetRawImage(target, data.Tex);
            yield break;
        }
        data = new TextureData { TexTransform = target, IconUrl = url };
        // A url that is itself an existing file is read directly; otherwise its hashed cache path
        // is tried.
        string file = File.Exists(url) ? url : GetLocalPath(url);
        if (File.Exists(file))
        {
            // The 960x540 size is replaced by the decoded image's own.
            data.Tex = new Texture2D(960, 540);
            data.Tex.LoadImage(File.ReadAllBytes(file));
            KOFHelperFunction.SetRawImage(target, data.Tex);
            CreateMemoryCache(url, data);
            yield break;
        }
        // Any other url that misses both caches leaves the target as it was.
        if (url.StartsWith("http://") || url.StartsWith("https://"))
        {
            // Initialize runs here, from the coroutine on the main thread, so the Loom object
            // exists to run queued work.
            Loom.Initialize();
            new KofHttpHelper().AsyDownLoad(url, data);
        }
    }

    /// <summary>
    /// 本地缓存
    /// </summary>
    public void CreateLocalCache(string url, TextureData data)
    {
        if (string.IsNullOrEmpty(url) || data == null || data.Tex == null)
        {
            return;
        }
        string file = GetLocalPath(url);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, data.Tex.EncodeToPNG());
    }

    /// <summary>
    /// 内存缓存
    /// </summary>
    public void CreateMemoryCache(string url, TextureData data)
    {
        if (string.IsNullOrEmpty(url) || data == null)
        {
            return;
        }
        mMemoryCache[url] = data;
    }

    /// <summary>
    /// 清除内存中的图片
    /// </summary>
    public void ClearMemoryCache()
    {
        mMemoryCache.Clear();
        Resources.UnloadUnusedAssets();
    }

    private static string GetLocalPath(string url)
    {
        byte[] hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(url));
        // The 16-byte hash becomes 32 hex characters once the dashes are dropped.
        return Path.Combine(Application.persistentDataPath, "TextureCache", System.BitConverter.ToString(hash).Replace("-", ""));
    }
}
