using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    /// <summary>A fresh engine and data folder for each test, the first scene started as the start program does.</summary>
    public abstract class Fixture : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "kof-test-" + Guid.NewGuid().ToString("N"));

        protected Fixture()
        {
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("KOF_DATA", DataFolder);
            Engine.Reset();
            com.unity.data.DownloadCommand.Reset();
            com.example.com.renmelia.kyo.UnityTaskManage.Reset();
            // The open-task queue is the process's, as it would be a fresh start's.
            while (UIOpenTask.Instance.GetTask() != null) { }
            Environment.SetEnvironmentVariable("KOF_CONTENT", Path.Combine(DataFolder, "content"));
        }

        /// <summary>UrlKeep.DOMAIN, read once, is the address Serve listens at.</summary>
        [ModuleInitializer]
        internal static void PointTheServerHere() { Environment.SetEnvironmentVariable("KOF_SERVER", "http://127.0.0.1:" + new System.Random().Next(20000, 60000)); }

        /// <summary>A local HTTP server at UrlKeep.DOMAIN: each request gets the next reply (status, body as
        /// text or bytes, delay in ms); Urls lists the paths asked.</summary>
        protected static Server Serve(params (int status, object body, int delay)[] replies) { return new Server(replies); }

        protected sealed class Server : IDisposable
        {
            readonly HttpListener mListener = new HttpListener();
            readonly Queue<(int status, object body, int delay)> mReplies;
            public readonly List<string> Urls = new List<string>();

            public Server((int, object, int)[] replies)
            {
                mReplies = new Queue<(int, object, int)>(replies);
                mListener.Prefixes.Add(UrlKeep.DOMAIN + "/");
                mListener.Start();
                new Thread(Run) { IsBackground = true }.Start();
            }

            void Run()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = mListener.GetContext();
                        Urls.Add(c.Request.Url.PathAndQuery);
                        var (status, body, delay) = mReplies.Dequeue();
                        Thread.Sleep(delay);
                        c.Response.StatusCode = status;
                        c.Response.Close(body as byte[] ?? System.Text.Encoding.UTF8.GetBytes((string)body), false);
                    }
                }
                catch (Exception) { }
            }

            public void Dispose() { mListener.Close(); }
        }

        /// <summary>A file of what the content server would send.</summary>
        protected void Content(string file, string json)
        {
            string path = Path.Combine(DataFolder, "content", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, json);
        }

        /// <summary>Starts the program and skips the countdown to the Main scene, or to the start task's scene.</summary>
        protected static void OpenMain(string launcherTask = null)
        {
            StartFirstScene(launcherTask);
            NotificationCenter.Instance.NotifyEvent(EventEnums.StartAcross);
            Engine.RunFrames(10);
        }

        /// <summary>The Main scene past the first-run guide: the main menu, its first list loaded.</summary>
        protected static void OpenMenu()
        {
            PlayerPrefs.SetInt("LauncherNewGuide", 1);
            OpenMain();
            Engine.RunFrames(15);
        }

        protected static GameObject Find(string path) { return Player.Program.Find(path); }

        /// <summary>A trigger press on an object, then a frame.</summary>
        protected static void Press(string path) { Pointer.Click(Find(path)); Engine.Frame(); }

        protected static UnityEngine.UI.Text Label(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>(); }

        /// <summary>Runs frames until done holds, for up to 3 s: for work off the main thread (a WWW, a request).</summary>
        protected static void Until(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++) { Thread.Sleep(10); Engine.Frame(); }
        }

        /// <summary>The texture a RawImage has loaded, once it has.</summary>
        protected static Texture TextureOf(string path)
        {
            var image = Find(path).GetComponent<UnityEngine.UI.RawImage>();
            Until(() => image.texture != null);
            return image.texture;
        }

        /// <summary>Creates the first scene, with the launcher's start task (KOF_LAUNCHER_TASK) when one is given.</summary>
        protected static GameObject StartFirstScene(string launcherTask = null)
        {
            Environment.SetEnvironmentVariable("KOF_LAUNCHER_TASK", launcherTask);
            try
            {
                GameObject root = Player.Scenes.Start();
                Engine.Frame();
                return root;
            }
            finally { Environment.SetEnvironmentVariable("KOF_LAUNCHER_TASK", null); }
        }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
