/*
 * Defines the event-name strings for messages coming from the Android side. Each value is spelled
 * the same as its field, so senders and listeners share one constant and don't repeat literals.
 */
using UnityEngine;

public static class AndroidEvents
{
    /// <summary>
    /// These are static readonly fields rather than const, so they are read at run time and cannot
    /// be used as switch case labels or attribute arguments.
    /// </summary>
    public static readonly string AndroidReceive_HeadsetClick = "AndroidReceive_HeadsetClick";   //按下头显主页键    
    public static readonly string AndroidReceive_BtnStateChange = "AndroidReceive_BtnStateChange";   //手柄按键状态改变    

    public static readonly string AndroidReceive_DownloadProcess = "AndroidReceive_DownloadProcess";   //下载进度
    public static readonly string AndroidReceive_DownloadFinish = "AndroidReceive_DownloadFinish";   //下载完成

    public static readonly string AndroidReceive_OnSingleClick = "AndroidReceive_OnSingleClick";   //单击 单位：点击/次
    public static readonly string AndroidReceive_OnDoubleClick = "AndroidReceive_OnDoubleClick";   //双击 单位：点击/次
    public static readonly string AndroidReceive_OnLongPress = "AndroidReceive_OnLongPress";   //长按  单位：秒


    public static readonly string AndroidReceive_InsertHeadphone = "AndroidReceive_InsertHeadphone"; //插入耳机
    public static readonly string AndroidReceive_PullOutHeadphone = "AndroidReceive_PullOutHeadphone"; //拔出耳机

    public static readonly string AndroidReceive_DeleteApp = "AndroidReceive_DeleteApp";//删除程序
    public static readonly string AndroidReceive_Allow3GDownload = "AndroidReceive_Allow3GDownload"; //允许3G网络状态下载
    public static readonly string AndroidReceive_BatteryChange = "AndroidReceive_BatteryChange"; //电池电量变化
}
