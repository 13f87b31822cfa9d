namespace Common
{
    /// <summary>
    /// 网络公共定义
    /// </summary>
    public class NetCommon
    {
        /// <summary>
        /// The error codes KOFNetManager.GetErrCode gives: 0 for none, NetProtoBase.NET_ERROR for
        /// a failed or timed-out request.
        /// </summary>
        public enum CommonError
        {
            NoError = 0,
            NetError = 10000,
        }
    }
}
