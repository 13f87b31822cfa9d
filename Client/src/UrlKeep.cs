using System;

/// <summary>
/// The server's address: the setting KOF_SERVER, by default this machine.
/// </summary>
public static class UrlKeep
{
    public static readonly string DOMAIN = Environment.GetEnvironmentVariable("KOF_SERVER") ?? "http://127.0.0.1:8080";
}
