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
            OpenMenu();
            Assert.NotNull(Find("UIRecommend(Clone)"));
            Assert.True(Find("Tabs/Recommend").GetComponent<Toggle>().isOn);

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
        public void TheLaunchersToastShowsInFrontOfTheHead()
        {
            OpenMain();
            Engine.SendNativeMessage("KOFMain", "OpenAndroidToast", "hello");
            Engine.Frame();
            GameObject box = Find("MessageBox(Clone)");
            Assert.Equal("hello", box.GetComponentInChildren<Text>().text);
            Assert.Equal(new Vector3(0, 0, 2), box.GetComponent<RectTransform>().anchoredPosition3D);
        }
    }
}
