// The launcher stand-ins' settings: environment variables named in the README, defaults under the working folder.
using System;
using System.IO;

static class Settings
{
    public static string Get(string name, string fallback)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? fallback : v;
    }

    /// <summary>The folder holding the content a server would send (KOF_CONTENT, default "content").</summary>
    public static string ContentFolder { get { return Path.GetFullPath(Get("KOF_CONTENT", "content")); } }
}
