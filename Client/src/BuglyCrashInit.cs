/*
 * At Awake, starts Bugly crash reporting with debug mode off and exception capture on, then
 * initializes Testin.
 */
using UnityEngine;


public class BuglyCrashInit : MonoBehaviour {
    void Awake()
    {        
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();
        TestinAgentHelper.Init("YOUR_TESTIN_APP_KEY");
        TestinAgentHelper.SetUserInfo("sample_user");
    }

}
