// Stand-in for the launcher's Java side: the com.unity.data classes (server data, store downloads, local data).
namespace com.unity.data
{
    public class NetDataManager
    {
    }

    public class DownloadCommand
    {
        string mObject, mMethod;

        /// <summary>Progress goes to this object and method, "id:current:total".</summary>
        public void RegistProgressNotification(string objectName, string method) { mObject = objectName; mMethod = method; }
        public void UnRegistProgressNotification() { mObject = mMethod = null; }
        public bool Registered { get { return mObject != null; } }
    }

    public class LocalDataManager
    {
    }
}
