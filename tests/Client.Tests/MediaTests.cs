/*
 * Tests the media catalogue and its paged list. Each test writes dummy files into a per-type
 * folder under DataFolder, then starts the program, sometimes with a scene named in the start
 * task. It then checks UIDataFactory, the MediaList grid and the scene that a chosen item opens.
 * Media must run before OpenMain or Start so the catalogue finds the files when it loads. The
 * fixture's Find, Press and Label reach the UI, and Engine steps frames. An ArgumentException from
 * Find is how these tests assert that an object can no longer be reached.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Type = UIDataFactory.UIDataType;

namespace Client.Tests
{
    public class MediaTests : Fixture
    {
        /// <summary>Files of a type in the launcher's local folder; a video file's text is its length in ms.</summary>
        string Media(string folder, params string[] names)
        {
            // The path is DataFolder/tordezo/<folder>. CreateDirectory does nothing when the
            // folder already exists, so calling Media with no names leaves an empty folder, which
            // the empty-folder test relies on.
            string dir = Path.Combine(DataFolder, "tordezo", folder);
            Directory.CreateDirectory(dir);
            // Every file gets the text "5000", so by the convention in the summary each video
            // reads as five seconds long.
            foreach (string name in names) File.WriteAllText(Path.Combine(dir, name), "5000");
            return dir;
        }

        /// <summary>Starts the program with the launcher's start task naming a scene.</summary>
        static void Start(string scene)
        {
            OpenMain(scene);
            // Twenty frames give the named scene time to load and its list time to build before a
            // test inspects them.
            Engine.RunFrames(20);
        }


        [Fact]
        public void TheCatalogueListsAFoldersFilesByName()
        {
            // The names are passed as b then a, so the ordered titles checked below show that the
            // catalogue sorts by name, not by the order the files were written.
            string dir = Media("2dVideo", "b.mp4", "a.mp4");
            Media("3dPic", "x.jpg");
            OpenMain();
            var list = UIDataFactory.Instance.GetData(Type.Type2dVideo);
            // The titles drop the .mp4 extension.
            Assert.Equal(new[] { "a", "b" }, list.Select(i => i.title));
            // Index 1 is the second entry in name order, b.mp4, and its path joins the folder that
            // Media returned with the file name.
            Assert.Equal(Path.Combine(dir, "b.mp4"), UIDataFactory.Instance.GetVideoInfo(1).filePath);
            Assert.NotEqual(list[0].id, UIDataFactory.Instance.GetData(Type.Type3dPic)[0].id);
            Assert.Equal("2", UIDataFactory.Instance.GetDataNumStr(Type.Type2dVideo));
        }

        [Fact]
        public void AnEmptyFolderOrNoTypeHasNothing()
        {
            // The Game folder exists but holds no files.
            Media("Game");
            Start("Game");
            // The list's default text is enabled when the chosen type has no items.
            Assert.True(Label("MediaList/DefaultText").enabled);
            Assert.Empty(UIDataFactory.Instance.GetData(Type.TypeGame));
            Assert.Equal("0", UIDataFactory.Instance.GetDataNumStr(Type.TypeGame));
            // TypeNone and TypeApp have no folder here, so they give an empty list and "0".
            // GetVideoInfo(0) returns null when nothing is listed.
            Assert.Empty(UIDataFactory.Instance.GetData(Type.TypeNone));
            Assert.Equal("0", UIDataFactory.Instance.GetDataNumStr(Type.TypeApp));
            Assert.Null(UIDataFactory.Instance.GetVideoInfo(0));
        }

        [Fact]
        public void TheListPagesAndItsChoicePlaysPausesAndPlays()
        {
            // Seven films at six tiles a page make two pages: page 0 holds film1 to film6, and
            // page 1 holds only film7.
            Media("3dVideo", Enumerable.Range(1, 7).Select(i => "film" + i + ".mp4").ToArray());
            Start("3dVideo");
            // Each video gets a thumbnail under DataFolder/thumb, named after the file with a .jpg
            // extension.
            Assert.True(File.Exists(Path.Combine(DataFolder, "thumb", "film7.jpg")));
            Assert.NotNull(TextureOf("VideoRawImage_0"));
            Assert.NotNull(TextureOf("VideoRawImage_5"));
            // One child is subtracted from each count. With seven films this leaves six tiles on
            // page 0 and two page points.
            Assert.Equal(6, Find("Grid/Page_0").transform.childCount - 1);
            Assert.Equal("<color=red>【新】</color>film7", Label("Page_1/VideoRawImage_6/TextTitle").text);
            Assert.Equal(2, Find("MediaList/Points").transform.childCount - 1);
            Press("Points/Point_1");
            Assert.True(Find("Points/Point_1").GetComponent<UnityEngine.UI.Toggle>().isOn);

            Press("Page_1/VideoRawImage_6");
            Assert.Equal("film7", Label("VideoRawImage_6/TextTitle").text);
            Engine.RunFrames(10);
            // Ten frames after the choice the grid can no longer be found, because the 3D video
            // scene has taken its place.
            Assert.Throws<ArgumentException>(() => Find("MediaList/Grid"));
            MediaPlayerCtrl player = Find("Video3d/Screen").GetComponent<MediaPlayerCtrl>();
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
            // PlayBtn alternates the player between STOPPED and PLAYING.
            Press("Video3d/PlayBtn");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, player.GetCurrentState());
            Press("Video3d/PlayBtn");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());

            // Menu brings the grid back and leaves the player NOT_READY.
            Press("Video3d/Menu");
            Assert.True(Find("MediaList/Grid").activeSelf);
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, player.GetCurrentState());
        }

        [Fact]
        public void MovingAPageRightOrLeftScrollsTheListAndWraps()
        {
            Media("3dVideo", Enumerable.Range(1, 7).Select(i => "film" + i + ".mp4").ToArray());
            Start("3dVideo");
            RectTransform grid = Find("MediaList/Grid").GetComponent<RectTransform>();
            // The grid's x position on page 0 is the reference for the scroll checks.
            float first = grid.anchoredPosition3D.x;
            // Page moves arrive as NotificationCenter events, not as button presses.
            NotificationCenter.Instance.NotifyEvent(EventEnums.MoveRightPage);
            Assert.True(Find("Points/Point_1").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.Throws<ArgumentException>(() => Find("Grid/Page_0"));
            // Moving right shifts the grid left, so its x decreases, and page 0 is no longer
            // findable.
            Assert.True(grid.anchoredPosition3D.x < first);

            // Right from the last page and left from the first wrap around.
            NotificationCenter.Instance.NotifyEvent(EventEnums.MoveRightPage);
            Assert.Equal(first, grid.anchoredPosition3D.x);
            Assert.True(Find("Points/Point_0").GetComponent<UnityEngine.UI.Toggle>().isOn);
            // Left from page 0 wraps to the last page, page 1.
            NotificationCenter.Instance.NotifyEvent(EventEnums.MoveLeftPage);
            Assert.True(Find("Grid/Page_1").activeSelf);
            Assert.Throws<ArgumentException>(() => Find("Grid/Page_0"));
        }

        [Fact]
        public void EachChosenPictureReleasesTheOneBefore()
        {
            Media("3dPic", "a.jpg", "b.jpg");
            Start("3dPic");
            // The material is fetched once, and the same object is checked after each choice.
            Material picture = Find("Pic3d/Picture").GetComponent<MeshRenderer>().material;
            Press("Page_0/VideoRawImage_0");
            // The list hides 0.05 s after a choice.
            Engine.RunFrames(5);
            // The picture texture loads over several frames, so Until polls until it is set.
            Until(() => picture.mainTexture != null);
            Texture first = picture.mainTexture;
            Press("Pic3d/Menu");
            Press("Page_0/VideoRawImage_1");
            Until(() => picture.mainTexture != null);
            // Unity's overloaded == reports a destroyed object as null. That is why the test uses
            // == rather than Assert.Null, which compares references, to show the first texture was
            // destroyed when the second loaded.
            Assert.True(first == null);
        }

        [Fact]
        public void AnAppTileHasAThumbnailAndOpensItsApp()
        {
            // Each package name also names its thumbnail: com.a.apk gives thumb/com.a.jpg.
            string dir = Media("App", "com.a.apk", "com.b.apk");
            Start("App");
            Assert.True(File.Exists(Path.Combine(DataFolder, "thumb", "com.a.jpg")));
            Assert.NotNull(TextureOf("VideoRawImage_1"));
            Press("Page_0/VideoRawImage_1");
            // The test stub records each opened path, and the last one is the pressed tile's apk.
            Assert.Equal(Path.Combine(dir, "com.b.apk"), com.landelia.TEST.ApkUtils.Opened.Last());
            // Only the pressed app, index 1, is stored as read in the preference plugin. Index 0
            // stays unread.
            Assert.True(KOFMain.PreferencePlugin.Call<bool>("GetIsRead", UIDataFactory.Instance.GetVideoInfo(1).id));
            Assert.False(KOFMain.PreferencePlugin.Call<bool>("GetIsRead", UIDataFactory.Instance.GetVideoInfo(0).id));
        }

        [Fact]
        public void AGazedTabMarksItselfUnlessItIsOpen()
        {
            // Gazing at a closed tab shows its Enter marker, and gazing away removes it. Once the
            // tab has been clicked open, gazing at it shows no marker.
            OpenMenu();
            Pointer.Gaze(Find("Tabs/Video"), true);
            Assert.True(Find("Tabs/Video/Background/Enter").activeSelf);
            Pointer.Gaze(Find("Tabs/Video"), false);
            Assert.Throws<ArgumentException>(() => Find("Tabs/Video/Background/Enter"));
            Pointer.Click(Find("Tabs/Video"));
            Engine.RunFrames(5);
            Pointer.Gaze(Find("Tabs/Video"), true);
            Assert.Throws<ArgumentException>(() => Find("Tabs/Video/Background/Enter"));
        }
    }
}
