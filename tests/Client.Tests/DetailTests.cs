/*
 * Checks the item detail page opened from the main menu, with its icon fetched from the local
 * Serve server. OpenDetail writes a one-item recommend list and that item's detail file into the
 * content folder, opens the menu, presses item 8's detail button and runs a few frames. The first
 * test reads the page fields and the fetched icon, then reopens the page to see that the icon is
 * not requested again. The second test sends a 404 for the icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class DetailTests : Fixture
    {
        /// <summary>
        /// This is the body of the single 200 reply in the first test. The width and height checked
        /// there are read from the texture loaded from it.
        /// </summary>
        static readonly byte[] Png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0 };

        /// <summary>
        /// The icon is spliced into the detail JSON without escaping, so it must hold no quote or
        /// backslash. Item id 8 in both files ties the menu tile Image_8 to the page
        /// DetailInfoImage_8.
        /// </summary>
        void OpenDetail(string icon)
        {
            Content("rmdvideo.json", "[{\"mId\":8,\"mTitle\":\"Sea\",\"mApkType\":\"VIDEO\"}]");
            // apkSize 2097152 is 2 × 1024 × 1024 bytes, which the page shows as "2.0M".
            Content("detail/8.json", "{\"id\":8,\"mainTitle\":\"Sea\",\"apkSize\":2097152,\"validTags\":[{\"name\":\"3D\"},{\"name\":\"360\"}],\"iconAccess\":\"" + icon + "\"}");
            OpenMenu();
            Pointer.Click(Find("Image_8/Bg/DetailBtn"));
            Engine.RunFrames(5);
        }

        static Texture IconOnPage() { return TextureOf("DetailInfoImage_8/Panel/Middle/RawImage"); }

        [Fact]
        public void DetailShowsTheItemAndItsIconOnceFetched()
        {
            // Only one reply is queued. A second request would empty the queue, and Dequeue would
            // throw and end the server thread, so the Single check on Urls below counts every
            // request made.
            using (var server = Serve((200, Png, 0)))
            {
                OpenDetail(UrlKeep.DOMAIN + "/icon.png");
                Assert.Equal("Sea", Label("DetailInfoImage_8/Panel/Middle/Name").text);
                Assert.Equal("2.0M", Label("DetailInfoImage_8/Panel/Middle/GridLayout/Size").text);
                // The tag labels are compared in their JSON order.
                Assert.Equal(new[] { "3D", "360" }, Array.ConvertAll(Find("GridTag").GetComponentsInChildren<Text>(), t => t.text));
                Texture icon = IconOnPage();
                Assert.Equal(3, icon.width);
                Assert.Equal(2, icon.height);

                // A second page with the same icon: from the cache, with no request.
                Press("DetailInfoImage_8/Panel/Close");
                Pointer.Click(Find("Image_8/Bg/DetailBtn"));
                Engine.RunFrames(5);
                Assert.Equal(3, IconOnPage().width);
                Assert.Single(server.Urls);
            }
        }

        [Fact]
        public void FailedIconLeavesThePageUsable()
        {
            // A 404 with an empty body stands for the missing icon.
            using (var server = Serve((404, "", 0)))
            {
                OpenDetail(UrlKeep.DOMAIN + "/missing.png");
                // The icon request runs off the main thread, so Urls fills only once frames have
                // been pumped.
                Until(() => server.Urls.Count > 0);
                Assert.Equal(new[] { "/missing.png" }, server.Urls);
                Engine.RunFrames(3);
                // After the failed fetch the RawImage is left with no texture, and the page stays
                // open.
                Assert.Null(Find("DetailInfoImage_8/Panel/Middle/RawImage").GetComponent<RawImage>().texture);
                Press("DetailInfoImage_8/Panel/Close");
                // Closing the page removes the detail window from the window manager.
                Assert.Null(KOFWindowManage.Instance.GetWindow(UIPathEnum.DetailUI));
            }
        }
    }
}
