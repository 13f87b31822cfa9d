/*
 * Drives the hall scene's device-facing parts: native callbacks sent to the TelveTraProject
 * receiver, handle input and its settings window, the no-device download client, the view mode
 * window, the gaze reticle, and the list requests of AllAppinfoModel against the local Serve
 * server. Listen records every event of a name from NotificationCenter. Run starts a request
 * coroutine on the model's object and pumps frames until it ends. Shown turns Find's
 * ArgumentException for a missing path into false. Each test first opens the hall through
 * OpenMain, so the countdown is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KofEngine;
using QuaroNo;
using QuaroNo.Api;
using UnityEngine;
using Xunit;
using Image = UnityEngine.UI.Image;

namespace Client.Tests
{
    public class DeviceTests : Fixture
    {
        /// <summary>
        /// This is the receiver name given to SendNativeMessage and the caller name passed to
        /// DownloadApp.
        /// </summary>
        const string Entry = "TelveTraProject";
        /// <summary>
        /// This is the Main scene with its countdown skipped, then the hall scene, given three
        /// frames to build.
        /// </summary>
        static void OpenHall()
        {
            OpenMain();
            KOFSceneManage.Instance.OpenScene("hall");
            Engine.RunFrames(3);
        }

        /// <summary>
        /// The handler is never removed. Each list collects, in order, the arguments of every event
        /// of that name fired after the call.
        /// </summary>
        static List<EventArgs> Listen(string name)
        {
            var heard = new List<EventArgs>();
            NotificationCenter.Instance.AddEventHandler(name, (s, e) => heard.Add(e));
            return heard;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the event carries an argument of another type.
        /// </summary>
        static T Param<T>(EventArgs e) { return ((ObjectParamArgs<T>)e).mParam; }

        static UILabel NGUILabel(string path) { return Find(path).GetComponent<UILabel>(); }

        /// <summary>
        /// Then sets done only after the nested job has finished. Until gives up after 300 frames,
        /// so a request that never ends fails the Assert instead of hanging the test.
        /// </summary>
        static void Run(IEnumerator job)
        {
            bool done = false;
            UnitySingleton<AllAppinfoModel>.Instance.StartCoroutine(Then(job, () => done = true));
            Until(() => done);
            Assert.True(done);
        }

        /// <summary>
        /// Yielding an IEnumerator from a coroutine runs it as a nested coroutine and resumes only
        /// when it completes.
        /// </summary>
        static IEnumerator Then(IEnumerator job, Action after) { yield return job; after(); }

        /// <summary>
        /// Find throws ArgumentException for a path that does not exist, which is read here as not
        /// shown.
        /// </summary>
        static bool Shown(string path)
        {
            try { return Find(path) != null; }
            catch (ArgumentException) { return false; }
        }

        /// <summary>
        /// This returns null when no message box is open.
        /// </summary>
        static string Prompt() { return Shown("MessageBoxStyle_Wnd/Text") ? Label("MessageBoxStyle_Wnd/Text").text : null; }

        [Fact]
        public void TheLauncherPassesThePhoneCallbacksOnAsEvents()
        {
            // Mapping custom input 1 to B makes the B key press below act as the handle's cancel.
            PlayerPrefs.SetString("CustomInput_1", "B");
            OpenHall();
            var battery = Listen(AndroidEvents.AndroidReceive_BatteryChange);
            var progress = Listen(AndroidEvents.AndroidReceive_DownloadProcess);
            var finish = Listen(AndroidEvents.AndroidReceive_DownloadFinish);
            var deleted = Listen(AndroidEvents.AndroidReceive_DeleteApp);
            var cancel = Listen(InputCtrlManager.HandleCtrl_Cancel);
            // The battery value 80 arrives as an int parameter. The progress message is id,
            // current and total, so "7:100:100" is complete and yields both a progress and a
            // finish event.
            Engine.SendNativeMessage(Entry, "ReceiveGetBatteryInfo", "80");
            Engine.SendNativeMessage(Entry, "ReceiveStoreDownloadProgress", "7:100:100");
            Engine.SendNativeMessage(Entry, "ReceiveButtonClickDelete", "7");
            Engine.SendNativeMessage(Entry, "InsertHeadphone", "");
            Engine.RunFrames(2);
            Assert.Equal(80, Param<int>(battery[0]));
            Assert.Equal(7, Param<ButtonState>(progress[0]).mID);
            Assert.Single(finish);
            Assert.Single(deleted);

            // With input switched to the handle, the prompt raised by InsertHeadphone is expected
            // on screen.
            NotificationCenter.Instance.NotifyEvent(InputCtrlManager.SwitchInputCtrl, new ObjectParamArgs<Input_Type>(Input_Type.HandleController));
            Assert.True(Shown("MsgRoot/MessageBoxStyle_Wnd"));
            Engine.PressKey(KeyCode.B);
            Engine.RunFrames(3);
            Assert.Single(cancel);
            // The handle's cancel closes the headphone prompt.
            Assert.False(Shown("MessageBoxStyle_Wnd"));
        }

        [Fact]
        public void InputIsTheHandleOnlyForTheStoredDeviceWithTheSwitchOn()
        {
            // The test pairs the device name Pad with the address AA. The handle is used while the
            // stored BlueToothDeviceAddr is AA, and Pad is the name the handle settings tip shows.
            Environment.SetEnvironmentVariable("KOF_HANDLE", "Pad|AA");
            try
            {
                PlayerPrefs.SetString(PlayerPrefsMngr.BlueToothDeviceAddr, "AA");
                PlayerPrefs.SetInt(PlayerPrefsMngr.Handle_Switch_On, 1);
                OpenHall();
                Assert.Equal(Input_Type.HandleController, GazeTarget.mInputType);
                Press("DoubleTab/DoubleBtn");
                Press("DoubleTab/BtnRoot/HandleSetBtn");
                Engine.RunSeconds(1);
                Assert.Equal("Pad", NGUILabel("MiddlePanel/Tips/content").text);

                // A fresh engine with the stored address changed to BB no longer matches, so after
                // four seconds input stays with the head.
                Engine.Reset();
                PlayerPrefs.SetString(PlayerPrefsMngr.BlueToothDeviceAddr, "BB");
                OpenHall();
                Engine.RunSeconds(4);
                Assert.Equal(Input_Type.HeadController, GazeTarget.mInputType);
            }
            finally { Environment.SetEnvironmentVariable("KOF_HANDLE", null); }
        }

        [Fact]
        public void TheNoDeviceClientDownloadsWithPauseAndResume()
        {
            OpenHall();
            AllAppinfoModel model = UnitySingleton<AllAppinfoModel>.Instance;
            // Each DownloadApp call on the same app moves its download on. The statuses checked
            // after the three calls are 3, then 2 with some bytes done, then 5 with the finished
            // flag set.
            var app = new AppInfo { id = 41, name = "Sea", type = GlobalDefine.TYPE_VIDEO };
            // The record saved here is the one GetDownloadInfoByID returns. Later checks read that
            // same object, so they rely on the client updating it in place.
            model.SaveDownloadInfo(app.ConvertToDownLoadInfo());
            Engine.Frame();
            var args = new ObjectParamArgs<AppInfo>(app);
            INCYDevice client = Singleton<TORDEZODevice>.Instance.TORDEZOClient;
            client.DownloadApp(args, Entry, "", true);
            DownloadInfo info = model.GetDownloadInfoByID(41);
            Engine.RunSeconds(1);
            Assert.Equal(3, info.mStatus);

            client.DownloadApp(args, Entry, "", true);
            Engine.RunSeconds(3);
            Assert.Equal(2, info.mStatus);
            // The range allows for timing: bytes done after the three seconds between the second
            // call and this check.
            Assert.InRange(info.mCurrentBytes, 5, 15);

            client.DownloadApp(args, Entry, "", true);
            Engine.RunSeconds(12);
            Assert.Equal(5, info.mStatus);
            Assert.True(info.mIfDownLoadedFinishd);
        }

        [Fact]
        public void ProgressForAnUnknownDownloadLeavesTheOthersCounted()
        {
            OpenHall();
            // The record starts at status 2 so that progress messages for id 42 apply to it.
            DownloadInfo info = new AppInfo { id = 42, name = "Sky" }.ConvertToDownLoadInfo();
            info.mStatus = 2;
            UnitySingleton<AllAppinfoModel>.Instance.SaveDownloadInfo(info);
            Engine.Frame();
            // A message for id 99, which has no record, comes first and must not stop the update
            // for id 42. 30 of 100 bytes is then stored as mCurrentBytes.
            Engine.SendNativeMessage(Entry, "ReceiveStoreDownloadProgress", "99:10:100");
            Engine.SendNativeMessage(Entry, "ReceiveStoreDownloadProgress", "42:30:100");
            Engine.RunSeconds(3);
            Assert.Equal(30, info.mCurrentBytes);
        }

        [Fact]
        public void TheHandleSettingsSetKeysAndTurnTheHandleOffOnLeaving()
        {
            OpenHall();
            Press("DoubleTab/DoubleBtn");
            Press("DoubleTab/BtnRoot/HandleSetBtn");
            // The mode window is not on the top layer while the handle settings are open.
            Assert.False(Shown("TopUILayer/SwitchModel_Wnd"));
            Press("HandleCtrl_Wnd/Switch");
            Engine.RunSeconds(1);
            Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsMngr.Handle_Switch_On));
            Assert.Equal(Input_Type.HandleController, GazeTarget.mInputType);
            Assert.Equal("ON", NGUILabel("HandleCtrl_Wnd/Switch/Icon").text);

            // The row's button waits for the next key. Pressing A stores "A" under CustomInput_0
            // and changes the button label.
            Press("Line_0/RightBtn");
            Engine.PressKey(KeyCode.A);
            Engine.RunFrames(3);
            Assert.Equal("已设置", NGUILabel("Line_0/RightBtn/label").text);
            Assert.Equal("A", PlayerPrefs.GetString("CustomInput_0"));

            // Leaving the window asks for confirmation. Confirming turns the switch off, returns
            // input to the head and opens the mode window in place of the handle window.
            Press("HandleCtrl_Wnd/BackBtn");
            Assert.Equal("继续设置", NGUILabel("MsgBoxCtrl_Wnd/CancelBtn/label").text);
            Press("MsgBoxCtrl_Wnd/ConfirmBtn");
            Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsMngr.Handle_Switch_On));
            Assert.Equal(Input_Type.HeadController, GazeTarget.mInputType);
            Assert.False(Shown("TopUILayer/HandleCtrl_Wnd"));
            Assert.True(Shown("TopUILayer/SwitchModel_Wnd"));
        }

        [Fact]
        public void TheModeWindowSwitchesScreensAndTheLastCloseTurnsTheTopCameraOff()
        {
            OpenHall();
            // VR mode and the top UI camera are on after opening the hall. The single-screen
            // button turns VR mode off, sets the post-render camera to clear nothing and stores
            // GlassGuide as 0.
            Assert.True(Cardboard.SDK.VRModeEnabled);
            Assert.True(Shown("TopUILayer/Camera"));
            Press("DoubleTab/SingleModelBtn");
            Assert.False(Cardboard.SDK.VRModeEnabled);
            Assert.Equal(CameraClearFlags.Nothing, Find("Stereo Render/PostRender").GetComponent<Camera>().clearFlags);
            Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsMngr.GlassGuide));
            // Closing the only open top-layer window also removes the top camera.
            TopUILayerManager.Instance.CloseWindow("SwitchModel_Wnd");
            Assert.False(Shown("TopUILayer/Camera"));
        }

        [Fact]
        public void TheReticleFillsOnATargetAndShowsItsArrow()
        {
            OpenHall();
            // This is a bare gaze target created outside any window.
            GazeTarget target = new GameObject("Target").AddComponent<GazeTarget>();
            Image circle = Find("ReticleCanvas/Circle").GetComponent<Image>();
            Pointer.Gaze(target.gameObject, true);
            Engine.RunSeconds(1);
            // One second of gaze gives about half a fill, and the range allows for frame timing.
            // Gazing away resets the fill to 0.
            Assert.InRange(circle.fillAmount, 0.45f, 0.55f);
            Pointer.Gaze(target.gameObject, false);
            Assert.Equal(0f, circle.fillAmount);

            // An up-arrow target shows its arrow image instead of filling the circle.
            target.ReticleType = TORDEZOReticleType.UpArrow;
            Pointer.Gaze(target.gameObject, true);
            Engine.RunSeconds(1);
            Assert.True(Shown("ReticleCanvas/Circle/Image_Up"));
            Assert.Equal(0f, circle.fillAmount);
        }

        /// <summary>
        /// This reply lists two apps with ids 1 and 2 and says more pages exist.
        /// </summary>
        const string Apps = "{\"err\":0,\"body\":{\"apps\":[{\"id\":1,\"name\":\"Sea\"},{\"id\":2,\"name\":\"Sky\"}],\"hasMore\":true,\"total\":2}}";

        [Fact]
        public void RecommendedGamesAreRequestedParsedAndCached()
        {
            OpenHall();
            AllAppinfoModel model = UnitySingleton<AllAppinfoModel>.Instance;
            // The second reply renames id 1 to Sun and replaces id 2 with id 3 Star. The checks
            // below show that the first cached Sea object stays, with its name and its place in
            // the list.
            using (var server = Serve((200, Apps, 0), (200, Apps.Replace("Sea", "Sun").Replace("\"id\":2,\"name\":\"Sky", "\"id\":3,\"name\":\"Star"), 0)))
            {
                Run(model.RequestRmdGame(0, 12, 1));
                // The query parts checked are the path, the GAME type, page 1 and the 12 rows
                // asked by the range 0 to 12.
                Assert.All(new[] { "/launcher/recommends/detail?&__from=launcher&", "&appType=GAME", "&page=1", "&rows=12" }, p => Assert.Contains(p, server.Urls[0]));
                AppInfo sea = model.GetRmGameAppinfoByID(1);

                Run(model.RequestRmdGame(12, 24, 2));
                Assert.Same(sea, model.GetRmGameAppinfoByID(1));
                Assert.Equal("Sea", sea.name);
                Assert.Equal(new[] { "Sea", "Sky" }, model.GetRmGame(0, 2, 1).ConvertAll(a => a.name));
            }
        }

        [Fact]
        public void AFailedRequestPromptsARetryAndTheNextOneGoesThrough()
        {
            OpenHall();
            AllAppinfoModel model = UnitySingleton<AllAppinfoModel>.Instance;
            // A 500 fails the first request and the retry gets the app list.
            using (var server = Serve((500, "", 0), (200, Apps, 0)))
            {
                Run(model.RequestPrivatedVideo(0, 10, 1));
                // The failure opens the retry prompt and caches no app.
                Assert.Equal(" 网络异常， 请重试.", Prompt());
                Assert.Null(model.GetPrivateVideoAppinfoByID(1));

                Run(model.RequestPrivatedVideo(0, 10, 1));
                // The private video list asks for the VIDEO_2D type.
                Assert.Contains("appType=VIDEO_2D", server.Urls[1]);
                Assert.Equal("Sky", model.GetPrivateVideoAppinfoByID(2).name);
            }
        }

        [Fact]
        public void AFailedOrEmptyReplyEndsTheRequest()
        {
            OpenHall();
            AllAppinfoModel model = UnitySingleton<AllAppinfoModel>.Instance;
            // The first request gets a 500 and the second an empty AllAppInfo list.
            using (Serve((500, "", 0), (200, "{\"err\":0,\"body\":{\"AllAppInfo\":[]}}", 0)))
            {
                // Run asserts that each request comes to its end.
                Run(model.RequestRmdGame(0, 12, 1));
                Run(model.RequestPrivatedChildVideo("Sea", 1));
            }
        }

        [Fact]
        public void ASyncRequestGivesUpAtItsTimeout()
        {
            OpenHall();
            // The mask events record whether the UI mask was turned on or off while the request
            // ran.
            var mask = Listen(UIMaskEvents.UIMaskEventEnable);
            // The 3000 ms server delay outlasts the timeout of 1 set below, so the request times
            // out before any reply.
            using (Serve((200, Apps, 3000)))
            {
                var request = new ProjNetParam(UrlKeep.DOMAIN + "/slow");
                request.SetTimeOut(1);
                KOFNetManager net = UnitySingleton<KOFNetManager>.Instance;
                Run(net.SyncRequest(request));
                Assert.True(request.m_is_time_out);
                Assert.Equal(NetProtoBase.NET_ERROR, net.GetErrCode(request));
                Assert.Equal(" 网络异常， 请重试.", Prompt());
                // The mask is enabled when the request starts and disabled once it has given up.
                Assert.Equal(new[] { true, false }, mask.ConvertAll(e => Param<bool>(e)));
            }
        }
    }
}
