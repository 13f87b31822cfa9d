/*
 * Exercises the main menu lists fed from files in the content folder, such as rmdvideo.json,
 * video.json with video/<category>.json, game.json and rmdgame.json, along with private and local
 * video folders under the data folder. Items builds the list JSON. The tests press tabs, tiles and
 * page buttons, then run fixed frame counts so that page loads and simulated downloads can finish.
 * The last three tests call NetModelManager.ParseData and Ctrl_Pagination directly, without the
 * UI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class ListTests : Fixture
    {
        /// <summary>
        /// For example, Items("VIDEO", 1, 2) gives two entries with mId 1 and 2, titles T1 and T2,
        /// packages p1 and p2 and 100 total bytes each.
        /// </summary>
        static string Items(string type, int first, int count)
        {
            return "[" + string.Join(",", Enumerable.Range(first, count).Select(i =>
                "{\"mId\":" + i + ",\"mTitle\":\"T" + i + "\",\"mApkType\":\"" + type + "\",\"mPkgName\":\"p" + i + "\",\"mTotalBytes\":100}")) + "]";
        }

        /// <summary>Turns the open category to its next page, goes back and presses another category's button.</summary>
        static void NextPageThenEnter(string category)
        {
            Pointer.Click(Find("PageCtrlPanel(Clone)/Next"));
            Engine.RunFrames(15);
            Press("Return");
            Pointer.Click(Find(category));
            Engine.RunFrames(15);
        }

        [Fact]
        public void RecommendTabDownloadsThenPlaysInTheFullVideoScene()
        {
            // Fourteen items at 12 a page put T12 on Image_12 and leave no Image_13 on the first
            // page. Loading has closed once the list is shown.
            Content("rmdvideo.json", Items("VIDEO", 1, 14));
            OpenMenu();
            Assert.Equal("T12", Label("RMVideoPanel/Image_12/Bg/Text").text);
            Assert.Throws<System.ArgumentException>(() => Find("RMVideoPanel/Image_13"));
            Assert.Null(KOFWindowManage.Instance.GetWindow(UIPathEnum.Loading));

            // After 50 frames the button shows a percentage, and after 110 frames it reads as
            // done.
            Pointer.Click(Find("Image_3/Bg/Btn"));
            Engine.RunFrames(50);
            Assert.EndsWith("%", Label("Image_3/Bg/Btn/Text").text);
            Engine.RunFrames(60);
            Assert.Equal("打开", Label("Image_3/Bg/Btn/Text").text);

            // Back on the tab, the finished video plays.
            Pointer.Click(Find("Tabs/Video"));
            Pointer.Click(Find("Tabs/Recommend"));
            Engine.RunFrames(15);
            // Pressing a finished video loads the full video scene and queues a file path ending
            // in the item id, 3.mp4.
            Press("Image_3/Bg/Btn");
            Assert.Equal("hall-fullVideo", Engine.LoadedScene);
            Assert.EndsWith("3.mp4", UIOpenTask.Instance.GetTask().FilePath);
        }

        [Fact]
        public void RecommendPagesForwardAndBack()
        {
            Content("rmdvideo.json", Items("VIDEO", 1, 14));
            OpenMenu();
            // Page 2 holds the remaining item, T14, and, as the last page, no Next button.
            Pointer.Click(Find("UIRecommend(Clone)/PageCtrlGameObject/PageCtrlPanel(Clone)/Next"));
            Engine.RunFrames(15);
            Assert.Equal("T14", Label("RMVideoPanel/Image_14/Bg/Text").text);
            Assert.Equal("2", Label("PageIndex/Text").text);
            Assert.Throws<System.ArgumentException>(() => Find("PageCtrlPanel(Clone)/Next"));

            // The button name Previou is used as it stands in the scene.
            Pointer.Click(Find("PageCtrlPanel(Clone)/Previou"));
            Engine.RunFrames(15);
            Assert.Equal("T1", Label("RMVideoPanel/Image_1/Bg/Text").text);
            Assert.Equal("1", Label("PageIndex/Text").text);
        }

        [Fact]
        public void VideoTabEntersACategoryAndReturns()
        {
            // Category c has no label. Category a has 13 items, b has one and c has one.
            Content("video.json", "[{\"category\":\"a\",\"label\":\"A\"},{\"category\":\"b\",\"label\":\"B\"},{\"category\":\"c\"}]");
            Content("video/a.json", Items("VIDEO", 1, 13));
            Content("video/b.json", Items("VIDEO", 50, 1));
            Content("video/c.json", Items("VIDEO", 60, 1));
            OpenMenu();
            Pointer.Click(Find("Tabs/Video"));
            // The loading window is up right after the tab press and gone 15 frames later.
            Assert.Equal(Localization.Get("LoadingText"), Label("Loading(Clone)/Panel/Text").text);
            Engine.RunFrames(15);
            Assert.Null(KOFWindowManage.Instance.GetWindow(UIPathEnum.Loading));
            // The first tile shows category a's label with its item count, 13. Other tiles carry
            // items from the category files.
            Assert.Equal("A(13)", Label("VideoPanel/Image_0/Text").text);
            Assert.Equal("T3", Label("VideoPanel/Image_3/Text").text);
            Assert.Equal("T50", Label("VideoPanel/Image_5/Text").text);

            // This tile enters category b, whose title is its label.
            Pointer.Click(Find("VideoPanel/Image_4/Bg/Btn"));
            Engine.RunFrames(15);
            Assert.Equal("B", Label("UIVideo(Clone)/TitleText").text);
            Press("Return");
            Pointer.Click(Find("VideoPanel/Image_0/Bg/Btn"));
            Engine.RunFrames(15);
            // Child tiles count from 0 and a's items from 1, so Image_11 holds T12, the last of
            // the first 12.
            Assert.Equal("T12", Label("ChildPanel/Image_11/Text").text);

            // Entering another category shows its first page, whatever page the last one was on.
            NextPageThenEnter("VideoPanel/Image_8/Bg/Btn");
            Assert.Equal("T60", Label("ChildPanel/Image_0/Text").text);
        }

        [Fact]
        public void VideoPagesTurnedQuicklyShowOnlyTheLastOne()
        {
            // Only categories a and c have files. The Next press comes three frames after opening,
            // while the tab is still loading.
            Content("video.json", "[{\"category\":\"a\"},{\"category\":\"b\"},{\"category\":\"c\"},{\"category\":\"d\"}]");
            Content("video/c.json", Items("VIDEO", 1, 3));
            Content("video/a.json", Items("VIDEO", 20, 13));
            OpenMenu();
            Pointer.Click(Find("Tabs/Video"));
            Engine.RunFrames(3);
            Pointer.Click(Find("UIVideo(Clone)/PageCtrlGameObject/PageCtrlPanel(Clone)/Next"));
            Engine.RunFrames(15);
            // Only the last page asked is shown, and it has no Image_9 tile.
            Assert.Throws<System.ArgumentException>(() => Find("VideoPanel/Image_9"));

            // A download that ends (its 100 frames) as the next page of a category arrives is marked on its own page.
            Pointer.Click(Find("PageCtrlPanel(Clone)/Previou"));
            Engine.RunFrames(15);
            Pointer.Click(Find("VideoPanel/Image_0/Bg/Btn"));
            Engine.RunFrames(15);
            Pointer.Click(Find("ChildPanel/Image_0/Bg/Btn"));
            Engine.RunFrames(100);
            Pointer.Click(Find("PageCtrlPanel(Clone)/Next"));
            Engine.RunFrames(15);
            Pointer.Click(Find("PageCtrlPanel(Clone)/Previou"));
            Engine.RunFrames(15);
            // This is the label expected for a finished download, read from the localisation
            // table.
            Assert.Equal(Localization.Get("ButtonState_3"), Label("ChildPanel/Image_0/Bg/Btn/Text").text);
        }

        [Fact]
        public void GameTabDownloadsAndLaunches()
        {
            // There is one game category, with items 7 and 8.
            Content("game.json", "[{\"category\":\"g\",\"label\":\"G\"}]");
            Content("game/g.json", Items("GAME", 7, 2));
            OpenMenu();
            Pointer.Click(Find("Tabs/Game"));
            Engine.RunFrames(10);
            Pointer.Click(Find("GamePanel/Image_1/Bg/Btn"));
            Engine.RunFrames(110);
            // After 110 frames the game's button shows the localised ButtonState_5 label.
            Assert.Equal(Localization.Get("ButtonState_5"), Label("GamePanel/Image_1/Bg/Btn/Text").text);

            // Listed again, the downloaded game launches.
            Pointer.Click(Find("Tabs/Video"));
            // Engine.Reset keeps the data folder, so the finished download is still known when the
            // menu is rebuilt.
            Engine.Reset();
            OpenMenu();
            Pointer.Click(Find("Tabs/Game"));
            Engine.RunFrames(10);
            Pointer.Click(Find("GamePanel/Image_1/Bg/Btn"));
            // The launch is seen as package p7 in the list of opened packages.
            Assert.Contains("p7", com.landelia.TEST.ApkUtils.Opened);
        }

        [Fact]
        public void GameTabActsAloneAndEntersACategoryOnItsFirstPage()
        {
            // The video lists hold an item with id 1, while the game category g starts at id 20.
            Content("rmdvideo.json", Items("VIDEO", 1, 1));
            Content("video.json", "[{\"category\":\"a\"}]");
            Content("video/a.json", Items("VIDEO", 1, 1));
            Content("game.json", "[{\"category\":\"g\"},{\"category\":\"h\"}]");
            Content("game/g.json", Items("GAME", 20, 13));
            Content("game/h.json", Items("GAME", 50, 1));
            OpenMenu();
            Pointer.Click(Find("Tabs/Video"));
            Engine.RunFrames(5);
            Pointer.Click(Find("Tabs/Game"));
            Engine.RunFrames(15);
            // A press in the Game tab leaves the hidden Recommend and Video tabs' items alone.
            Pointer.Click(Find("GamePanel/Image_1/Bg/Btn"));
            Engine.RunFrames(110);
            // No file for video id 1 appears in the downloads folder.
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(DataFolder, "downloads", "1.mp4")));

            Pointer.Click(Find("GamePanel/Image_0/Bg/Btn"));
            Engine.RunFrames(15);
            // Category g is left on its second page before h is entered, yet h opens on its first
            // tile, T50.
            NextPageThenEnter("GamePanel/Image_4/Bg/Btn");
            Assert.Equal("T50", Label("ChildPanel/Image_0/Text").text);
        }

        [Fact]
        public void NewWorldListsDownloadsAndPrivateVideos()
        {
            Content("rmdgame.json", Items("GAME", 30, 1));
            // "12345" is five bytes, so the private video's tile is Image_5.
            string pano = System.IO.Path.Combine(DataFolder, "私人全景视频");
            System.IO.Directory.CreateDirectory(pano);
            System.IO.File.WriteAllText(System.IO.Path.Combine(pano, "p.mp4"), "12345");
            OpenMenu();
            // The recommended game 30 is downloaded first so that the NewWorld game list has an
            // entry to show.
            Pointer.Click(Find("UIRecommend(Clone)/TableGroup/ToggleGame"));
            Engine.RunFrames(3);
            Pointer.Click(Find("Image_30/Bg/Btn"));
            Engine.RunFrames(110);

            Pointer.Click(Find("Tabs/NewWorld"));
            Engine.RunFrames(5);
            Pointer.Click(Find("TableGroup/ToggleGame"));
            Engine.RunFrames(5);
            Assert.Equal("T30", Label("GamePanel/Image_30/Bg/Text").text);

            Pointer.Click(Find("TableGroup/ToggleVideo"));
            Engine.RunFrames(5);
            // Image_-1 is the tile that opens the private videos panel.
            Pointer.Click(Find("VideoPanel/Image_-1/Bg/Btn"));
            Engine.RunFrames(5);
            Assert.Equal("p.mp4", Label("PersonVideoPanel/Image_5/Bg/Text").text);
        }

        [Fact]
        public void NewWorldLocalVideosFollowTheirFolder()
        {
            // Local videos are listed by file name without the extension.
            string local = System.IO.Path.Combine(DataFolder, "tordezo", "2dVideo");
            System.IO.Directory.CreateDirectory(local);
            System.IO.File.WriteAllText(System.IO.Path.Combine(local, "a.mp4"), "1");
            System.IO.File.WriteAllText(System.IO.Path.Combine(local, "b.mp4"), "2");
            OpenMenu();
            Pointer.Click(Find("Tabs/NewWorld"));
            Engine.RunFrames(5);
            Pointer.Click(Find("TableGroup/ToggleLocalVideo"));
            Engine.RunFrames(5);
            Assert.Equal("a", Label("LocalVideoPanel/Image_0/Bg/Text").text);

            // A removed file is gone from the list shown next.
            System.IO.File.Delete(System.IO.Path.Combine(local, "a.mp4"));
            // Toggling away and back rereads the folder, so the deleted a.mp4 is dropped and b.mp4
            // moves to the first tile.
            Pointer.Click(Find("TableGroup/ToggleVideo"));
            Engine.RunFrames(5);
            Pointer.Click(Find("TableGroup/ToggleLocalVideo"));
            Engine.RunFrames(5);
            Assert.Equal("b", Label("LocalVideoPanel/Image_0/Bg/Text").text);
            Assert.Throws<System.ArgumentException>(() => Find("LocalVideoPanel/Image_1"));
        }

        [Fact]
        public void NewWorldPrivateVideosTurnToTheirSecondPage()
        {
            // A private video's id is its file's length: 14 files, 12 a page.
            string pano = System.IO.Path.Combine(DataFolder, "私人全景视频");
            System.IO.Directory.CreateDirectory(pano);
            // The files are 1 to 14 bytes long, giving ids 1 to 14. That fills a 12-tile first
            // page and leaves 2 tiles for the second.
            for (int i = 1; i <= 14; i++) System.IO.File.WriteAllBytes(System.IO.Path.Combine(pano, i + ".mp4"), new byte[i]);
            OpenMenu();
            Pointer.Click(Find("Tabs/NewWorld"));
            Engine.RunFrames(5);
            Pointer.Click(Find("VideoPanel/Image_-1/Bg/Btn"));
            Engine.RunFrames(20);
            // The panel holds the tile template and the empty-list notice besides its tiles.
            Assert.Equal(12, Find("PersonVideoPanel").transform.childCount - 2);
            Pointer.Click(Find("PageCtrlPanel(Clone)/Next"));
            Engine.RunFrames(20);
            Assert.Equal(2, Find("PersonVideoPanel").transform.childCount - 2);
        }

        [Fact]
        public void EmptyContentShowsEmptyListsAndClosesLoading()
        {
            OpenMenu();
            Assert.Null(KOFWindowManage.Instance.GetWindow(UIPathEnum.Loading));
            // One child besides the tiles is expected, so this checks for zero tiles.
            Assert.Equal(0, Find("RMVideoPanel").transform.childCount - 1);
        }

        [Fact]
        public void RepliesParseOrStayAsTheyWere()
        {
            var info = new NetModelManager.JasonData();
            // The reply is a code, a colon and JSON. Code 0 fills the fields.
            NetModelManager.Instance.ParseData("0:{\"AllDonwnloadInfo\":[{\"mId\":4}],\"HasMore\":true,\"totlePage\":3}", ref info);
            Assert.Equal(4, info.AllDonwnloadInfo[0].mId);
            Assert.True(info.HasMore);
            // A reply that is not JSON, one with code 1 and an empty one each leave info
            // unchanged, so totlePage stays at 3.
            NetModelManager.Instance.ParseData("not json", ref info);
            NetModelManager.Instance.ParseData("1:{\"HasMore\":false}", ref info);
            NetModelManager.Instance.ParseData("", ref info);
            Assert.Equal(3, info.totlePage);
        }

        [Fact]
        public void PagingStopsAtTheFirstPage()
        {
            var pager = new Ctrl_Pagination(new GameObject("parent"), "Video", "x");
            int asked = -1;
            pager.action += (start, end) => asked = start;
            // At the first page, asking for page 1 keeps the index at 1 and asks from item 0.
            pager.PageControl(1);
            Assert.Equal(0, asked);
            Assert.Equal(1, pager.page_index);
            // With 30 items at 12 a page there are 3 pages. The third press of Next stays on page
            // 3, which starts at (3 − 1) × 12 = 24.
            pager.PageWithLogic(30);
            pager.PageControl(2);
            pager.PageControl(2);
            pager.PageControl(2);
            Assert.Equal(3, pager.page_index);
            Assert.Equal(24, asked);
        }
    }
}
