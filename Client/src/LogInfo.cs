/// <summary>
/// Plain data record holding a device ID, an ID, a score and text.
/// </summary>
public class LogInfo  {

	public string DeviceID;

	public long ID;

	public int  Score;
	public string Content;
}
