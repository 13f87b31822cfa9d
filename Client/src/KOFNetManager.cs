/// <summary>
/// The request manager under its newer name; JALTETECNetManager is the same manager under
/// its older name.
/// </summary>
public class KOFNetManager : JALTETECNetManager
{
}
