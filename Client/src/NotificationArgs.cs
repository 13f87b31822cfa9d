/***********************************************
 * 事件参数
 **********************************************/
using System;
using UnityEngine;

/// <summary>
/// 缩略图生成完成
/// </summary>
public class CreateThumbArgs : EventArgs
{
    /// <summary>
    /// Filled by UIDataFactory.NotifyCreateThumbFinished, which raises CreateThumbFinished only
    /// after File.Exists finds this path, so a handler gets a thumbnail already on disk.
    /// </summary>
    public string mThumbPath;

    public CreateThumbArgs(string thumbPath)
    {
        mThumbPath = thumbPath;
    }
}

/// <summary>
/// The store's word on a download, as the native side sends it: "id:label" for a new button
/// state, or "id:current:total" in bytes for progress.
/// </summary>
public class ButtonState : EventArgs
{
    public long mID;

    /// <summary>
    /// "id:label"
    /// </summary>
    public string mButtonState;

    /// <summary>
    /// The progress as a percentage text, "45%".
    /// </summary>
    public string mProcess;

    /// <summary>
    /// True only when the progress form's byte count has reached a positive total; a label message
    /// or a zero total leaves it false.
    /// </summary>
    public bool mIsFinished;

    /// <summary>
    /// The byte counts are set only by the three-part form; for a two-part label such as "7:label"
    /// both stay 0 and mProcess stays null.
    /// </summary>
    public int mCurBytes;

    public int mTotalBytes;

    public ButtonState(string nativeData)
    {
        // Null becomes an empty string so Split has text to work on; that yields one empty part,
        // whose parse fails and leaves mID 0.
        mButtonState = nativeData ?? "";
        string[] parts = mButtonState.Split(':');
        long.TryParse(parts[0], out mID);
        // The part count is tested first and && short-circuits, so a label message never reaches
        // the byte parses.
        if (parts.Length == 3 && int.TryParse(parts[1], out mCurBytes) && int.TryParse(parts[2], out mTotalBytes))
        {
            // A total of 0 never counts as finished, and the next line shows "0%" for it rather
            // than dividing by zero.
            mIsFinished = mTotalBytes > 0 && mCurBytes >= mTotalBytes;
            // Multiplying by 100L keeps the product in long, since an int product overflows once
            // mCurBytes passes about 21.4 million; for "7:512:2048" this is 51200 / 2048 = 25, so
            // "25%". Integer division drops the fraction, so 2047 of 2048 shows 99%.
            mProcess = (mTotalBytes > 0 ? mCurBytes * 100L / mTotalBytes : 0) + "%";
        }
    }
}

/// <summary>
/// 单个参数
/// </summary>
public class ObjectParamArgs<T> : EventArgs
{
    /// <summary>
    /// A handler must cast args to the same closed type to read this, as with the
    /// ObjectParamArgs&lt;int&gt;(1) that SRYYPlayCtrl_Wnd's replay sends.
    /// </summary>
    public T mParam;

    public ObjectParamArgs(T param)
    {
        mParam = param;
    }
}

/// <summary>
/// 当前模块
/// </summary>
public class AppType : EventArgs
{
    public string type;

    public AppType(string type)
    {
        this.type = type;
    }
}

/// <summary>
/// 一页数据的范围 [start, end) 与总数
/// </summary>
public class ShowDataCount : EventArgs
{
    public int start;
    public int end;
    public int count;

    public ShowDataCount(int start, int end, int count)
    {
        this.start = start;
        this.end = end;
        this.count = count;
    }
}

/// <summary>
/// 一页数据的范围 [start, end) 与是否还有下一页
/// </summary>
public class ShowDataBool : EventArgs
{
    public int start;
    public int end;
    public bool flag;

    public ShowDataBool(int start, int end, bool flag)
    {
        this.start = start;
        this.end = end;
        this.flag = flag;
    }
}

/// <summary>
/// 翻页: true 下一页, false 上一页; 或者是否还有下一页
/// </summary>
public class PageCtrl : EventArgs
{
    public bool flag;

    public PageCtrl(bool flag)
    {
        this.flag = flag;
    }
}

/// <summary>
/// 是否还有下一页, 当前页与总页数, 以及前后的游标
/// </summary>
public class HasMoreFlag : EventArgs
{
    public bool flag;
    public int index;
    public int total;
    public string firstCursor;
    public string lastCursor;

    public HasMoreFlag(bool flag, int index, int total, string firstCursor, string lastCursor)
    {
        this.flag = flag;
        this.index = index;
        this.total = total;
        this.firstCursor = firstCursor;
        this.lastCursor = lastCursor;
    }
}

/// <summary>
/// 点击的按钮
/// </summary>
public class ClickUIInfo : EventArgs
{
    public Transform mClickButton;

    public ClickUIInfo(Transform clickButton)
    {
        mClickButton = clickButton;
    }
}

public class SwitchPageArgs : EventArgs
{
    public int mPageNum;

    public SwitchPageArgs(int pageNum)
    {
        mPageNum = pageNum;
    }
}

/// <summary>
/// 详情的应用 ID
/// </summary>
public class DetailInfoArgs : EventArgs
{
    public long ID;

    public DetailInfoArgs(long id)
    {
        ID = id;
    }
}

public class VedioArgs : EventArgs
{
    public Transform mCurrentVedio;

    public VedioArgs(Transform currentVedio)
    {
        mCurrentVedio = currentVedio;
    }
}

public class SliderArgs : EventArgs
{
    public float mCurrentValue;

    public SliderArgs(float currentValue)
    {
        mCurrentValue = currentValue;
    }
}

public class BngActionBottonArgs : EventArgs
{
    public Transform mCurrentBotton;

    public BngActionBottonArgs(Transform currentBotton)
    {
        mCurrentBotton = currentBotton;
    }
}

/// <summary>
/// A handler casting to ObjectParamArgs&lt;bool&gt; also accepts this subclass, but one testing for
/// BoolParamArgs misses a plain ObjectParamArgs&lt;bool&gt;.
/// </summary>
public class BoolParamArgs : ObjectParamArgs<bool>
{
    public BoolParamArgs(bool param) : base(param)
    {
    }
}

/// <summary>
/// 返回列表时的播放位置、视频路径与标题
/// </summary>
public class ReturnVideoListArgs : EventArgs
{
    public int mPlayPostion;
    public string mVideoPath;
    public string mVideoTitle;

    public ReturnVideoListArgs(int playPostion, string videoPath, string videoTitle)
    {
        mPlayPostion = playPostion;
        mVideoPath = videoPath;
        mVideoTitle = videoTitle;
    }
}

/// <summary>
/// 播放完成: 视频名、路径与附加信息
/// </summary>
public class PlayCompleteAgain : EventArgs
{
    public string mVideoName;
    public string mVideoPath;
    public string mExtra;

    public PlayCompleteAgain(string videoName, string videoPath, string extra)
    {
        mVideoName = videoName;
        mVideoPath = videoPath;
        mExtra = extra;
    }
}
