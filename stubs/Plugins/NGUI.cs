// Stand-in for the parts of the NGUI plug-in that the project calls, written from its calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Texts by key in the current language, from the Resources text "Localization": a CSV whose first
/// row is "KEY" followed by the language names. A missing key reads as the key itself.
/// </summary>
public static class Localization
{
    static Dictionary<string, string[]> sTable;
    static string[] sLanguages;
    static string sLanguage;

    public static string language
    {
        get { return sLanguage ?? knownLanguages.FirstOrDefault(); }
        set { sLanguage = value; }
    }

    public static string[] knownLanguages { get { Load(); return sLanguages.Skip(1).ToArray(); } }

    public static string Get(string key)
    {
        Load();
        string[] row;
        int column = Array.IndexOf(sLanguages, language);
        if (key != null && column > 0 && sTable.TryGetValue(key, out row) && column < row.Length) return row[column];
        return key;
    }

    public static bool Exists(string key) { Load(); return key != null && sTable.ContainsKey(key); }

    static void Load()
    {
        if (sTable != null) return;
        sTable = new Dictionary<string, string[]>();
        sLanguages = new[] { "KEY" };
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null) return;
        foreach (string line in asset.text.Replace("\r", "").Split('\n'))
        {
            if (line.Length == 0) continue;
            string[] row = SplitCsv(line);
            if (row[0] == "KEY") sLanguages = row;
            else sTable[row[0]] = row;
        }
    }

    static string[] SplitCsv(string line)
    {
        var cells = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
            else if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
            else if (c == '\\' && i + 1 < line.Length && line[i + 1] == 'n') { cell.Append('\n'); i++; }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells.ToArray();
    }
}

/// <summary>A text widget: it keeps its text (nothing is drawn).</summary>
public class UILabel : MonoBehaviour
{
    public string text { get; set; } = "";
}

/// <summary>A widget showing one sprite of an atlas, by name.</summary>
public class UISprite : MonoBehaviour
{
    public string spriteName { get; set; }
}

/// <summary>
/// NGUI's event camera. It sends OnClick and OnHover to the object under the pointer; here the host's pointer
/// (the start program's click and gaze) does that, so it holds nothing.
/// </summary>
public class UICamera : MonoBehaviour
{
}

/// <summary>A list read by index up to its size.</summary>
public class BetterList<T>
{
    readonly List<T> mItems = new List<T>();

    public int size { get { return mItems.Count; } }

    public T this[int index]
    {
        get { return mItems[index]; }
        set { mItems[index] = value; }
    }

    public void Add(T item) { mItems.Add(item); }
    public bool Remove(T item) { return mItems.Remove(item); }
    public void RemoveAt(int index) { mItems.RemoveAt(index); }
    public bool Contains(T item) { return mItems.Contains(item); }
    public void Clear() { mItems.Clear(); }
}

public static class NGUITools
{
    /// <summary>A whole number from min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min >= max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }
}

/// <summary>
/// Moves its object's local position between from and to over duration seconds: PlayForward towards to,
/// PlayReverse back to from. Each Update moves it by Time.deltaTime; at the end the tween disables itself and
/// calls onFinished (a view names the method, as for a Button's onClick).
/// </summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
    public UnityEvent onFinished = new UnityEvent();

    float mFactor;
    int mDirection = 1;

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    void Play(int direction)
    {
        mDirection = direction;
        enabled = true;
    }

    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + step * mDirection);
        transform.localPosition = Vector3.Lerp(from, to, mFactor);
        if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
        {
            enabled = false;
            if (onFinished != null) onFinished.Invoke();
        }
    }
}
