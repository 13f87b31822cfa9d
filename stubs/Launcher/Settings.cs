// The launcher stand-ins' settings (environment variables named in the README, defaults under the working
// folder) and the plain JSON files they keep.
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

static class Settings
{
    public static string Get(string name, string fallback)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? fallback : v;
    }

    public static int GetInt(string name, int fallback)
    {
        int v;
        return int.TryParse(Get(name, ""), out v) ? v : fallback;
    }

    /// <summary>The folder holding the content a server would send (KOF_CONTENT, default "content").</summary>
    public static string ContentFolder { get { return Path.GetFullPath(Get("KOF_CONTENT", "content")); } }

    /// <summary>A file of the data folder (Application.persistentDataPath, setting KOF_DATA).</summary>
    public static string DataFile(string name) { return Path.Combine(UnityEngine.Application.persistentDataPath, name); }
}

/// <summary>Reads and writes the stand-ins' JSON files.</summary>
static class JsonFiles
{
    static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>The JSON in a file, or null when the file is missing or not JSON (logged).</summary>
    public static JsonNode Read(string path)
    {
        if (!File.Exists(path)) return null;
        try { return JsonNode.Parse(File.ReadAllText(path)); }
        catch (Exception e) { UnityEngine.Debug.LogError("bad JSON in " + path + ": " + e.Message); return null; }
    }

    /// <summary>The list in a file; empty when the file is missing or holds no list.</summary>
    public static JsonArray ReadList(string path) { return Read(path) as JsonArray ?? new JsonArray(); }

    public static void Write(string path, JsonNode node)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, Text(node));
    }

    public static string Text(JsonNode node) { return node.ToJsonString(sOptions); }

    public static long Long(JsonNode node, string key)
    {
        long v;
        JsonNode n = node?[key];
        return n != null && long.TryParse(n.ToString(), out v) ? v : 0;
    }
}
