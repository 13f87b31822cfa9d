/// <summary>
/// 输入控制事件
/// </summary>
public class InputCtrlManager
{
    /// <summary>
    /// 切换输入方式，参数 ObjectParamArgs&lt;Input_Type&gt;
    /// </summary>
    public static readonly string SwitchInputCtrl = "InputCtrlManager_SwitchInputCtrl";

    /// <summary>
    /// 手柄取消键
    /// </summary>
    public static readonly string HandleCtrl_Cancel = "InputCtrlManager_HandleCtrl_Cancel";
}
