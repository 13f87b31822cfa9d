/*
 * Implements INCYDevice, with most members doing nothing or returning fixed values such as true,
 * false, 0, 100 or empty strings. The behaviour that matters is the download flow. Init finds the
 * object tagged "TORDEZOProject", and DownloadApp then sends it button-state messages and toggles
 * a per-id running flag in mDownloadMngr. On the first press for an id it starts
 * SimulationDownload, which sends progress messages every 0.1 s. Init must run first, since every
 * SendMessage goes through tordezoProject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace QuaroNo.Common
{
    class TORDEZOEditorDevice : INCYDevice
    {

        #region INCYDevice 成员

        /// <summary>
        /// Stays null if no object carries the tag.
        /// </summary>
        Transform tordezoProject = null;

        bool mDownloading;

        /// <summary>
        /// 进度条测试
        /// </summary>
        public static int i = 0;

        public void Dispose()
        {

        }

        public void RequestDetailNet(long id, string cbName, string cbFunction)
        {
        }

        public void RequestDetail(long id, string cbName, string cbFunction)
        {
        }

        public void RequestGame(string cbName, string cbFunction)
        {
        }

        public void RequestGame(string category, int page, string cbName, string cbFunction)
        {

        }

        public void RequestRmdGame(int page, string cbName, string cbFunction)
        {
            
        }

        public void RequestRmdVideo(int page, string cbName, string cbFunction)
        {

        }

        public void RequestVideo(string cbName, string cbFunction)
        {

        }

        public void RequestVideo(string category, int page, string cbName, string cbFunction)
        {

        }

        public string GetStoreTask()
        {
            return string.Empty;
        }

        public void SendMessageToServer(string eventName, string param)
        {
        }

        public bool GetIsRended(long id)
        {
            return true;
        }

        public void SaveReded(long id)
        {
        }

        public int GetUnredNum(UIDataFactory.UIDataType type)
        {
            return 0;
        }

        public void SaveOpenLog(long id, string descripe)
        {
        }

        public string GetStateDes(int currentState, int totalBytes)
        {
            return string.Empty;
        }

        public bool GetIsDeleteData(long id)
        {
            return true;
        }

        public string GetFilePath(long id)
        {
            return "D://fakePath//test.mp4";
        }

        public void GetVideo(string receiveClassName, string receiveMethodName)
        {

        }

        public void GetGame(string receiveClassName, string receiveMethodName)
        {
        }

        public void OpenApp(string pkgName)
        {

        }

        public void RegisterPowerChange(string receiveClassName, string receiveMethodName)
        {

        }
        public void UnRegisterPowerChange()
        {

        }

        /// <summary>
        /// GetCurrentSounds also returns 100 and AddSounds and ReduceSounds change nothing, so the
        /// current value always equals the maximum.
        /// </summary>
        public int GetMaxSounds()
        {
            return 100;
        }

        public int GetCurrentSounds()
        {
            return 100;
        }

        public void AddSounds()
        { }

        public void ReduceSounds()
        { }

        /// <summary>
        /// SetLightValue does not store its argument, so this stays 100.
        /// </summary>
        public int GetLightValue()
        {
            return 100;
        }

        public void SetLightValue(int lightValue)
        {

        }

        /// <summary>
        /// Reads the same device identifier that ProjNetParam sends as dt.
        /// </summary>
        public string GetMobileDt()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public string GetMobileVersion()
        {
            return "2.0_build_1";
        }

        public string GetMobileLc()
        {
            return string.Empty;
        }

        public void GotoInstallPage()
        {
        }

        public string GetStoreRootPath()
        {
            return string.Empty;
        }

        //---------store

        public void Init()
        {
            if(GameObject.FindGameObjectWithTag("TORDEZOProject"))
            {
                tordezoProject = GameObject.FindGameObjectWithTag("TORDEZOProject").transform;
            }
        }

        /// <summary>
        /// 暂停或者继续
        /// </summary>
        /// <param name="receiveClassName"></param>
        /// <param name="receiveMethodName"></param>
        /// <param name="isAppinfo"></param>
        public void DownloadApp(EventArgs teminfo, string receiveClassName, string receiveMethodName, bool isAppinfo)
        {
            DownloadInfo downloadInfo = null;
            // teminfo must be ObjectParamArgs<AppInfo> when isAppinfo is true and
            // ObjectParamArgs<DownloadInfo> otherwise; an 'as' cast to the wrong type gives null
            // and the mParam access then throws.
            if(isAppinfo)
            {
                ObjectParamArgs<AppInfo> info = teminfo as ObjectParamArgs<AppInfo>;
                downloadInfo = info.mParam.ConvertToDownLoadInfo();
            }
            else
            {
                ObjectParamArgs<DownloadInfo> info = teminfo as ObjectParamArgs<DownloadInfo>;
                downloadInfo = info.mParam;
            }

            // Prefers the record already held by AllAppinfoModel for this id, so the status
            // changes below land on that shared object.
            if (UnitySingleton<AllAppinfoModel>.Instance.GetDownloadInfoByID(downloadInfo.mId) != null)
            {
                downloadInfo = UnitySingleton<AllAppinfoModel>.Instance.GetDownloadInfoByID(downloadInfo.mId);
            }

            // True in mDownloadMngr means running. On the first press the id is added as true and
            // the button gets "暂停" (pause). A second press flips it to false, sets mStatus to 2
            // and shows "继续" (continue); a third sets it true again with mStatus 3.
            if (mDownloadMngr.ContainsKey(downloadInfo.mId))
            {
                
                mDownloadMngr[downloadInfo.mId] = !mDownloadMngr[downloadInfo.mId];

                if (mDownloadMngr[downloadInfo.mId])
                {
                    downloadInfo.mStatus = 3;
                    tordezoProject.SendMessage("ReceiveBtnStateChange", downloadInfo.mId + ":暂停");
                }
                else
                {
                    downloadInfo.mStatus = 2;
                    tordezoProject.SendMessage("ReceiveBtnStateChange", downloadInfo.mId + ":继续");
                }
            }
            else
            {
                mDownloadMngr.Add(downloadInfo.mId, true);
                 tordezoProject.SendMessage("ReceiveBtnStateChange", downloadInfo.mId + ":暂停");
               // The coroutine is started only on the first press and runs on the KOFWindowManage
               // instance; later presses just flip the flag it polls.
               UnitySingleton<KOFWindowManage>.Instance.StartCoroutine(SimulationDownload(downloadInfo.mId));
            }
        }
        /// <summary>
        /// 模拟进度条
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        IEnumerator SimulationDownload(long id)
        {
            string sendmsg = string.Empty;
            // Sends 101 messages, from "id:0:100" to "id:100:100", about ten seconds of running
            // time. This local i hides the static field i.
            for (int i = 0; i <= 100; i++)
            {
                if (mDownloadMngr.ContainsKey(id) && !mDownloadMngr[id])
                {
                    yield return new WaitForSeconds(0.1f);
                    // Paired with the loop's i++, this keeps i unchanged while paused, so progress
                    // resumes from the same step.
                    i--;
                }
                else
                {
                    sendmsg = string.Format("{0}:{1}:{2}", id, i, 100);
                    tordezoProject.SendMessage("ReceiveStoreDownloadProgress", sendmsg);
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        /// <summary>
        /// 删除已经下载的应用
        /// </summary>
        /// <param name="appinfo"></param>
        /// <param name="receiveClassName"></param>
        /// <param name="receiveMethodName"></param>
        public void DeleteApp(AppInfo appinfo, string receiveClassName, string receiveMethodName)
        {
            DownloadInfo info = appinfo.ConvertToDownLoadInfo();
        }

        public DownloadInfo GetAppInfoState(AppInfo appinfo)
        {
            // Saving here makes the record available to DownloadApp's GetDownloadInfoByID lookup
            // for the same id.
            DownloadInfo info = appinfo.ConvertToDownLoadInfo();
            UnitySingleton<AllAppinfoModel>.Instance.SaveDownloadInfo(info);
            return info;
        }

        /// <summary>
        /// 允许非WIFI环境继续下载
        /// </summary>
        /// <param name="appinfo"></param>
        /// <param name="receiveClassName"></param>
        /// <param name="receiveMethodName"></param>
        public void AllowDownloadForNoWifi(AppInfo appinfo, string receiveClassName, string receiveMethodName)
        {
            DownloadInfo info = appinfo.ConvertToDownLoadInfo();
        }

        /// <summary>
        /// 模拟下载
        /// </summary>
        private Dictionary<long, bool> mDownloadMngr = new Dictionary<long, bool>();

        #endregion

        public bool GetAccessBilityEnable()
        {
            return false;
        }
        /// <summary>
        /// 安装应用
        /// </summary>
        /// <param name="appinfo"></param>
        public void InstallApk(AppInfo appinfo)
        {
        }

        public void GotoLogin()
        {

        }

        public bool IsLogin()
        {
            return false;
        }

        public bool IsVlcPlayer()
        {
            return false;
        }

        public bool IsConnect()
        {
            return false;
        }

        public string GetBlueToothDeviceName()
        {
            return string.Empty;
        }

        public string GetBlueToothDeviceAddress()
        {
            return string.Empty;
        }

        public long GetInternetSpeed()
        {
            return 0;
        }

        public string PeekStoreTask()
        {
            return string.Empty;
        }

        public void GotoStore()
        {
        }

        public void AdjustSound(int value)
        {
        }

        public void AdjustLight(int value)
        {
        }

        public bool IsHasGyroscope()
        {
            return true;
        }

        ~TORDEZOEditorDevice()
        {
        }

    }
}
