/// <summary>
/// @ class game's category data
/// 游戏的类别.
/// </summary>
public class Category
{
	/// <summary>
	/// @ 游戏类型 
	/// 游戏apk的类别.
	/// </summary>
	public string appType;
	
	/// <summary>
	/// @ 游戏类型
    /// 游戏总类别.
	/// </summary>
	public string category;
	
	/// <summary>
	/// @ 游戏标签 
	/// 游戏总类别的 加热 最逗 最新 汉化.
	/// </summary>
	public string label;
	
	/// <summary>
	/// @ 游戏个数
	/// 总类别游戏的个数.
	/// </summary>
	public int sum;
	
	/// <summary>
	/// @ 头像链接 
	/// 游戏icon的链接.
	/// </summary>
	public  string iconAccess;

	/// <summary>
	/// 类别下的应用
	/// </summary>
	public AppInfo[] apps;

    /// <summary>
    /// GetCategoryGameDownloadInfo reads Length here, so this array is expected to be set.
    /// </summary>
    public DownloadInfo[] AllDonwnloadInfo;
}
