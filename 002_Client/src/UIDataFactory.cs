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
}
