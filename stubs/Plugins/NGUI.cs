// Stand-in for the parts of the NGUI plug-in that the project calls, written from its calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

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
