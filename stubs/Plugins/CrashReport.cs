// Stand-in for the Bugly and Testin crash-reporting plug-ins' called parts: they keep what they are given.

public static class BuglyAgent
{
    public static bool DebugMode { get; private set; }
    public static string AppId { get; private set; }
    public static bool ExceptionHandlerEnabled { get; private set; }

    public static void ConfigDebugMode(bool enable) { DebugMode = enable; }
    public static void InitWithAppId(string appId) { AppId = appId; }
    public static void EnableExceptionHandler() { ExceptionHandlerEnabled = true; }
}

public static class TestinAgentHelper
{
    public static string AppKey { get; private set; }
    public static string UserInfo { get; private set; }

    public static void Init(string appKey) { AppKey = appKey; }
    public static void SetUserInfo(string userInfo) { UserInfo = userInfo; }
}
