// The start program's scene table: what the engine would load for each scene the code opens by name. Each
// scene is its root objects with the project's components, in the view format (stubs/UnityEngine/Views.cs).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        /// <summary>The first scene's root, named as the native side calls it.</summary>
        public const string First = @"
KOFMain
  +KOFMain
  +BuglyCrashInit
  +KOFDebug
  TextFPS
    +Text
  UI
    Panel
      TextTimer
        +RectTransform
        +Text
";

        /// <summary>A gaze button raising a KOFBngZapperActionBottonListener event.</summary>
        static string Gaze(string name, string eventType, string indent)
        {
            return indent + name + "\n" + indent + "  +BNG_ZapperAction CallFunctionOnActivate=OnActivate\n"
                + indent + "  +KOFBngZapperActionBottonListener mEventType=" + eventType + "\n";
        }

        /// <summary>The resume prompt, at an indent below a scene's root, for the player at that path.</summary>
        static string Replay(string player, string indent)
        {
            return indent + "Replay\n" + indent + "  +Image material=ReplayFade\n" + indent + "  +UIReplay mMediaPlayer=@" + player + "\n"
                + indent + "  Image\n" + indent + "    Text\n" + indent + "      +Text\n"
                + Gaze("ButtonReplay (inactive)", "ReplayVideo", indent + "  ");
        }

        const string Lighting = @"
Lighting
  +KOFLoadLightMaping BrightLightInfo.AmbientIntensity=1 BrightLightInfo.FogDistance=0.01 NightLightInfo.AmbientIntensity=0.2 NightLightInfo.FogDistance=0.05
";

        /// <summary>The full-video scene: the screen, its crosshair, the resume prompt, the progress bar, the end panel,
        /// the back buttons and the play button.</summary>
        static readonly string FullVideo = @"
FullVideo
  Screen
    +MeshRenderer
    +BoxCollider
    +MediaPlayerCtrl m_TargetMaterial=[@Screen]
    +CrossController Crosshair=@Crosshair
  Crosshair
    +Image
" + Replay("Screen", "  ") + @"  ProcessBar
    +Slider
    +ProcessBarController mMediaPlayerCtrl=@Screen
" + Gaze("Background", "EnterProcessBar", "    ") + @"
      +Image material=BarFade
    Handle Slide Area
      Handle
        Text
          +Text
" + Gaze("Button_0", "PauseVideo", "    ") + @"
      +Image
      +Button
      Text
        +Text
  PlayComplete
    +PlayCompleteUI mMediaPlayerCtrl=@Screen
    Panel (inactive)
" + Gaze("Close", "PlayCompleteShowHide", "      ") + Gaze("ReplayAgain", "ReplayAgainVideo", "      ") + @"
  Buttons
    +UIBtnController
" + Gaze("BackTOhall (inactive)", "ReturnVideoList", "    ") + Gaze("BackTOList (inactive)", "ReturnVideoList", "    ") + @"
    Menu
      +BNG_ZapperAction CallFunctionOnActivate=doWindow
      +UIMenuBtnListener
  PlayBtn
    +SpriteRenderer
    +BNG_ZapperAction CallFunctionOnActivate=doWindow ReplacementSprite=play
    +UIPlayBtnListener
";

        /// <summary>The movie on a 2D screen: the player with its bars and modes, the handle tips, the glasses panel.</summary>
        static readonly string MoiveOnScreen = @"
MoiveOnScreen
  +MoiveOnScreenManager
  PlayModel_1
    Screen
      +MeshRenderer
      +BoxCollider
      +MediaPlayerCtrl m_TargetMaterial=[@PlayModel_1/Screen]
      +CrossController
      +Button onClick=@.#MoiveOnScreenManager.OnScreenClick
      ScreenModel_1
      ScreenModel_2 (inactive)
    Head
      Panel
        Time
          +Text
    Bottom
      Panel
        Slider
          +Slider
        CurrentTime
          +Text
        TotalTime
          +Text
        PlayBtn
          +Image
          +Button onClick=@.#MoiveOnScreenManager.OnPlayClick
        WatchBtn
          +Button onClick=@.#MoiveOnScreenManager.OnWatchModelClick
        VideoBtn
          +Button onClick=@.#MoiveOnScreenManager.OnVideoModelClick
" + Replay("PlayModel_1/Screen", "    ");

        const string NewGuide = @"
NewGuide
  +MoiveOnScreen.NewGuide
  NewGuide_1 (inactive)
  NewGuide_2 (inactive)
";

        static readonly string SwitchModel = "SwitchModel\n  +MoiveOnScreen.SwitchControll\n"
            + GlassesTab("SingleTab", "Single", "DoubleModel") + GlassesTab("DoubleTab (inactive)", "Double", "SingleModel");

        /// <summary>One glasses mode: its button opens the menu, which switches mode or buys glasses.</summary>
        static string GlassesTab(string tab, string mode, string other)
        {
            return "  " + tab + "\n    " + mode + "Btn\n      +Button onClick=@.#SwitchControll." + mode + "BtnOnClick\n"
                + "    BtnRoot (inactive)\n      " + other + "Btn\n        +Button onClick=@.#SwitchControll." + other + "BtnOnClick\n"
                + "      BuyGlass\n        +Button onClick=@.#SwitchControll.BuyGlassBtnOnClick\n";
        }

        /// <summary>The paged list of local media of one UIDataFactory type (Client/Resources/MediaList.view).</summary>
        static string List(string type)
        {
            return File.ReadAllText(Path.Combine(Resources.Root, "MediaList.view")).Replace("mDataType=TypeNone", "mDataType=" + type);
        }

        /// <summary>The old media scenes' camera rig, which PLAutoLook recentres at the start.</summary>
        const string Rig = "CardboardMain\n  +Cardboard\n  +PLAutoLook\n  Head\n    +CardboardHead\n";

        /// <summary>An old media scene: its root with the given components and children, and the menu button back to the list.</summary>
        static string Media(string root, string body)
        {
            return root + "\n" + body + "  Menu\n    +BNG_ZapperAction CallFunctionOnActivate=doWindow\n    +UIMenuBtnListener\n";
        }

        /// <summary>The 3D video player: it opens the list, or plays the start task once the player is ready; the play button pauses and plays.</summary>
        const string Video3d = @"  +PlayFull3dVideoController
  Screen
    +MeshRenderer
    +MediaPlayerCtrl m_TargetMaterial=[@Screen]
    +Play3dVideoController
  PlayBtn
    +SpriteRenderer
    +BNG_ZapperAction CallFunctionOnActivate=doWindow ReplacementSprite=play
    +UIPlayBtnListener
";

        public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
        {
            { "Main", new[] { "ProjectMgr\n  +ProjectMgr" } },
            { "hall", new[] { Hall, TopUILayer, Launcher } },
            { "hall-fullVideo", new[] { Lighting, FullVideo, List("Type2dVideo") } },
            { "3dVideo", new[] { Rig, Media("Video3d", Video3d), List("Type3dVideo") } },
            { "3dPic", new[] { Rig, Media("Pic3d", "  Picture\n    +MeshRenderer\n    +PL3dPicShowController\n"), List("Type3dPic") } },
            { "App", new[] { Rig, Media("App", "  +PLAppController\n"), List("TypeApp") } },
            { "Game", new[] { Rig, Media("Game", "  +PLGameController\n"), List("TypeGame") } },
            { "hall-2dVideoMoon", new[] { MoiveOnScreen, NewGuide, SwitchModel } },
        };

        /// <summary>The hall: its start effects (the tutorial's skip button writes the guide marker), the camera rig
        /// with its stereo camera, its crosshair (which the settings menu follows) and middle line, the objects the
        /// handle settings hide, the light and the states, each with the roots of its windows (WindowRoot) and boxes
        /// (MsgRoot).</summary>
        const string Hall = @"
hall
  +Animator enabled=false
  +AcrossAnimationListener AcrossEffect=@AcrossEffect DragEffect=@DragEffect CrossHair=@""CardboardMain/Head/Main Camera/CrossHair""
  +HallEffect
  CardboardMain
    +Cardboard
    Head
      +CardboardHead
      Main Camera
        +Camera tag=""MainCamera""
        Main Camera Left
          +Camera
          +CardboardEye
        Main Camera Right
          +Camera
          +CardboardEye
        CrossHair
          Panel
            BngZapper
              Image
      ReticleCanvas
        +TORDEZOReticle
        Circle
          +Image
          Image
          Image_Up (inactive)
          Image_Down (inactive)
    Stereo Render
      PostRender
        +Camera
    MiddleLine
      +MeshRenderer tag=""TORDEZOMiddleLine""
  AcrossEffect
    JumpNewGuide
      +BNG_ZapperAction CallFunctionOnActivate=OnActivate
      +KOFBngZapperActionBottonListener mEventType=JumpNewGuide
  DragEffect
  Hall-Tutorial
    +MeshRenderer
  Ad
    fsv
      +MeshRenderer
  huan2
    +MeshRenderer
  sky
    +MeshRenderer
    +SkyEffect
  Light
    +Light
    +Lighting
  Warning
    +WarningController
    Panel
      WARNING
        +RawImage
        TimeText
          +Text
  SwithSingleAndDoubleButton
  2dCanvas
  BlackEffect
    +Image
    +UGUITweenAlpha
  Mask
    +MeshRenderer
    +MeshCollider
    +UIMaskEvents
  Badges
    Video
      +Image enabled=false
      Num
        +Text
        +HallSubscript DataType=Type2dVideo
    Game
      +Image enabled=false
      Num
        +Text
        +HallSubscript DataType=TypeGame
  MainScene
    +MainScene TordezoCardboardRoot=@CardboardMain mLight=@Light
    MsgRoot
  MineScene
    +MineScene TordezoCardboardRoot=@CardboardMain mLight=@Light
    WindowRoot
    MsgRoot
  VRGameScene
    +VRGameScene TordezoCardboardRoot=@CardboardMain mLight=@Light
    WindowRoot
    MsgRoot
  CinemaScene
    +CinemaScene TordezoCardboardRoot=@CardboardMain mLight=@Light
    WindowRoot
    MsgRoot
    Return
      +ReturnButton
  CinemaScenewpm
    +CinemaScenewpm TordezoCardboardRoot=@CardboardMain mLight=@Light
    WindowRoot
    MsgRoot
  Cinema360Scene
    +Cinema360Scene TordezoCardboardRoot=@CardboardMain mLight=@Light
    WindowRoot
    MsgRoot
  FullScene
    +FullScene TordezoCardboardRoot=@CardboardMain mLight=@Light
    WindowRoot
    MsgRoot
  BlackScene
    +BlackScene TordezoCardboardRoot=@CardboardMain mLight=@Light
    MsgRoot
";

        /// <summary>The launcher entry the native side calls by name, tagged for the device client, with the
        /// handle's keys and the input switch.</summary>
        const string Launcher = @"
TelveTraProject
  +TelveTraProject tag=""TORDEZOProject""
  +InputCtrlManager
  +CustomInput
  MsgRoot
";

        /// <summary>A mode tab's menu.</summary>
        const string Menu = @"
        BtnRoot
          HandleSetBtn
            +OnNGUIClick
          BuyGlassBtn
            +OnNGUIClick
          HomePageBtn
            +OnNGUIClick";

        /// <summary>The top layer: its camera, the screen mode window with its menu, the handle settings and
        /// their confirm box (NGUI buttons reaching their window through OnNGUIClick).</summary>
        const string TopUILayer = @"
TopUILayer
  +TopUILayerManager
  Camera (inactive)
  FromStore_Wnd (inactive)
    +FromStore_Wnd
  SwitchModel_Wnd (inactive)
    +SwitchModel_Wnd
    MaskBtn
      +OnNGUIClick
    ModelRoot
      SingleTab
        SingleBtn
          +OnNGUIClick
        DoubleModelBtn
          +OnNGUIClick
" + Menu + @"
      DoubleTab
        DoubleBtn
          +OnNGUIClick
        SingleModelBtn
          +OnNGUIClick
" + Menu + @"
  HandleCtrl_Wnd (inactive)
    +HandleCtrl_Wnd mSwitchCtrl=@HandleCtrl_Wnd/Switch
    Switch
      +SwitchController switchIcon=@HandleCtrl_Wnd/Switch/Icon
      Icon
        +TweenPosition to=(60,0,0) duration=0.2 onFinished=@HandleCtrl_Wnd/Switch#SwitchController.OnTweenFinished
        +UILabel
        +UISprite
    SwitchMask
    HelpBtn
      +OnNGUIClick
    BackBtn
      +OnNGUIClick
    MiddlePanel
      Tips
        content
          +UILabel
      Line_0
        RightBtn
          +OnNGUIClick
          label
            +UILabel
      Line_1
        RightBtn
          +OnNGUIClick
          label
            +UILabel
      HelpPage (inactive)
        +OnNGUIClick
  MsgBoxCtrl_Wnd (inactive)
    +MsgBoxCtrl_Wnd
    Tips
      +UILabel
    CancelBtn
      +OnNGUIClick
      label
        +UILabel
    ConfirmBtn
      +OnNGUIClick
      label
        +UILabel
";

        /// <summary>Makes the engine load scenes from the table, hands out the device client, then creates the first scene.</summary>
        public static GameObject Start()
        {
            Engine.SceneBuilder = Build;
            Handle.Connect();
            return ViewLoader.Spawn(First);
        }

        static bool Build(string name)
        {
            string[] roots;
            if (!Table.TryGetValue(name, out roots)) return false;
            foreach (string root in roots) ViewLoader.Spawn(root);
            return true;
        }
    }
}
