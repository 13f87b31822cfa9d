/// <summary>
/// The volume and brightness panel of the settings bar.
/// </summary>
public class SetingVoiveAndLight
{
    public class SetingVoiveAndLightEvent
    {
        public static readonly string CloseButton = "SetingVoiveAndLight_CloseButton";
    }
}
