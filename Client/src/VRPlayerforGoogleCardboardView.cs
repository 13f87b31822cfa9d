/*
 * View tied to the Win_Main prefab. Start binds child assets into an empty UIInfo holder and
 * attaches one click listener over the whole view; Register and Remove leave the base view's
 * behavior unchanged.
 */
using System.Collections.Generic;
using Kof.Framework;
using Client.UIScript;
using UnityEngine;

public class VRPlayerforGoogleCardboardView : Client.UIScript.UIView
{
    public class UIInfo
    {
    }

    private UIInfo uiInfo = new UIInfo();

    public VRPlayerforGoogleCardboardView(UIBaseWindow window) : base(window, string.Empty)
    {
    }

    public override void Start()
    {
        UIPath = "Prefabs/Win_Main";
        Assignment.AssignAssetsInChildren(of: View, data: uiInfo);
        // Clicks are routed by the clicked GameObject's name into a switch that has no cases.
        Assignment.SetOnClickListener(self: View, del: delegate (GameObject btn)
        {
            switch (btn.name)
            {
            }
        });
    }

    protected override void Register()
    {
    }

    protected override void Remove()
    {
    }

    static Dictionary<string, int> mNameIndexMap = null;
    static Dictionary<string, int> mIndexNameMap = null;
    static EventTriggerListener.VoidDelegate mEvent = null;
}
