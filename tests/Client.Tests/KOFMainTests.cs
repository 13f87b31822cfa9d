/*
 * Covers the first scene's start program. It tests the countdown that loads the Main scene, the
 * StartAcross event that skips it, a launcher start task that picks the scene and queues a file,
 * and the back key. It also checks how a native download progress message becomes a
 * StoreDownloadProcess event.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class KOFMainTests : Fixture
    {
        [Fact]
        public void CountdownOpensDefaultSceneAndRemovesUI()
        {
            GameObject root = StartFirstScene();
            Text label = root.transform.Find("UI/Panel/TextTimer").GetComponent<Text>();
            // Three seconds in, the label reads 5 and no scene is loaded. By nine seconds Main has
            // loaded, the UI child is gone and the root object remains.
            Engine.RunSeconds(3);
            Assert.Equal("5", label.text);
            Assert.Equal("", Engine.LoadedScene);

            Engine.RunSeconds(6);
            Assert.Equal("Main", Engine.LoadedScene);
            Assert.Null(root.transform.Find("UI"));
            Assert.True(root != null, "KOFMain survives the scene load");
        }

        [Fact]
        public void StartAcrossEventSkipsCountdown()
        {
            GameObject root = StartFirstScene();
            // Skipping the countdown also records the split-screen statistics event.
            NotificationCenter.Instance.NotifyEvent(EventEnums.StartAcross, null, false);
            Engine.Frame();
            Assert.Equal("Main", Engine.LoadedScene);
            Assert.Null(root.transform.Find("UI"));
            Assert.Contains("two screen 进入分屏界面", com.landelia.TEST.Statistics.Events);
        }

        [Fact]
        public void LauncherTaskOpensItsSceneAndQueuesItsFile()
        {
            // The task is split at the semicolon into the scene to load and the file queued in
            // UIOpenTask.
            StartFirstScene("hall-2dVideoMoon;/films/a.mp4");
            NotificationCenter.Instance.NotifyEvent(EventEnums.StartAcross);
            Engine.Frame();
            Assert.Equal("hall-2dVideoMoon", Engine.LoadedScene);
            Assert.Equal("/films/a.mp4", UIOpenTask.Instance.GetTask().FilePath);
        }

        [Fact]
        public void BackClosesTheLauncherAndQuits()
        {
            StartFirstScene();
            // Escape acts as back: the launcher task manager is closed and the program asks to
            // quit.
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.True(com.example.com.renmelia.kyo.UnityTaskManage.Closed);
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void NativeProgressBecomesStoreDownloadEvent()
        {
            StartFirstScene();
            ButtonState received = null;
            System.EventHandler handler = (s, a) => received = a as ButtonState;
            NotificationCenter.Instance.AddEventHandler(EventEnums.StoreDownloadProcess, handler);
            // The message "7:50:200" is id 7, 50 of 200 bytes, so the event carries id 7, "25%"
            // and not finished.
            Engine.SendNativeMessage("KOFMain", "ReceiveStoreDownloadProgress", "7:50:200");
            Engine.Frame();
            NotificationCenter.Instance.RemoveEventHandler(EventEnums.StoreDownloadProcess, handler);
            Assert.Equal(7, received.mID);
            Assert.Equal("25%", received.mProcess);
            Assert.False(received.mIsFinished);
        }
    }
}
