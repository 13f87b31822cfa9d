/*
 * View bound to the Win_Main prefab. Start binds child assets into an empty UIInfo and attaches a
 * single click listener to the whole view, while Register and Remove are left empty.
 */
using System.Collections.Generic;
using Kof.Framework;
using Kof.Log;
using Client.UIScript;
using Client;
using UnityEngine;

public class MoonUIVideo : Client.UIScript.UIView
{
    public class UIInfo
    {
    }

    private UIInfo uiInfo = new UIInfo();

    public MoonUIVideo(UIBaseWindow window) : base(window, string.Empty)
    {
    }

    public override void Start()
    {
        UIPath = "Prefabs/Win_Main";
        Assignment.AssignAssetsInChildren(of: View, data: uiInfo);
        Assignment.SetOnClickListener(self: View, del: delegate (GameObject btn)
        {
            switch (btn.name)
            {
            }
        });
    }

    public override void Show()
    {

        // Show runs nothing of its own before deferring to the base view.
        base.Show();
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
