using System;
using System.IO;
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
        }

        protected static GameObject StartFirstScene()
        {
            GameObject root = Player.Scenes.Start();
            Engine.Frame();
            return root;
        }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
