/*
 * View for the Win_Main window prefab. On Start it sets that prefab path, binds child assets into
 * an empty UIInfo holder and installs one click handler for the whole view; Register and Remove
 * add nothing to the base view.
 */
using System.Collections.Generic;
using Kof.Framework;
using Client.UIScript;
using UnityEngine;

public class KOFMainView : Client.UIScript.UIView
{
    public class UIInfo
    {
    }

    private UIInfo uiInfo = new UIInfo();

    public KOFMainView(UIBaseWindow window) : base(window, string.Empty)
    {
    }

    public override void Start()
    {
        UIPath = "Prefabs/Win_Main";
        Assignment.AssignAssetsInChildren(of: View, data: uiInfo);
        // Clicks are dispatched by the clicked GameObject's name, and the switch holds no cases.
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
