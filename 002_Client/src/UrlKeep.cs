using System;

/// <summary>
/// 服务器地址: the setting KOF_DOMAIN, by default this machine.
/// </summary>
public static class UrlKeep
{
    public static readonly string DOMAIN = Environment.GetEnvironmentVariable("KOF_DOMAIN") ?? "http://127.0.0.1:8080";
}
