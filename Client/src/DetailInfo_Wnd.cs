/// <summary>
/// The detail window; its delete button's success is the event the models follow.
/// </summary>
public class DetailInfo_Wnd : KOFWindowBase
{
    public static readonly string EventHead = "DetailInfo_";
    public class DetailInfo_Events
    {
        public static readonly string DeleteSuccess = EventHead + "DeleteSuccess";
    }

    public override void Awake()
    {
        base.Awake();
        mAssetBundleName = "detailinfo_page";
        mAssetName = "DetailInfo_Wnd";
    }
}
