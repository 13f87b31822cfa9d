using System;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class DetailTests : Fixture
    {
        /// <summary>An image server on 127.0.0.1: a 3x2 PNG at /icon.png, 404 elsewhere.</summary>
        sealed class ImageServer : IDisposable
        {
            readonly HttpListener mListener = new HttpListener();
            public int Requests;
            public readonly string Url;

            public ImageServer()
            {
                int port = new System.Random().Next(20000, 60000);
                Url = "http://127.0.0.1:" + port + "/";
                mListener.Prefixes.Add(Url);
                mListener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0 };
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = mListener.GetContext();
                        Interlocked.Increment(ref Requests);
                        c.Response.StatusCode = c.Request.Url.AbsolutePath == "/icon.png" ? 200 : 404;
                        if (c.Response.StatusCode == 200) c.Response.OutputStream.Write(png, 0, png.Length);
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }

            public void Dispose() { mListener.Close(); }
        }

        void OpenDetail(string icon)
        {
            Content("rmdvideo.json", "[{\"mId\":8,\"mTitle\":\"Sea\",\"mApkType\":\"VIDEO\"}]");
            Content("detail/8.json", "{\"id\":8,\"mainTitle\":\"Sea\",\"apkSize\":2097152,\"validTags\":[{\"name\":\"3D\"},{\"name\":\"360\"}],\"iconAccess\":\"" + icon + "\"}");
            PlayerPrefs.SetInt("LauncherNewGuide", 1);
            OpenMain();
            Engine.RunFrames(10);
            Pointer.Click(Find("Image_8/Bg/DetailBtn"));
            Engine.RunFrames(5);
        }

        static Texture IconOnPage()
        {
            for (int i = 0; i < 200 && Find("DetailInfoImage_8/Panel/Middle/RawImage").GetComponent<RawImage>().texture == null; i++)
            {
                Thread.Sleep(10);
                Engine.Frame();
            }
            return Find("DetailInfoImage_8/Panel/Middle/RawImage").GetComponent<RawImage>().texture;
        }

        [Fact]
        public void DetailShowsTheItemAndItsIconOnceFetched()
        {
            using (var server = new ImageServer())
            {
                OpenDetail(server.Url + "icon.png");
                Assert.Equal("Sea", Label("DetailInfoImage_8/Panel/Middle/Name").text);
                Assert.Equal("2.0M", Label("DetailInfoImage_8/Panel/Middle/GridLayout/Size").text);
                Assert.Equal(new[] { "3D", "360" }, Array.ConvertAll(Find("GridTag").GetComponentsInChildren<Text>(), t => t.text));
                Texture icon = IconOnPage();
                Assert.Equal(3, icon.width);
                Assert.Equal(2, icon.height);

                // A second page with the same icon: from the cache, with no request.
                Pointer.Click(Find("DetailInfoImage_8/Panel/Close"));
                Engine.Frame();
                Pointer.Click(Find("Image_8/Bg/DetailBtn"));
                Engine.RunFrames(5);
                Assert.Equal(3, IconOnPage().width);
                Assert.Equal(1, server.Requests);
            }
        }

        [Fact]
        public void FailedIconLeavesThePageUsable()
        {
            using (var server = new ImageServer())
            {
                OpenDetail(server.Url + "missing.png");
                for (int i = 0; i < 100 && server.Requests == 0; i++) Thread.Sleep(10);
                Engine.RunFrames(3);
                Assert.Null(Find("DetailInfoImage_8/Panel/Middle/RawImage").GetComponent<RawImage>().texture);
                Pointer.Click(Find("DetailInfoImage_8/Panel/Close"));
                Engine.Frame();
                Assert.Null(KOFWindowManage.Instance.GetWindow(UIPathEnum.DetailUI));
            }
        }
    }
}
