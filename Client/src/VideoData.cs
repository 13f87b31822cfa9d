/*
 * Plain data classes for video and tab details with public parameterless constructors and no
 * logic. ApkFile and VideoFile share one shape: url, m3u8, size and a nested VideoInfo.
 * StreamingMediaUrl wraps a bodyurl holding a single url, and TabCategory pairs a label with a
 * category.
 */
using UnityEngine;
public class ApkFile{
    public ApkFile(){}
    public string url {
        get;set;
    }
    public string m3u8{
        get;set;
    }
    public long size{
        get;set;
    }
    public VideoInfo avInfo{
        get;set;
    }
}
public class VideoFile{
    public VideoFile()
    {
        
    }

    public string url
    {
        get;set;
    }
    public string m3u8
    {
        get;set;
    }

    public long size
    {
        get;set;
    }

    public VideoInfo avInfo
    {
        get;set;
    }
}
/// <summary>
/// Width and height are integers, while bitrate and duration are doubles.
/// </summary>
public class VideoInfo{
    public VideoInfo()
    {
        
    }
    public int height
    {
        get;set;
    }
    public int width
    {
        get;set;
    }
    public double bitrate
    {
        get;set;
    }

    public double duration
    {
        get;set;
    }
}
public class StreamingMediaUrl
{
    /// <summary>
    /// Public field rather than property; it stays null until assigned.
    /// </summary>
    public bodyurl body;
    public StreamingMediaUrl()
    {
    }
}
public class bodyurl
{
    public string url;
    public bodyurl()
    {
    }
}

public class TabCategory
{
    public TabCategory()
    {
    }


    public string label
    {
        get;set;
    }
    public string category
    {
        get;set;
    }
}
