using System;
using QuaroNo.Common;

namespace QuaroNo
{
    /// <summary>
    /// The device SDK's client: the Bluetooth handle, the store root and lists, the store page and
    /// the downloads, answered through the launcher object's callbacks.
    /// </summary>
    public interface INCYDevice
    {
        void Init();

        void Dispose();

        bool IsConnect();

        string GetBlueToothDeviceName();

        string GetBlueToothDeviceAddress();

        string GetStoreRootPath();

        void GetVideo(string receiveClassName, string receiveMethodName);

        void GetGame(string receiveClassName, string receiveMethodName);

        void GotoStore();

        /// <summary>
        /// Starts a download, or pauses / resumes one already started.
        /// </summary>
        void DownloadApp(EventArgs teminfo, string receiveClassName, string receiveMethodName, bool isAppinfo);
    }
}

namespace QuaroNo.Api
{
    /// <summary>
    /// The device client this machine has: the no-device client, as there is no headset.
    /// </summary>
    public class TORDEZODevice
    {
        public INCYDevice TORDEZOClient = new TORDEZOEditorDevice();
    }
}
