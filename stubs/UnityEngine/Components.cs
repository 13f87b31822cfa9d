// Stand-in for the Unity engine's rendering, audio, physics and animation components and assets. Nothing is
// drawn, played or simulated: each keeps the state the project sets and reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        /// <summary>The image file's bytes, as loaded.</summary>
        public byte[] bytes { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        internal Texture2D() { }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "blackTexture" }; } }

        /// <summary>Keeps the bytes and takes the size from a PNG or JPEG header; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            bytes = data;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                return true;
            }
            for (int i = 2; data != null && i + 8 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                int length = data[i + 2] << 8 | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = data[i + 5] << 8 | data[i + 6];
                    width = data[i + 7] << 8 | data[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            width = height = 8;
            return false;
        }
        /// <summary>
        /// Hands back the bytes LoadImage kept, JPEG ones included, or an empty array; Unity
        /// encodes the texture's pixels as PNG.
        /// </summary>
        public byte[] EncodeToPNG() { return bytes ?? new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture?.name };
        }
    }

    public class Shader : Object
    {
        static readonly HashSet<string> sKeywords = new HashSet<string>();
        /// <summary>
        /// Always a new shader with the asked name, while Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void EnableKeyword(string keyword) { sKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { sKeywords.Remove(keyword); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        internal Material() { }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }
        public void SetTexture(string name, Texture t) { if (name == "_MainTex") mainTexture = t; else mValues[name] = t; }
        public Texture GetTexture(string name) { return name == "_MainTex" ? mainTexture : mValues.TryGetValue(name, out object v) ? v as Texture : null; }
        public void SetColor(string name, Color c) { if (name == "_Color") color = c; else mValues[name] = c; }
        public Color GetColor(string name) { return name == "_Color" ? color : mValues.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetFloat(string name, float f) { mValues[name] = f; }
        public float GetFloat(string name) { return mValues.TryGetValue(name, out object v) ? (float)v : 0; }
        /// <summary>
        /// True for _MainTex and _Color always, and for other names once set here; Unity answers
        /// from the shader's properties.
        /// </summary>
        public bool HasProperty(string name) { return name == "_MainTex" || name == "_Color" || mValues.ContainsKey(name); }
        /// <summary>
        /// The name is ignored and the main texture's scale set; SetTextureOffset likewise sets the
        /// main offset.
        /// </summary>
        public void SetTextureScale(string name, Vector2 scale) { mainTextureScale = scale; }
        public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public void Clear() { vertices = new Vector3[0]; colors = new Color[0]; triangles = new int[0]; }
    }

    public class Renderer : Component
    {
        Material mMaterial;
        public bool enabled { get; set; } = true;
        public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
        /// <summary>
        /// material and sharedMaterial are one object here; Unity's material getter gives the
        /// renderer its own copy on first use.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// Only one material is kept: the getter gives a one-element array and the setter keeps the
        /// first.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; }
        /// <summary>
        /// Enabled and active is enough here; Unity needs the renderer to be seen by some camera.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
        /// <summary>
        /// Always the main camera here; Unity gives the camera now rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public float fieldOfView { get; set; } = 60;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float orthographicSize { get; set; } = 5;
        public float aspect { get; set; } = 16f / 9f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public DepthTextureMode depthTextureMode { get; set; }
    }

    public enum LightType { Spot, Directional, Point }
    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10;
        public LightType type { get; set; } = LightType.Point;
        public LightShadows shadows { get; set; }
    }

    public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1, SeparateDirectional = 2 }
    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }
    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static Rendering.AmbientMode ambientMode { get; set; }
        public static float ambientIntensity { get; set; } = 1;
        public static Color ambientSkyColor { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        /// <summary>A clip plays for its length in game time, or on and on when looping.</summary>
        public bool isPlaying { get { return mPlaying && clip != null && (loop || Time.time - mStartTime < clip.length); } }
        public float time { get; set; }
        bool mPlaying;
        float mStartTime;
        public void Play() { mPlaying = clip != null; mStartTime = Time.time; }
        /// <summary>
        /// The delay is ignored and the clip starts at once.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { mPlaying = false; }
        /// <summary>
        /// Same as Stop here; Unity keeps a paused clip's position.
        /// </summary>
        public void Pause() { mPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        /// <summary>The last state played, for the host and tests.</summary>
        public string playing { get; private set; }
        public void Play(string stateName) { playing = stateName; }
        /// <summary>
        /// Layer and normalized time are ignored; only the state name is kept.
        /// </summary>
        public void Play(string stateName, int layer) { playing = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { playing = stateName; }
    }
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string clipPlaying { get; private set; }
        /// <summary>
        /// Always true here, even with no clip; Unity returns false when there is nothing to play.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; clipPlaying = name; return true; }
        public void Stop() { isPlaying = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider?.transform; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }
    public class MeshCollider : Collider { }

    public struct LayerMask
    {
        public int value;
        public static int NameToLayer(string layerName)
        {
            // The built-in layers, and the project's own from 8 on.
            string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Top", "left", "right" };
            return Array.IndexOf(names, layerName);
        }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    /// <summary>No physics: a ray hits only the object the gaze rests on (Pointer.Gaze), when it has an enabled collider.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
        /// <summary>
        /// maxDistance and layerMask are ignored in every overload, and the hit's point and
        /// distance stay at zero.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            GameObject gazed = Pointer.Gazed;
            Collider collider = gazed != null && gazed.activeInHierarchy ? gazed.GetComponent<Collider>() : null;
            hit = new RaycastHit { collider = collider != null && collider.enabled ? collider : null };
            return hit.collider != null;
        }
    }

    /// <summary>A real HTTP request (or a file:// read), done off the main thread.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task mTask;
        byte[] mBytes;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            mTask = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) { mBytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
                    HttpResponseMessage r = postData == null ? await sClient.GetAsync(url) : await sClient.PostAsync(url, new ByteArrayContent(postData));
                    mBytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; mBytes = new byte[0]; }
            });
        }
        public string url { get; }
        public bool isDone { get { return mTask.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1, with no steps as the download goes on.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        public string error { get; private set; }
        public byte[] bytes { get { return isDone ? mBytes : null; } }
        public string text { get { return isDone && mBytes != null ? System.Text.Encoding.UTF8.GetString(mBytes) : ""; } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                if (isDone && mBytes != null) t.LoadImage(mBytes);
                return t;
            }
        }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}
