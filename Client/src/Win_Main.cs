/*
 * Top-level window that, after the base creation, sets its prefab folder path; resume and stop
 * only run the base behavior.
 */
using Kof.Framework;
using Kof.Log;
using Client.UIScript;
using Client;
using UnityEngine;

public class Win_Main : Client.UIScript.UIBaseWindow
{
    public Win_Main()
    {
    }
    
    public override void OnCreate(string winName)
    {
        base.OnCreate(winName);
        WinUIPath = "Prefabs/Win_Main/";
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    public override void OnStop()
    {
        base.OnStop();
    }
}
