/*
 * Checks the launcher's first-start guide, tab switching, singleton lookup, rect copying and
 * native toasts by spawning scenes through the fixture and stepping the engine. The guide test
 * runs two starts with Engine.Reset between them and relies on the PlayerPrefs key surviving the
 * reset. The singleton and rect tests build object trees with ViewLoader.Spawn, where indentation
 * nests children and a line starting with + adds that component.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class WindowTests : Fixture
    {
        [Fact]
        public void FirstStartShowsGuideThenMenuAndRemembersIt()
        {
            OpenMain();
            Assert.NotNull(Cardboard.SDK);
            Assert.NotNull(Find("ProjectMgr/UILauncherNewGuide(Clone)"));
            // The guide turns with the head until the gaze rests on it.
            Transform guide = Find("UILauncherNewGuide(Clone)").transform;
            Pointer.Gaze(Find("Panel/Bg"), true);
            Engine.RunSeconds(0.5f);
            Cardboard.SDK.transform.FindChild("Head").localRotation = Quaternion.Euler(0, 90, 0);
            Engine.RunFrames(10);
            Assert.Equal(0, guide.localEulerAngles.y, 1);
            Pointer.Gaze(Find("Panel/Bg"), false);
            Engine.RunFrames(10);
            Assert.True(guide.localEulerAngles.y > 30);
            // Step_0 is pressed and Step_1 clicked. Two frames later the guide is gone, its
            // PlayerPrefs key is set and the main menu shows.
            Press("Step_0/Button");
            Assert.NotNull(Find("Step_1/Button"));
            Pointer.Click(Find("Step_1/Button"));
            Engine.RunFrames(2);
            Assert.True(PlayerPrefs.HasKey("LauncherNewGuide"));
            Assert.Throws<System.ArgumentException>(() => Find("UILauncherNewGuide(Clone)"));
            Assert.NotNull(Find("UIMain(Clone)"));

            // The next start goes straight to the menu.
            Engine.Reset();
            OpenMain();
            Assert.NotNull(Find("ProjectMgr/UIMain(Clone)"));
        }

        [Fact]
        public void TabsShowTheirWindowAndTheMenuRestoresTheLast()
        {
            // Recommend is the default tab.
            OpenMenu();
            Assert.NotNull(Find("UIRecommend(Clone)"));
            Assert.True(Find("Tabs/Recommend").GetComponent<Toggle>().isOn);

            // Switching tabs replaces the window instead of adding one, flips both toggles and
            // records a statistics event.
            Press("Tabs/Game");
            Assert.NotNull(Find("UIGame(Clone)"));
            Assert.Throws<System.ArgumentException>(() => Find("UIRecommend(Clone)"));
            Assert.True(Find("Tabs/Game").GetComponent<Toggle>().isOn);
            Assert.False(Find("Tabs/Recommend").GetComponent<Toggle>().isOn);
            Assert.Contains("table 打开游戏", com.landelia.TEST.Statistics.Events);

            // Back in the Main scene, the menu opens the tab it showed last.
            KofEngine.KOFSceneManage.Instance.OpenScene("Main");
            Engine.RunFrames(3);
            Assert.True(Find("Tabs/Game").GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void ASingletonFoundBeforeItsAwakeKeepsItsObject()
        {
            // The launcher's Awake reads the music manager before the manager's own Awake has run.
            ViewLoader.Spawn("Scene\n  Launcher\n    +TelveTraProject\n  Music\n    +MusicManager\n");
            Engine.Frame();
            Assert.Same(Find("Scene/Music").GetComponent<MusicManager>(), MusicManager.Instance);
        }

        [Fact]
        public void SettingANodesRectGivesItTheRectsPlacement()
        {
            GameObject panel = ViewLoader.Spawn("Panel\n  +RectTransform\n  Icon\n    +RectTransform\n");
            RectTransform rect = new GameObject("Rect").AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(40, 20);
            rect.anchoredPosition = new Vector2(5, -5);
            // Assigning through the TransContainer indexer copies the source rect's size and
            // anchored position onto the Icon node.
            new TransContainer(panel.transform)["Icon"].rectTransform = rect;
            RectTransform icon = Find("Panel/Icon").GetComponent<RectTransform>();
            Assert.Equal(rect.sizeDelta, icon.sizeDelta);
            Assert.Equal(rect.anchoredPosition, icon.anchoredPosition);
        }

        [Fact]
        public void TheLaunchersToastShowsInFrontOfTheHead()
        {
            OpenMain();
            // A native message to the KOFMain object shows a MessageBox with the given text,
            // placed 2 units ahead on z.
            Engine.SendNativeMessage("KOFMain", "OpenAndroidToast", "hello");
            Engine.Frame();
            GameObject box = Find("MessageBox(Clone)");
            Assert.Equal("hello", box.GetComponentInChildren<Text>().text);
            Assert.Equal(new Vector3(0, 0, 2), box.GetComponent<RectTransform>().anchoredPosition3D);
        }
    }
}
