/*
 * Tests the single-film player scenes. Play writes a dummy film whose text is its length in
 * milliseconds, queues it through UIOpenTask, opens a scene and returns that scene's
 * MediaPlayerCtrl. Each test then advances Engine time and checks the player's state, seek
 * position and labels. Resume positions live in PlayerPrefs under the film's file name without its
 * extension. Tests seed that key to check the resume prompt, or read it to check what returning
 * saves.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class PlaybackTests : Fixture
    {
        /// <summary>Queues a film of the given milliseconds (none: a missing file) as a list does, untitled, and opens the scene.</summary>
        MediaPlayerCtrl Play(string name, int ms, string scene = "hall-fullVideo")
        {
            string file = Path.Combine(DataFolder, name + ".mp4");
            // When ms is 0 or less no file is written, so the queued task points at a path that
            // does not exist.
            if (ms > 0) File.WriteAllText(file, ms.ToString());
            OpenMain();
            // The null third argument leaves the film untitled, as the summary says.
            UIOpenTask.Instance.AddOpenTask(new UIOpenTask.UITask(file, 1, null));
            KofEngine.KOFSceneManage.Instance.OpenScene(scene);
            Engine.RunFrames(2);
            // Object here is UnityEngine.Object, since System is not imported in this file.
            return Object.FindObjectOfType<MediaPlayerCtrl>();
        }


        [Fact]
        public void AQueuedFilePlaysToItsEndAtNight()
        {
            MediaPlayerCtrl player = Play("Moon", 3000);
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
            // This scene sets fog density to 0.05, the night look in the test's name.
            Assert.Equal(0.05f, RenderSettings.fogDensity);
            // A statistics event naming the film, Moon, is recorded when playback starts.
            Assert.Contains("本地影片 Moon", com.landelia.TEST.Statistics.Events);
            // While the gaze rests on the screen, the crosshair image is turned off from the next
            // frame.
            Pointer.Gaze(Find("Screen"), true);
            Engine.Frame();
            Assert.False(Find("FullVideo/Crosshair").GetComponent<UnityEngine.UI.Image>().enabled);

            // The first press pauses playback, and after a second Button_0's label shows the text
            // compared here.
            Press("Button_0");
            Engine.RunSeconds(1);
            Assert.Equal("开始", Label("Button_0/Text").text);
            // The second press resumes playback. Three more seconds reach the end of a 3000 ms
            // film, so both times on the label read 00:03.
            Press("Button_0");
            Engine.RunSeconds(3);
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.END, player.GetCurrentState());
            Assert.Equal("00:03 / 00:03", Label("Handle/Text").text);
            // A first viewing ends on the replay panel too.
            Assert.NotNull(Find("PlayComplete/Panel"));
        }

        [Fact]
        public void ASecondPlayResumesThenEndsOnTheReplayPanel()
        {
            // The seeded 2000 ms is stored under "Moon", the same key Play's file name gives.
            PlayerPrefs.SetInt("Moon", 2000);
            MediaPlayerCtrl player = Play("Moon", 3000);
            // The prompt offers to resume at 00:02, that is 2000 ms. The player stays NOT_READY
            // while the prompt is shown.
            Assert.StartsWith("即将从00:02开始续播", Label("Replay/Image/Text").text);
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, player.GetCurrentState());
            Engine.RunSeconds(6);
            // Six seconds on, playback has started from the saved point, so the position is past
            // 2000.
            Assert.True(player.GetSeekPosition() > 2000);
            Engine.RunSeconds(1);
            // One more second ends the film and shows the replay panel. ReplayAgain hides the
            // panel and restarts from under 100 ms.
            Press("PlayComplete/Panel/ReplayAgain");
            Assert.False(Find("PlayComplete").transform.Find("Panel").gameObject.activeSelf);
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
            Assert.True(player.GetSeekPosition() < 100);
        }

        [Fact]
        public void EachFilmIsOfferedOnlyItsOwnPosition()
        {
            // The saved position belongs to Moon, so Sun gets an empty prompt and plays at once.
            PlayerPrefs.SetInt("Moon", 2000);
            MediaPlayerCtrl player = Play("Sun", 3000);
            Assert.Equal("", Label("Replay/Image/Text").text);
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
        }

        [Fact]
        public void AMissingFileShowsNoTime()
        {
            // A length of 0 means no file is written, and the time label stays empty after a
            // second.
            Play("Gone", 0);
            Engine.RunSeconds(1);
            Assert.Equal("", Label("Handle/Text").text);
        }

        [Fact]
        public void ReturningSavesThePosition()
        {
            Play("Moon", 3000);
            Engine.RunSeconds(1);
            Press("Buttons/BackTOList");
            Engine.Frame();
            Assert.Equal("Main", Engine.LoadedScene);
            // About one second of playback is saved. The range of 900 to 1100 ms allows for frame
            // timing.
            Assert.InRange(PlayerPrefs.GetInt("Moon"), 900, 1100);
        }

        [Fact]
        public void TheFlatScreenShowsTimeAndItsControlsWork()
        {
            MediaPlayerCtrl player = Play("Moon", 9000, "hall-2dVideoMoon");
            // A 9000 ms file shows a total time of 00:09.
            Assert.Equal("00:09", Label("Bottom/Panel/TotalTime").text);
            Assert.True(Find("NewGuide/NewGuide_1").activeSelf);
            // PlayBtn alternates between PAUSED and PLAYING on this screen.
            Press("Bottom/Panel/PlayBtn");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, player.GetCurrentState());
            Press("Bottom/Panel/PlayBtn");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
            // WatchBtn turns on the first screen model.
            Press("Bottom/Panel/WatchBtn");
            Assert.True(Find("Screen/ScreenModel_1").activeSelf);

            // After five seconds without input the bottom panel and the guide are hidden. Pressing
            // the screen brings the panel back, with the current time at 00:05.
            Engine.RunSeconds(5);
            Assert.Throws<System.ArgumentException>(() => Find("Bottom/Panel"));
            Assert.Throws<System.ArgumentException>(() => Find("NewGuide/NewGuide_1"));
            Press("PlayModel_1/Screen");
            Assert.Equal("00:05", Label("Bottom/Panel/CurrentTime").text);

            // Choosing the single tab and then the double-mode button swaps the single tab for the
            // double tab.
            Press("SwitchModel/SingleTab/SingleBtn");
            Press("SingleTab/BtnRoot/DoubleModelBtn");
            Assert.True(Find("SwitchModel/DoubleTab").activeSelf);
            Assert.Throws<System.ArgumentException>(() => Find("SwitchModel/SingleTab"));
        }
    }
}
