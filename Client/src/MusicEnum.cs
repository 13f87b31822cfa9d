/// <summary>
/// 音效名，即 Resources/Music 下的音效
/// </summary>
public enum MusicEnum
{
    None,
    MoveIn,
    Select,
}
