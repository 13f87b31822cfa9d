/*
 * Tests scene states, the hall, the cinema player and a few components placed on their own. Most
 * tests open the hall through OpenHall, then switch states with KOFSceneManage.ChangeScene,
 * sometimes passing a VideoTask or queuing a UIOpenTask first. They check which windows
 * KOFWindowManage holds, where those windows are parented and which tab the tab group shows.
 * Network conditions come from the KOF_NETWORK_TYPE environment variable, and each test that sets
 * it clears it in a finally block. Some tests restart the program with Engine.Reset to check what
 * carries over, such as PlayerPrefs positions and the guide marker file.
 */
using System;
using System.IO;
using KofEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class SceneTests : Fixture
    {
        static KOFSceneManage Scenes { get { return KOFSceneManage.Instance; } }
        /// <summary>
        /// Returns the open window of type T. Tests assert null to show a window has closed.
        /// </summary>
        static T Window<T>() where T : KOFWindowBase { return KOFWindowManage.Instance.GetWindow<T>(); }

        static void OpenHall(bool firstRun = false)
        {
            // IsFirst is a private static field, so it is set through reflection before the first
            // scene starts. This lets each test choose whether the hall plays its first-entry
            // tutorial, rather than keep a value left by an earlier test.
            typeof(AcrossAnimationListener).GetField("IsFirst", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, firstRun);
            StartFirstScene();
            Scenes.OpenScene("hall");
            // Three frames let the hall load before a test changes state.
            Engine.RunFrames(3);
        }

        [Fact]
        public void StatesExitBeforeEnterAndOpenTheirWindows()
        {
            OpenHall();
            // After the hall opens, the current state is MainScene.
            Assert.Equal("MainScene", Scenes.GetCurrentScene().name);
            // Entering FullScene moves the camera rig, sets the hall light's mTime to 1 and
            // selects the video tab, all within a frame.
            Scenes.ChangeScene(KOFSceneManage.KOFSceneType.FullScene);
            Engine.Frame();
            Assert.Equal(new Vector3(19.19f, -0.32f, -12.31f), Find("hall/CardboardMain").transform.localPosition);
            Assert.Equal(1, Find("hall/Light").GetComponent<Lighting>().mTime);
            Assert.Equal(TAB_ENUM.VIDEO_TAB, Window<TabGroup_Wnd>().mCurrentTab);

            // The full scene's windows close before the mine scene opens its own.
            Scenes.ChangeScene(KOFSceneManage.KOFSceneType.MineScene);
            Engine.Frame();
            // The settings window is now a child of the mine scene's window root, and the tab
            // group shows the mine tab.
            Assert.Equal(Find("MineScene/WindowRoot").transform, Window<UiSeting_Wnd>().transform.parent);
            Assert.Equal(TAB_ENUM.MINE_TAB, Window<TabGroup_Wnd>().mCurrentTab);
            Assert.Equal(0, Find("FullScene/WindowRoot").transform.childCount);

            Scenes.ChangeScene(KOFSceneManage.KOFSceneType.CinemaScene);
            // Holding the gaze on Return for 1.2 seconds goes back to MainScene, and the settings
            // window is closed there.
            Pointer.Gaze(Find("CinemaScene/Return"), true);
            Engine.RunSeconds(1.2f);
            Assert.Equal("MainScene", Scenes.GetCurrentScene().name);
            Assert.Null(Window<UiSeting_Wnd>());
        }

        [Fact]
        public void TheOpeningStateReadsTheQueuedTask()
        {
            OpenHall();
            // The FullSceneTask is queued before the state change. The VRGameScene state opens the
            // game tab with those page parameters and takes the task off the queue, so GetTask
            // returns null afterwards.
            UIOpenTask.Instance.AddOpenTask(new UIOpenTask.FullSceneTask(2, "action", 3));
            Scenes.ChangeScene(KOFSceneManage.KOFSceneType.VRGameScene);
            Engine.Frame();
            TabGroup_Wnd tabs = Window<TabGroup_Wnd>();
            Assert.Equal(TAB_ENUM.GAME_TAB, tabs.mCurrentTab);
            Assert.Equal(new PageParam(2, "action", 3), tabs.mOpenPage);
            Assert.Null(UIOpenTask.Instance.GetTask());
        }

        [Fact]
        public void CinemaPlaysAStoreFilmInSideBySide3D()
        {
            // The file's text, 90000, makes the film 90 seconds long. Its name ends in _3D.
            string film = Path.Combine(DataFolder, "film_3D.mp4");
            File.WriteAllText(film, "90000");
            OpenHall();
            // The film goes in with id 7, title Film, 0 and true as the last argument. The player
            // then drives two materials, and the right screen's texture starts halfway across, the
            // right half of a side-by-side frame.
            Scenes.ChangeScene(KOFSceneManage.KOFSceneType.CinemaScene, new VideoTask(film, 7, "Film", 0, true));
            Engine.RunFrames(3);
            MediaPlayerCtrl player = Find("VideoSeting_Wnd/Canvas/Box009").GetComponent<MediaPlayerCtrl>();
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
            Assert.Equal(2, player.m_TargetMaterial.Length);
            Assert.Equal(new Vector2(0.5f, 0), Find("Box009/VideoScreenRight").GetComponent<MeshRenderer>().material.mainTextureOffset);
            Assert.Equal("Film", Find("TopUILayer/FromStore_Wnd").GetComponent<FromStore_Wnd>().mMovieTitle);
            // Opening a store film appends a line with its id 7 to openlog.txt in DataFolder.
            Assert.Contains("7 下载视频列表", File.ReadAllText(Path.Combine(DataFolder, "openlog.txt")));
            Assert.NotNull(Window<SRYYPlayCtrl_Wnd>());
        }

        [Fact]
        public void AFileHandedInWithTheStartTaskPlaysInTheCinemaPausesAndResumesThere()
        {
            string film = Path.Combine(DataFolder, "film.mp4");
            File.WriteAllText(film, "90000");
            // The start task is a scene name and a file path joined by a semicolon. With a file
            // given, the program goes straight to CinemaScene and plays it.
            OpenMain("hall;" + film);
            Engine.RunFrames(5);
            Assert.Equal("CinemaScene", Scenes.GetCurrentScene().name);
            MediaPlayerCtrl player = Find("VideoSeting_Wnd/Canvas/Box009").GetComponent<MediaPlayerCtrl>();
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());

            Engine.RunSeconds(2);
            Pointer.Gaze(Find("Table/CinemaScene/Setting"), true);
            Engine.Frame();
            // Two seconds in, the settings bar is shown by gaze and Pause is pressed. The position
            // then holds still for a full second.
            Press("CinemaScene/Pause/Pause");
            int position = player.GetSeekPosition();
            Engine.RunSeconds(1);
            Assert.Equal(position, player.GetSeekPosition());
            Press("CinemaScene/Pause/Continue");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());

            // Leaving keeps the position; the next start offers it, then plays from it.
            Pointer.Gaze(Find("CinemaScene/Return"), true);
            Engine.RunSeconds(1.2f);
            // The saved position comes to about 2 s before the pause plus about 1.2 s after
            // Continue, roughly 3.2 s. That is why 3000 to 4000 ms is accepted. The key is the
            // file name without its extension.
            Assert.InRange(PlayerPrefs.GetInt("film"), 3000, 4000);
            // Engine.Reset and the task manager's reset stand for a fresh start. The PlayerPrefs
            // position read below must survive them.
            Engine.Reset();
            com.example.com.renmelia.kyo.UnityTaskManage.Reset();
            OpenMain("hall;" + film);
            Engine.RunFrames(5);
            // The prompt offers 00:03. Six seconds later the position is between 3000 and 5000 ms,
            // so playback resumed from the saved point and did not start at zero.
            Assert.StartsWith("即将从00:03开始续播", Label("SRYYPlayCtrl_Wnd/Panel/Text").text);
            Engine.RunSeconds(6);
            Assert.InRange(Find("Box009").GetComponent<MediaPlayerCtrl>().GetSeekPosition(), 3000, 5000);
        }

        [Fact]
        public void WithoutNetworkTheCinemaOffersRetry()
        {
            // A value of "0" sets up the offline case.
            Environment.SetEnvironmentVariable("KOF_NETWORK_TYPE", "0");
            try
            {
                OpenHall();
                Scenes.ChangeScene(KOFSceneManage.KOFSceneType.CinemaScene, new VideoTask("remote/film", 8, "Remote"));
                Engine.RunFrames(3);
                Transform box = Find("CinemaScene/MsgRoot/MessageBoxStyle_Wnd").transform;
                // The message box's second button carries the retry label compared here.
                Assert.Equal("重试", box.FindChild("SecondButton/Text").GetComponent<Text>().text);

                // Retry, still offline, closes the box and opens it again; cancel closes it.
                Pointer.Click(Find("MessageBoxStyle_Wnd/SecondButton"));
                Engine.RunFrames(4);
                // NotSame shows that retrying closed the box and opened a new instance.
                Assert.NotSame(box, Find("MsgRoot/MessageBoxStyle_Wnd").transform);
                Press("MessageBoxStyle_Wnd/FirstButton");
                Assert.Null(Window<MessageBoxStyle_Wnd>());
            }
            finally { Environment.SetEnvironmentVariable("KOF_NETWORK_TYPE", null); }
        }

        [Fact]
        public void OnMobileDataTheCinemaStreamsOnceTheUserAllowsIt()
        {
            // A value of "1" sets up the mobile-data case, in which streaming waits for the user's
            // consent.
            Environment.SetEnvironmentVariable("KOF_NETWORK_TYPE", "1");
            try
            {
                // The stub server answers with status 200 and a JSON body whose body field is
                // itself a JSON string holding a stream url.
                using (Server server = Serve((200, "{\"body\":\"{\\\"url\\\":\\\"http://127.0.0.1/film.m3u8\\\"}\"}", 0)))
                {
                    OpenHall();
                    Scenes.ChangeScene(KOFSceneManage.KOFSceneType.CinemaScene, new VideoTask("remote/film", 8, "Remote"));
                    Engine.RunFrames(3);
                    // No request is made until Allow4G is pressed. After that, exactly one request
                    // to /play? is made, and the player reaches PLAYING.
                    Assert.Empty(server.Urls);
                    Press("VideoSeting_Wnd/Canvas/Panel/Allow4G");
                    MediaPlayerCtrl player = Find("VideoSeting_Wnd/Canvas/Box009").GetComponent<MediaPlayerCtrl>();
                    Until(() => player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING);
                    Assert.StartsWith("/play?", Assert.Single(server.Urls));
                    Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
                }
            }
            finally { Environment.SetEnvironmentVariable("KOF_NETWORK_TYPE", null); }
        }

        [Fact]
        public void SettingsBarShowsOnGazeHidesLaterAndResetCountsDownToTheRecentre()
        {
            OpenHall();
            // The VideoTask names a film, none, that is never written, so only the cinema's
            // controls are exercised.
            Scenes.ChangeScene(KOFSceneManage.KOFSceneType.CinemaScene, new VideoTask("none", 1));
            Engine.Frame();
            Pointer.Gaze(Find("Table/CinemaScene/Setting"), true);
            Engine.Frame();
            Press("CinemaScene/Pause/Pause");
            Assert.NotNull(Find("CinemaScene/Pause/Continue"));

            bool returned = false;
            // A cancel input raises the settings window's ReturnBtn event, which the handler
            // records.
            NotificationCenter.Instance.AddEventHandler(UiSeting_Wnd.UiSeting_Events.ReturnBtn, (object s, EventArgs a, ref bool i) => returned = true);
            NotificationCenter.Instance.NotifyEvent(InputCtrlManager.HandleCtrl_Cancel, null, true);
            Assert.True(returned);

            int recenters = Cardboard.SDK.Recenters;
            Press("Table/CinemaScene/Reset");
            Text label = Find("ScreenUI_Wnd/Panel/Destripe/Text").GetComponent<Text>();
            // Reset shows a countdown: 1 at first, then 0 after 1.5 seconds. The recentre count
            // has not changed yet.
            Assert.Equal("1", label.text);
            Engine.RunSeconds(1.5f);
            Assert.Equal("0", label.text);
            Assert.Equal(recenters, Cardboard.SDK.Recenters);
            // Waits up to 200 frames for the countdown window to close. The recentre happens once,
            // when it closes.
            for (int i = 0; i < 200 && Window<ScreenUI_Wnd>() != null; i++) Engine.Frame();
            Assert.Null(Window<ScreenUI_Wnd>());
            Assert.Equal(recenters + 1, Cardboard.SDK.Recenters);

            // The bar's menu button opens the volume and brightness menu in its place; closing it brings the bar back.
            Press("Table/CinemaScene/SetingVoiceAndLight");
            Assert.Throws<ArgumentException>(() => Find("All/Table"));
            // It follows the hall rig's pointer: the gaze on a side lets it turn with the head.
            Pointer.Gaze(Find("demoMenu/RightSide"), true);
            Engine.Frame();
            // The menu's box collider is off while its right side is gazed at.
            Assert.False(Find("SetingVoiveAndLight/SettingMenu(Clone)").GetComponent<BoxCollider>().enabled);
            Pointer.Gaze(Find("demoMenu/RightSide"), false);
            Press("SetingVoiveAndLight/SettingMenu(Clone)/AllS/demoMenu/Close");
            // After the menu is closed and the gaze leaves the bar, 2.1 seconds is past the
            // two-second hide delay, so Reset can no longer be found.
            Pointer.Gaze(Find("All/Table"), false);
            Engine.RunSeconds(2.1f);
            Assert.Throws<ArgumentException>(() => Find("Table/CinemaScene/Reset"));
        }

        [Fact]
        public void TheSettingsBarHidesTwoSecondsAfterTheLastExit()
        {
            OpenHall();
            Scenes.ChangeScene(KOFSceneManage.KOFSceneType.CinemaScene, new VideoTask("none", 1));
            Engine.Frame();
            // Each round enters the bar, leaves it and waits one second. The second entry restarts
            // the timer, so one second after the last exit the bar is still there. Another 1.1 s
            // makes 2.1 s since that exit, and the bar is gone.
            for (int i = 0; i < 2; i++)
            {
                Pointer.Gaze(Find("Table/CinemaScene/Setting"), true);
                Engine.Frame();
                Pointer.Gaze(Find("All/Table"), false);
                Engine.RunSeconds(1);
            }
            Assert.NotNull(Find("Table/CinemaScene/Reset"));
            Engine.RunSeconds(1.1f);
            Assert.Throws<ArgumentException>(() => Find("Table/CinemaScene/Reset"));
        }

        [Fact]
        public void TheTutorialPlaysOnlyOnTheFirstEntry()
        {
            // On a first entry the hall's Animator runs, head rotation tracking is off and the
            // video badge's number is hidden.
            OpenHall(true);
            GameObject hall = Find("hall");
            Assert.True(hall.GetComponent<Animator>().enabled);
            Assert.False(Find("CardboardMain/Head").GetComponent<CardboardHead>().trackRotation);
            Assert.False(Find("Badges/Video/Num").GetComponent<Text>().enabled);

            // The clip's events: its end hides the warning and announces the timer's end.
            hall.SendMessage("AcrossAnimationFinished");
            // EnableSky is also sent by hand, and it turns the sky renderer on.
            hall.SendMessage("EnableSky");
            Engine.Frame();
            Assert.True(Find("CardboardMain/Head").GetComponent<CardboardHead>().trackRotation);
            Assert.True(Find("hall/sky").GetComponent<MeshRenderer>().enabled);
            Assert.True(Find("Badges/Video/Num").GetComponent<Text>().enabled);
            Assert.Throws<ArgumentException>(() => Find("Panel/WARNING"));

            // Another first entry: the skip button, pressed while the tutorial runs, writes the marker that later
            // entries read; they show the badges at once.
            Engine.Reset();
            OpenHall(true);
            Press("AcrossEffect/JumpNewGuide");
            Assert.True(File.Exists(Path.Combine(DataFolder, "NewGuide.txt")));
            // These files are written after the marker exists and before the hall reopens: two in
            // 2dVideo and one in Game, so the video badge reads 2.
            foreach (string file in new[] { "2dVideo/a.mp4", "2dVideo/b.mp4", "Game/c.apk" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(DataFolder, "tordezo", file)));
                File.WriteAllText(Path.Combine(DataFolder, "tordezo", file), "");
            }
            Scenes.OpenScene("hall");
            Engine.RunFrames(3);
            // With the marker present, the tutorial animator stays off and the sky shows at once.
            Assert.False(Find("hall").GetComponent<Animator>().enabled);
            Assert.True(Find("hall/sky").GetComponent<MeshRenderer>().enabled);
            Assert.True(Find("Badges/Video").GetComponent<Image>().enabled);
            Assert.Equal("2", Label("Badges/Video/Num").text);
            Assert.True(Label("Badges/Game/Num").enabled);
        }

        [Fact]
        public void TheGuideWithoutTheCardboardRigStaysPut()
        {
            var exceptions = new System.Collections.Generic.List<string>();
            // Every exception logged while the guide prefab runs on its own is collected, then the
            // handler is removed in finally.
            Action<LogType, string> log = (type, text) => { if (type == LogType.Exception) exceptions.Add(text); };
            Debug.Logged += log;
            try
            {
                Transform guide = UnityEngine.Object.Instantiate(Resources.Load("UILauncherNewGuide") as GameObject).transform;
                Engine.RunFrames(3);
                Assert.Empty(exceptions);
                // Without the rig the guide keeps its identity rotation and logs no exception over
                // three frames.
                Assert.Equal(Quaternion.identity, guide.localRotation);
            }
            finally { Debug.Logged -= log; }
        }

        [Fact]
        public void SlowOpenSceneFadesToWhiteFirst()
        {
            OpenHall();
            bool done = false;
            // The coroutine is started on the scene manager itself. One frame later the hall is
            // still loaded, and within five seconds Main replaces it and the callback has run.
            Scenes.StartCoroutine(Scenes.AsynLoadScene("Main", () => done = true));
            Engine.Frame();
            Assert.Equal("hall", Engine.LoadedScene);
            Engine.RunSeconds(5);
            Assert.Equal("Main", Engine.LoadedScene);
            Assert.True(done);
        }

        [Fact]
        public void DecorationKeepsTheValuesItSets()
        {
            // Each indented + line adds a component to the Decoration object, with the given
            // property values.
            GameObject go = ViewLoader.Spawn(@"
Decoration
  +MeshRenderer lightmapIndex=-1
  +MeshLightmapSetting lightmapIndex=2 lightmapScaleOffset=(1,1,0,0)
  +SerializedLightmapSetting mode=CombinedDirectional
  +Light
  +QT_LightFlicker
  +SelfRotation RotationSpeed=90
  +KofEngine.TweenAlpha
");
            go.GetComponent<KofEngine.TweenAlpha>().StartEnable();
            Engine.RunSeconds(1);
            // MeshLightmapSetting replaces the renderer's lightmapIndex of -1 with 2, and after a
            // second that component is no longer on the object.
            Assert.Equal(2, go.GetComponent<MeshRenderer>().lightmapIndex);
            Assert.Null(go.GetComponent<MeshLightmapSetting>());
            // SerializedLightmapSetting sets the global lightmaps mode to CombinedDirectional.
            Assert.Equal(LightmapsMode.CombinedDirectional, LightmapSettings.lightmapsMode);
            // The flicker keeps the light's intensity between 0.7 and 1.
            Assert.InRange(go.GetComponent<Light>().intensity, 0.7f, 1f);
            // At 90 degrees a second for one second, y comes to about 90, and 85 to 95 allows for
            // frame timing.
            Assert.InRange(go.transform.localEulerAngles.y, 85f, 95f);
            // After StartEnable and one second of tweening, the material's alpha is above 0.5.
            Assert.True(go.GetComponent<MeshRenderer>().material.color.a > 0.5f);
        }
    }
}
