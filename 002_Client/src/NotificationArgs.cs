/***********************************************
 * 事件参数
 **********************************************/
using System;

/// <summary>
/// 缩略图生成完成
/// </summary>
public class CreateThumbArgs : EventArgs
{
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

    public bool mIsFinished;

    public int mCurBytes;

    public int mTotalBytes;

    public ButtonState(string nativeData)
    {
        mButtonState = nativeData ?? "";
        string[] parts = mButtonState.Split(':');
        long.TryParse(parts[0], out mID);
        if (parts.Length == 3 && int.TryParse(parts[1], out mCurBytes) && int.TryParse(parts[2], out mTotalBytes))
        {
            mIsFinished = mTotalBytes > 0 && mCurBytes >= mTotalBytes;
            mProcess = (mTotalBytes > 0 ? mCurBytes * 100L / mTotalBytes : 0) + "%";
        }
    }
}

/// <summary>
/// 单个参数
/// </summary>
public class ObjectParamArgs<T> : EventArgs
{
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
