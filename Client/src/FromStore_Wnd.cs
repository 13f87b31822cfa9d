/// <summary>
/// The banner over a film from the store: TopUILayerManager opens it and the caller's init sets
/// the title.
/// </summary>
public class FromStore_Wnd : WindowBase
{
    public string mMovieTitle;

    public override void Init(Callback<WindowBase> initFunc = null)
    {
        if (initFunc != null)
        {
            initFunc(this);
        }
    }
}
