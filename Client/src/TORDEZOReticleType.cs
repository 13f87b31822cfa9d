/// <summary>
/// The gaze cursor's images: the filling point, or an arrow up or down.
/// </summary>
public enum TORDEZOReticleType
{
    Point,
    UpArrow,
    DownArrow,
}
