/// <summary>
/// @ class game's data
/// 游戏下载类.
/// </summary>
public class AppInfo 
{
    /// <summary>
    /// The empty public constructor lets a JSON deserializer create the object before filling its
    /// properties.
    /// </summary>
    public AppInfo()
    {
        
    }
	/// <summary>
	/// @ id id
	/// 游戏的id.
	/// </summary>
	public long id
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 下载数量
	/// 游戏的下载量.
	/// </summary>
    public int downloadCnt
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏描述 
	/// 游戏的简介.
	/// </summary>
	public string desc
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏icon下载地址 
	/// 游戏icon的链接.
	/// </summary>
	public string iconAccess
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 总的得分 
	/// 游戏的总得分.
	/// </summary>
    public int score
    {
        // score is a total and scoreCnt the number of ratings. An average is score / scoreCnt, for
        // example 45 / 10 = 4 in int division, so guard against scoreCnt being 0.
        get;
        set;
    }
	
	/// <summary>
	/// @ 总的评分个数 
	/// 游戏的总评分个数.
	/// </summary>
    public int scoreCnt
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 版本号
	/// 游戏的版本号.
	/// </summary>
    public int versionCode
    {
        // versionCode is numeric and compares directly; versionName is text for display.
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏类型 
	/// 游戏的类别.
	/// </summary>
    public string type
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 电池分数 
	/// 游戏的电池分数.
	/// </summary>
    public int batteryScore
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏截图链接 
	/// 游戏的截图.
	/// </summary>
    public string[] previewsAccess
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏子标题 
	/// 游戏的子标题.
	/// </summary>
    public string subTitle
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏语言 
	/// 游戏的语言.
	/// </summary>
    public string languages
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏名称 
	/// 游戏名称.
	/// </summary>
    public string name
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏包名 
	/// 游戏的包名.
	/// </summary>
    public string pkg
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ gpu得分 
	/// 游戏的gpu得分.
	/// </summary>
    public int gpuScore
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏版本名 
	/// 游戏的版本名称.
	/// </summary>
    public string versionName
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏简介 
	/// 游戏的简介.
	/// </summary>
    public string shortDesc
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏下载地址 
	/// 游戏的下载地址.
	/// </summary>
    public string url
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏是否需要陀螺仪 
	/// 游戏是否需要陀螺仪 1表示需要.
	/// </summary>
    public int needGyroscope
    {
        // The need flags are ints, not bools: 1 means needed, so compare with 1.
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏是否需要感应器  
	/// 游戏是否需要感应器 1表示需要.
	/// </summary>
    public int needAccelerometer
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏是否需要3D眼镜  
	/// 游戏是否需要3D眼镜 1表示需要.
	/// </summary>
    public int needCardboard
    {
        get;
        set;
    }
	
	/// <summary>
	/// @ 游戏是否需要摇杆 
	/// 游戏是否需要摇杆 1表示需要.
	/// </summary>
    public int needJoystick
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的类别
    /// 游戏的类别.
    /// </summary>
    public string category
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的价格
    /// 游戏的价格.
    /// </summary>
    public int price
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的操作商家
    /// 如电信,移动,联调.
    /// </summary>
    public string[] isps
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的制作商
    /// 游戏的制作商.
    /// </summary>
    public string developer
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的CPU分数
    /// 游戏的CPU分数.
    /// </summary>
    public int cpuScore
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的付费类型
    /// 游戏的付费类型.
    /// </summary>
    public string chargeType
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的大小
    /// 游戏的大小.
    /// </summary>
    public int apkSize
    {
        // An int limits the size to 2,147,483,647 in whatever unit the server sends.
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的主标题
    /// 游戏的主标题.
    /// </summary>
    public string mainTitle
    {
        get;
        set;
    }

    /// <summary>
    /// @ 用户评分
    /// 游戏的用户评分.
    /// </summary>
    public int userScore
    {
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的标签
    /// 游戏的标签.
    /// </summary>
    public Tag[] validTags
    {
        // Each Tag carries its own name and hexRgb color string.
        get;
        set;
    }

    /// <summary>
    /// @ 游戏的控制器组
    /// 游戏的控制器组.
    /// </summary>
    public string[] controls
    {
        get;
        set;
    }

    public AppInfo Clone()
    {
        return (AppInfo)MemberwiseClone();
    }

    /// <summary>
    /// The store's download record of this app: not downloaded yet (status 0).
    /// </summary>
    public DownloadInfo ConvertToDownLoadInfo()
    {
        DownloadInfo info = new DownloadInfo();
        info.mId = id;
        info.mTitle = name;
        info.mIconUrl = iconAccess;
        info.mApkUrl = url;
        info.mScore = score;
        info.mBrief = shortDesc;
        info.mDownloadCnt = downloadCnt;
        info.mApkType = type;
        info.mPkgName = pkg;
        info.mTotalBytes = apkSize;
        info.mControls = controls;
        return info;
    }
}

/// <summary>
/// @ Class game's label
/// 游戏的标签类别.
/// </summary>
public class Tag
{
    public Tag()
    {
        
    }
    /// <summary>
    /// @ label的名字
    /// 游戏标签的名字.
    /// </summary>
    public string name
    {
        get;
        set;
    }
    //标签的颜色.
    public string hexRgb
    {
        // The color is stored as text and must be parsed into a Color before it can tint UI.
        get;
        set;
    }
}
