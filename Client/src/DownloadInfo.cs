using UnityEngine;

/// <summary>
/// Serialized with SimpleJson and sent to the store plugin, so each property name becomes a JSON
/// key and renaming one changes what the plugin receives.
/// </summary>
public class DownloadInfo {
	public DownloadInfo()
	{
	}

    /// <summary>
    /// 下载ID.
    /// </summary>
    public long mId
    {
        get;
        set;
    }

	/// <summary>
	/// 下载状态.
	/// </summary>
	public int mStatus
	{
		get;
		set;
	}
	
	/// <summary>
	/// 当前已下载字节数.
	/// </summary>
	public int mCurrentBytes
	{
		// An int caps byte counts at 2,147,483,647, about 2 GB.
		get;
		set;
	}
	
	/// <summary>
	/// 下载文件的总字节数,如果未获取则为-1.
	/// </summary>
	public int mTotalBytes
	{
		// Check for -1 before computing progress; for example, 512 * 100 / 1024 gives 50 percent.
		get;
		set;
	}
	
	/// <summary>
	/// 下载文件的URL.
	/// </summary>
	public string mApkUrl
	{
		get;
		set;
	}
	
    /// <summary>
    /// 下载文件的服务器ICON URL.
    /// </summary>
    public string mIconUrl
    {
        get;
        set;
    }

    /// <summary>
    /// 下载文件的启动图标 URL.
    /// </summary>
    public string mLauncherIconUrl
    {
        get;
        set;
    }

	/// <summary>
	/// 下载任务的文件名.
	/// </summary>
	public string mTitle
	{
		get;
		set;
	}
	
	/// <summary>
	/// 下载文件的评分 1~5的范围.
	/// </summary>
	public int mScore
	{
		get;
		set;
	}
	
	/// <summary>
	/// 下载文件的简介.
	/// </summary>
	public string mBrief
	{
		get;
		set;
	}
	
	/// <summary>
	/// 下载文件的下载次数.
	/// </summary>
	public int mDownloadCnt
	{
		get;
		set;
	}
	
	/// <summary>
	/// 应用App的类别。.
	/// </summary>
	public string mApkType
	{
		get;
		set;
	}
	
	/// <summary>
	/// 包名.
	/// </summary>
	public string mPkgName
	{
		get;
		set;
	}
	
	/// <summary>
	/// 上次下载的ETag,判断资源是否被修改过.
	/// </summary>
	public string mEtag
	{
		get;
		set;
	}
	
	/// <summary>
	/// 判断什么时候更改,影响下载的标志.
	/// </summary>
	public long mCompareTime
	{
		get;
		set;
	}
	
	/// <summary>
	/// 本地apk文件的地址.
	/// </summary>
	public string mAddress
	{
		get;
		set;
	}
	
	/// <summary>
	/// 下载文件的apk的类别,0为默认类别，1为精品热卖，2为爆游推荐.
	/// </summary>
	public string mTag
	{
		get;
		set;
	}
	
	/// <summary>
	/// 用于判断客户端版本是否已被读取过.
	/// </summary>
	public bool mHasRead
	{
		get;
		set;
	}
	
	/// <summary>
	/// 历史数据库表里是否被删除.
	/// </summary>
	public bool mDeleted
	{
		get;
		set;
	}
	
	/// <summary>
	/// 小喇叭中需要的所有下载信息.
	/// </summary>
	public string[] mControls
	{
		get;
		set;
	}

    /// <summary>
    /// 小喇叭是否在发送下载信息的进程.
    /// </summary>
    public bool mHasActiveThread
    {
        get;
        set;
    }

    /// <summary>
    /// 小喇叭是否已下载,包括正在下载中的已经下载下来的.
    /// </summary>
    public bool mIfDownLoaded
    {
        get;
        set;
    }

    /// <summary>
    /// 小喇叭是否已下载并且已安装,不包括正在下载中的.
    /// </summary>
    public bool mIfDownLoadedFinishd
    {
        get;
        set;
    }

	public DownloadInfo Clone()
	{
		// MemberwiseClone is shallow: mControls is shared with the copy, so changing its elements
		// affects both.
		return this.MemberwiseClone() as DownloadInfo;
	}
}
