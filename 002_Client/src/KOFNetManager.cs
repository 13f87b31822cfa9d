/// <summary>
/// 网络管理 The request manager under its newer name; JALTETECNetManager is the same manager under
/// its older name.
/// </summary>
public class KOFNetManager : JALTETECNetManager
{
}
