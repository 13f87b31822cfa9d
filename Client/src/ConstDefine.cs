/// <summary>
/// 常量定义
/// </summary>
public class ConstDefine
{
    /// <summary>
    /// The starting capacity of a request URL's builders.
    /// </summary>
    public const int GET_PARAM_LENGTH = 1024;
}
