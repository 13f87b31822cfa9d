/*
 * Drives the launcher's settings and status UI through the test fixture. Each test sets device
 * values through MediaRouteProvider and PowerManage, then opens the menu with OpenMain or
 * OpenSettings. It then presses or gazes at objects found by path and advances the engine by
 * frames or seconds. Finally it checks texts, colors, fill scales and saved files. Find throws
 * ArgumentException when no object matches, so Assert.Throws checks that something is gone. Tests
 * that change environment variables or the config file restore them in finally blocks, so later
 * tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.example.com.renmelia.kyo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class SettingsTests : Fixture
    {
        /// <summary>
        /// Reads a slider's level as the x scale of its Fill child under demoMenu, so a full bar is
        /// 1 and brightness 128 gives 128/255 ≈ 0.502.
        /// </summary>
        static float Bar(string name) { return Find("demoMenu/" + name + "/Fill").transform.localScale.x; }

        /// <summary>The main menu, past the guide, with the device at brightness 128 and volume 7.</summary>
        static void OpenMain()
        {
            // Fixed device values make the bar expectations exact: 128 of 255 for brightness and 7
            // of 15 for volume.
            MediaRouteProvider.Light = 128;
            MediaRouteProvider.Volume = 7;
            PowerManage.Level = -1;
            OpenMenu();
        }

        /// <summary>
        /// Opens the settings menu from the main menu's Setting button; one frame runs after the
        /// press before any demoMenu lookup.
        /// </summary>
        static void OpenSettings()
        {
            OpenMain();
            Press("UIMain(Clone)/Setting");
            Engine.Frame();
        }

        [Fact]
        public void StatusBarShowsPluginValuesAndFollowsBattery()
        {
            // These variables supply the operator, network type and Wi-Fi level that the status
            // bar shows, and they are set before the menu opens.
            Environment.SetEnvironmentVariable("KOF_OPERATOR", "CMCC");
            Environment.SetEnvironmentVariable("KOF_NETWORK_TYPE", "3");
            Environment.SetEnvironmentVariable("KOF_WIFI_LEVEL", "65");
            try
            {
                OpenMain();
                Press("UIMain(Clone)/NetWork");
                Assert.Equal("CMCC", Find("operator1/Text").GetComponent<Text>().text);
                Assert.Equal("3", Find("operator1/NetStrength").GetComponent<Text>().text);
                // With Wi-Fi level 65 the third bar is white and the fourth stays gray.
                Assert.Equal(Color.white, Find("Wifi/wifi3").GetComponent<Image>().color);
                Assert.Equal(Color.gray, Find("Wifi/wifi4").GetComponent<Image>().color);
                Assert.Equal(PowerManage.Level + "%", Find("Battery/Image/Text").GetComponent<Text>().text);

                // Each battery report needs a frame before the text changes. The Lighting icon
                // exists only while charging, so it is absent at 57 and present at 58 with
                // charging true.
                PowerManage.ReportBattery(57, false);
                Engine.Frame();
                Assert.Equal("57%", Find("Battery/Image/Text").GetComponent<Text>().text);
                Assert.Throws<ArgumentException>(() => Find("Battery/Image/Lighting"));
                PowerManage.ReportBattery(58, true);
                Engine.Frame();
                Assert.Equal("58%", Find("Battery/Image/Text").GetComponent<Text>().text);
                Assert.NotNull(Find("Battery/Image/Lighting"));
            }
            finally
            {
                // Setting a variable to null removes it, so later tests do not inherit these
                // values.
                Environment.SetEnvironmentVariable("KOF_OPERATOR", null);
                Environment.SetEnvironmentVariable("KOF_NETWORK_TYPE", null);
                Environment.SetEnvironmentVariable("KOF_WIFI_LEVEL", null);
            }
        }

        [Fact]
        public void LowBatteryWarnsOnceAndNotWhileCharging()
        {
            OpenMain();
            // Two reports in a row below the warning point, 14 then 13, must still yield a single
            // MessageBox.
            PowerManage.ReportBattery(14, false);
            Engine.Frame();
            PowerManage.ReportBattery(13, false);
            Engine.Frame();
            Assert.Single(Engine.SceneObjects(), g => g.GetComponent<MessageBox>() != null);
            Assert.Equal("电量不足，请及时充电", Find("MessageBox(Clone)/Text").GetComponent<Text>().text);

            // The warning is closed first, so the charging report at 12 is the only thing that
            // could bring a box back; two frames later none exists.
            Find("MessageBox(Clone)").GetComponent<MessageBox>().AutoClose();
            PowerManage.ReportBattery(12, true);
            Engine.RunFrames(2);
            Assert.Throws<ArgumentException>(() => Find("MessageBox(Clone)"));
        }

        [Fact]
        public void SettingsMenuChangesBrightnessAndVolumeAndGoesBackToHall()
        {
            OpenSettings();
            // Bars start at the device values set in OpenMain, and the third argument compares to
            // 3 decimal places.
            Assert.Equal(128f / 255, Bar("Light"), 3);
            Assert.Equal(7f / 15, Bar("Sound"), 3);
            // Open, the menu stops following the head (its back collider takes the gaze).
            Assert.True(Find("SettingMenu(Clone)").GetComponent<BoxCollider>().enabled);

            Press("demoMenu/AddLight");
            // One AddLight press moves brightness by 5 (128 to 133) and one ReduceSounds press
            // moves volume by 1 (7 to 6); each bar follows without a frame in between.
            Assert.Equal(133, MediaRouteProvider.Light);
            Assert.Equal(133f / 255, Bar("Light"), 3);
            Press("demoMenu/ReduceSounds");
            Assert.Equal(6, MediaRouteProvider.Volume);
            Assert.Equal(6f / 15, Bar("Sound"), 3);

            // The gaze on a side lets it turn with the head again.
            Pointer.Gaze(Find("demoMenu/RightSide"), true);
            Engine.Frame();
            Assert.False(Find("SettingMenu(Clone)").GetComponent<BoxCollider>().enabled);
            Pointer.Gaze(Find("demoMenu/RightSide"), false);

            // Closing also disables the collider. The menu is then reopened for GoBackHall, which
            // needs two frames before the hall scene counts as loaded.
            Press("demoMenu/Close");
            Assert.False(Find("SettingMenu(Clone)").GetComponent<BoxCollider>().enabled);
            Press("UIMain(Clone)/Setting");
            Press("demoMenu/GoBackHall");
            Engine.RunFrames(2);
            Assert.Equal("hall", Engine.LoadedScene);
        }

        [Fact]
        public void BrightnessStaysWithinItsLimits()
        {
            OpenSettings();
            // Max then a step up stays at the top, min then a step down at the bottom.
            Press("demoMenu/MaxLight");
            Press("demoMenu/AddLight");
            // Brightness is held between 50 and 255, and the bar shows the value over 255, so the
            // top is exactly 1.
            Assert.Equal(255, MediaRouteProvider.Light);
            Assert.Equal(1f, Bar("Light"));
            Press("demoMenu/MinLight");
            Press("demoMenu/ReduceLight");
            Assert.Equal(50, MediaRouteProvider.Light);
            Assert.Equal(50f / 255, Bar("Light"), 3);

            // From the device's 128, 26 steps up would pass 255 and 16 down fall below 50: they stop at the limits.
            Engine.Reset();
            OpenSettings();
            // 26 steps of 5 from 128 would reach 258, and 16 steps down would reach 48.
            // Engine.Reset before each run restarts from the device value of 128.
            for (int i = 0; i < 26; i++) Press("demoMenu/AddLight");
            Assert.Equal(1f, Bar("Light"));
            Engine.Reset();
            OpenSettings();
            for (int i = 0; i < 16; i++) Press("demoMenu/ReduceLight");
            Assert.Equal(50, MediaRouteProvider.Light);
        }

        [Fact]
        public void ButtonSoundsPlayThroughThePoolAndReuseTheClip()
        {
            OpenSettings();
            Pointer.Gaze(Find("demoMenu/AddLight"), true);
            Pointer.Gaze(Find("demoMenu/AddSounds"), true);
            // Gazing at two buttons leaves two AudioSources on the MusicManager object, both
            // holding the same MoveIn clip object.
            AudioSource[] sources = MusicManager.Instance.GetComponents<AudioSource>();
            Assert.Equal(2, sources.Length);
            Assert.Equal("MoveIn", sources[0].clip.name);
            Assert.Same(sources[0].clip, sources[1].clip);
            Assert.True(MusicManager.Instance.IsPlaying("MoveIn"));

            // A clip plays for its length (1 s), then its source goes.
            Engine.RunSeconds(1.2f);
            Assert.False(MusicManager.Instance.IsPlaying("MoveIn"));
            Assert.Empty(MusicManager.Instance.GetComponents<AudioSource>());
        }

        [Fact]
        public void LabelsShowTheLanguageAndConfigGivesVersionAndLanguage()
        {
            OpenSettings();
            Assert.Equal("亮度", Find("demoMenu/Light/Label").GetComponent<Text>().text);
            // These values come from the resource config file that
            // MissingConfigFileIsWrittenWithTheModifiedField moves aside.
            Assert.Equal("2.0.0", ConfigUtil.GetStringField(ConfigType.VERSION));
            Assert.Equal("Chinese", ConfigUtil.GetStringField(ConfigType.LANGUAGE));

            // Save takes a bare file name and writes it under DataFolder, where Load finds it
            // again.
            Assert.True(CFileUtil.Save("saved.bytes", new byte[] { 1, 2 }));
            Assert.True(File.Exists(Path.Combine(DataFolder, "saved.bytes")));
            Assert.Equal(new byte[] { 1, 2 }, CFileUtil.Load("saved.bytes"));
        }

        [Fact]
        public void AnEmptyListWritesAnEmptyFileAndAShorterObjectReplacesTheSavedOne()
        {
            // An empty list still creates the file, with no text in it.
            CFileUtil.WriteByteFile(new List<string>(), DataFolder, "lines.txt");
            Assert.Equal("", File.ReadAllText(Path.Combine(DataFolder, "lines.txt")));

            string saved = Path.Combine(DataFolder, "object.bytes");
            CFileUtil.SaveObject(new byte[] { 1, 2, 3 }, saved, DataFolder);
            // After the second, shorter save the file must hold only its single byte, with nothing
            // of the earlier three bytes left past its end.
            CFileUtil.SaveObject(new byte[] { 4 }, saved, DataFolder);
            Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(saved));
        }

        [Fact]
        public void MissingConfigFileIsWrittenWithTheModifiedField()
        {
            string config = Path.Combine(Resources.Root, "Config", "config.txt");
            // Moving the file aside makes the config missing; finally deletes whatever ModifyField
            // wrote and moves the original back.
            File.Move(config, config + ".bak");
            try
            {
                ConfigUtil.ModifyField(ConfigType.LANGUAGE, "English");
                Assert.Equal("English", ConfigUtil.GetStringField(ConfigType.LANGUAGE));
                // The newly written file holds only the modified field, so another field reads as
                // an empty string.
                Assert.Equal("", ConfigUtil.GetStringField(ConfigType.VERSION));
            }
            finally
            {
                File.Delete(config);
                File.Move(config + ".bak", config);
            }
        }
    }
}

