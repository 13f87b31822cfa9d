/// <summary>
/// 本地媒体数据
/// </summary>
public class UIDataFactory : Singleton<UIDataFactory>
{
    public enum UIDataType
    {
        TypeNone,
        Type2dVideo,
        Type3dVideo,
        Type3dPic,
        TypeApp,
        TypeGame,
    }

    /// <summary>
    /// The badge of a hall entry: its items not opened yet.
    /// </summary>
    public string GetDataNumStr(UIDataType dataType)
    {
        return KOFHelperFunction.GetUnReadNum(dataType).ToString();
    }
}
