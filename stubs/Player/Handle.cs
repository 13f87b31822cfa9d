// Stand-in for the headset's device client with a Bluetooth handle connected (a device, not rebuilt here). The host
// hands it out instead of the no-device client when the setting KOF_HANDLE names a handle, as "name|address": it
// answers the connection, the handle's name and its address from that setting, and hands every other call to the
// no-device client.
using System;
using QuaroNo;
using QuaroNo.Api;

namespace Player
{
    public class Handle : INCYDevice
    {
        readonly string mName;
        readonly string mAddress;
        readonly INCYDevice mNoDevice;

        Handle(string setting, INCYDevice noDevice)
        {
            string[] parts = setting.Split('|');
            mName = parts[0];
            mAddress = parts.Length > 1 ? parts[1] : "";
            mNoDevice = noDevice;
        }

        /// <summary>Hands the device client its start needs: the handle KOF_HANDLE names, else the no-device client.</summary>
        public static void Connect()
        {
            TORDEZODevice device = Singleton<TORDEZODevice>.Instance;
            Handle connected = device.TORDEZOClient as Handle;
            INCYDevice noDevice = connected != null ? connected.mNoDevice : device.TORDEZOClient;
            string setting = Environment.GetEnvironmentVariable("KOF_HANDLE");
            device.TORDEZOClient = string.IsNullOrEmpty(setting) ? noDevice : new Handle(setting, noDevice);
        }

        public bool IsConnect() { return true; }
        public string GetBlueToothDeviceName() { return mName; }
        public string GetBlueToothDeviceAddress() { return mAddress; }

        public void Init() { mNoDevice.Init(); }
        public void Dispose() { mNoDevice.Dispose(); }
        public string GetStoreRootPath() { return mNoDevice.GetStoreRootPath(); }
        public void GetVideo(string receiveClassName, string receiveMethodName) { mNoDevice.GetVideo(receiveClassName, receiveMethodName); }
        public void GetGame(string receiveClassName, string receiveMethodName) { mNoDevice.GetGame(receiveClassName, receiveMethodName); }
        public void GotoStore() { mNoDevice.GotoStore(); }
        public void DownloadApp(EventArgs teminfo, string receiveClassName, string receiveMethodName, bool isAppinfo)
        {
            mNoDevice.DownloadApp(teminfo, receiveClassName, receiveMethodName, isAppinfo);
        }
    }
}
