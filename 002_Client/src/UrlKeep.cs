using System;
using System.IO;

/// <summary>
/// 服务器地址: the setting KOF_SERVER, by default the content folder (KOF_CONTENT, "content"),
/// which holds what the server would send.
/// </summary>
public static class UrlKeep
{
    public static readonly string DOMAIN = Setting("KOF_SERVER", "file://" + Path.GetFullPath(Setting("KOF_CONTENT", "content")));

    private static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }
}
