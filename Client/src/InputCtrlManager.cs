/*
 * Subscribes to SwitchInputCtrl from Awake until destruction, and copies each event's Input_Type
 * into GazeTarget's static field and logs it.
 */
using System;
using UnityEngine;

/// <summary>
/// 输入控制事件: 挂在启动器对象上, 把 SwitchInputCtrl 应用到 GazeTarget.mInputType
/// </summary>
public class InputCtrlManager : MonoBehaviour
{
    /// <summary>
    /// 切换输入方式，参数 ObjectParamArgs&lt;Input_Type&gt;
    /// </summary>
    public static readonly string SwitchInputCtrl = "InputCtrlManager_SwitchInputCtrl";

    /// <summary>
    /// 手柄取消键
    /// </summary>
    public static readonly string HandleCtrl_Cancel = "InputCtrlManager_HandleCtrl_Cancel";

    private void Awake()
    {
        NotificationCenter.Instance.AddEventHandler(SwitchInputCtrl, OnSwitchInputCtrl);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveEventHandler(SwitchInputCtrl, OnSwitchInputCtrl);
    }

    private void OnSwitchInputCtrl(object sender, EventArgs args, ref bool isIntercept)
    {
        ObjectParamArgs<Input_Type> param = args as ObjectParamArgs<Input_Type>;
        // Args that are null or of another type change nothing.
        if (param == null)
        {
            return;
        }
        // The field is static, so every GazeTarget reads the new type at once.
        GazeTarget.mInputType = param.mParam;
        Debug.Log("input: " + param.mParam);
    }
}
