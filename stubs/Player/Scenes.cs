// The start program's scene table: what the engine would load for each scene the code opens by name. Each
// scene is its root objects with the project's components, in the view format (stubs/UnityEngine/Views.cs).
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        /// <summary>The first scene's root, named as the native side calls it.</summary>
        public const string First = @"
KOFMain
  +KOFMain
  UI
    Panel
      TextTimer
        +RectTransform
        +Text
";

        public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
        {
            { "Main", new[] { "ProjectMgr\n  +ProjectMgr" } },
            { "hall", new[] { Hall, TopUILayer, Launcher } },
        };

        /// <summary>The hall: its start effects, the camera rig, the light and the states, each with the roots of
        /// its windows (WindowRoot) and boxes (MsgRoot).</summary>
        const string Hall = @"
hall
  +Animator enabled=false
  +AcrossAnimationListener AcrossEffect=@AcrossEffect DragEffect=@DragEffect CrossHair=@CardboardMain/Head/CrossHair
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
      ReticleCanvas
        +TORDEZOReticle
        Circle
          +Image
          Image
          Image_Up (inactive)
          Image_Down (inactive)
  AcrossEffect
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

        /// <summary>Makes the engine load scenes from the table, then creates the first scene.</summary>
        public static GameObject Start()
        {
            Engine.SceneBuilder = Build;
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
