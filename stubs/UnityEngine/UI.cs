// Stand-in for the Unity engine's UGUI (UnityEngine.UI, Canvas, CanvasGroup) and UnityEngine.EventSystems:
// the components keep their state; clicks and gaze come from the host (Engine.Click, Engine.Gaze).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public float planeDistance { get; set; } = 100;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
    }

    public class CanvasRenderer : Component
    {
        /// <summary>The depth among the canvas's graphics: its place in the hierarchy's order.</summary>
        public int absoluteDepth { get { Canvas c = GetComponentInParent<Canvas>(); return c == null ? -1 : System.Array.IndexOf(c.GetComponentsInChildren<CanvasRenderer>(), this); } }
        public int relativeDepth { get { return absoluteDepth; } }
        public void SetAlpha(float alpha) { this.alpha = alpha; }
        float alpha = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public enum InputButton { Left, Right, Middle }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseRaycaster : UIBehaviour { }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers { get; set; } = new List<Entry>();

        // In a view: +EventTrigger PointerClick=@.#T.M PointerEnter=@.#T.N
        TriggerEvent PointerEnter { get { return EntryFor(EventTriggerType.PointerEnter); } }
        TriggerEvent PointerExit { get { return EntryFor(EventTriggerType.PointerExit); } }
        TriggerEvent PointerClick { get { return EntryFor(EventTriggerType.PointerClick); } }
        TriggerEvent EntryFor(EventTriggerType id)
        {
            Entry e = triggers.FirstOrDefault(x => x.eventID == id);
            if (e == null) triggers.Add(e = new Entry { eventID = id });
            return e.callback;
        }
        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToList()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
        public virtual Texture mainTexture { get { return null; } }
        /// <summary>
        /// This does nothing here; Unity rebuilds the mesh and runs the mesh effects.
        /// </summary>
        public virtual void SetVerticesDirty() { }
    }
    public abstract class MaskableGraphic : Graphic { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Font : Object { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get { return mText; } set { mText = value ?? ""; } }
        string mText = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        /// <summary>
        /// This is an estimate: 10 characters at size 14 give 84; Unity measures the font's glyphs.
        /// </summary>
        public float preferredWidth { get { return text.Length * fontSize * 0.6f; } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
        float mFill = 1;
        /// <summary>
        /// This is null without a sprite here; Unity gives its white texture.
        /// </summary>
        public override Texture mainTexture { get { return sprite?.texture; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture { get { return texture; } }
    }

    public enum Transition { None, ColorTint, SpriteSwap, Animation }
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f }; } }
    }

    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public Transition transition { get; set; } = Transition.ColorTint;
        public SpriteState spriteState { get; set; }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Animator animator { get { return GetComponent<Animator>(); } }
        /// <summary>
        /// There is no highlight here; Unity's transitions change the target graphic's look.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Parent CanvasGroups are not consulted here; in Unity a non-interactable group blocks
            // the click.
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group { get; set; }
        public Graphic graphic { get; set; }
        bool mIsOn;
        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value) return;
                mIsOn = value;
                if (value && group != null) group.NotifyToggleOn(this);
                if (graphic != null) graphic.canvasRenderer.SetAlpha(value ? 1 : 0);
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable && !(mIsOn && group != null && !group.allowSwitchOff)) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>().Where(t => t.group == this && t != on)) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// Changing the bounds does not re-clamp value here; Unity re-clamps it at once.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public Direction direction { get; set; }
        float mValue;
        public float value
        {
            get { return mValue; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (v == mValue) return;
                mValue = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue
        {
            get { return maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        float mValue;
        /// <summary>
        /// This notifies on every set, even when unchanged; Unity notifies only when the value
        /// changes.
        /// </summary>
        public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); onValueChanged.Invoke(mValue); } }
        public float size { get; set; } = 0.2f;
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }

    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GraphicRaycaster : BaseRaycaster { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector3 normal;
    }

    /// <summary>A mesh under construction; nothing renders it.</summary>
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> mVerts = new List<UIVertex>();
        readonly List<int> mIndices = new List<int>();
        public VertexHelper() { }
        public VertexHelper(Mesh m)
        {
            // Mesh colors, normals and UVs are dropped here; Unity copies them.
            foreach (Vector3 v in m.vertices) mVerts.Add(new UIVertex { position = v, color = Color.white });
            mIndices.AddRange(m.triangles);
        }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(mIndices.Select(i => mVerts[i]));
        }
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = mVerts.Count;
            mVerts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) mIndices.Add(start + i);
        }
        public void Clear() { mVerts.Clear(); mIndices.Clear(); }
        public void FillMesh(Mesh mesh)
        {
            mesh.vertices = mVerts.Select(v => v.position).ToArray();
            mesh.triangles = mIndices.ToArray();
        }
        public void Dispose() { }
    }

    /// <summary>A mesh effect as the project's Unity version has it: ModifyMesh(Mesh) over the graphic's mesh.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(Mesh mesh);
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
    }
}
