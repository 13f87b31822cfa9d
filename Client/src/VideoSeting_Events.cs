/// <summary>
/// Events of the cinema player window VideoSeting_Wnd; its buttons send them by their names.
/// </summary>
public static class VideoSeting_Events
{
    public static readonly string EventHead = "VideoSeting_";
    public static readonly string Allow4GBtn = EventHead + "Allow4G";
    public static readonly string OpenWnd = EventHead + "OpenWnd";
}
