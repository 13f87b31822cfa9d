// The start program: creates the first scene's root object with KOFMain, as the engine would, and runs frames.
// It reads typed commands on standard input, one a line, standing in for the headset's input and screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Drives the game from standard input. After starting the scenes and running one frame, it
    /// reads one command per line, skipping blank lines and lines that start with #. Frames run
    /// only when a command asks for them, so game time stands still while it waits for input,
    /// unlike Unity's player, which runs frames continuously. An error in a command is printed and
    /// the loop goes on.
    /// </summary>
    public static class Program
    {
        const string Help = @"commands:
  frames N              run N frames (one frame is 0.02 s)
  seconds S             run S seconds of frames
  key NAME              press a key (Escape is Back), then run a frame
  click PATH            trigger press / tap on an object, then run a frame
  gaze PATH             the gaze enters an object, then run a frame
  leave PATH            the gaze leaves an object, then run a frame
  send OBJECT METHOD [TEXT]   a native callback (UnitySendMessage), then run a frame
  show [PATH]           print the active hierarchy with its texts and values
  quit";

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            Scenes.Start();
            Engine.Frame();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            Engine.Quit();
            Console.WriteLine("quit");
            return 0;
        }

        public static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "frames": Engine.RunFrames(int.Parse(rest)); break;
                case "seconds": Engine.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Engine.Frame(); break;
                case "click": Pointer.Click(Find(rest)); Engine.Frame(); break;
                case "gaze": Pointer.Gaze(Find(rest), true); Engine.Frame(); break;
                case "leave": Pointer.Gaze(Find(rest), false); Engine.Frame(); break;
                case "send":
                    string[] p = rest.Split(new[] { ' ' }, 3);
                    Engine.SendNativeMessage(p[0], p[1], p.Length > 2 ? p[2] : "");
                    Engine.Frame();
                    break;
                case "show": Console.Write(Show(rest.Length == 0 ? null : Find(rest))); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine(Help); break;
            }
        }

        /// <summary>An active object by its path from a root, or by the end of its path.</summary>
        public static GameObject Find(string path)
        {
            GameObject found = Engine.SceneObjects().Where(g => g.activeInHierarchy)
                .FirstOrDefault(g => PathOf(g.transform) == path || PathOf(g.transform).EndsWith("/" + path));
            return found ?? throw new ArgumentException("no active object " + path);
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>The active hierarchy: names, components, texts and values.</summary>
        public static string Show(GameObject root)
        {
            var sb = new StringBuilder();
            IEnumerable<GameObject> roots = root != null ? new[] { root } : Engine.RootObjects().Where(g => g.activeInHierarchy);
            foreach (GameObject go in roots) Show(go.transform, 0, sb);
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            sb.Append(' ', depth * 2).Append(t.name);
            var parts = new List<string>();
            foreach (Component c in t.GetComponents<Component>())
            {
                if (c is Transform) continue;
                if (c is Text text) parts.Add("Text \"" + text.text.Replace("\n", "\\n") + "\"");
                else if (c is Toggle toggle) parts.Add("Toggle " + (toggle.isOn ? "on" : "off"));
                else if (c is UILabel label) parts.Add("UILabel \"" + label.text + "\"");
                else if (c is Cardboard cardboard) parts.Add("Cardboard " + (cardboard.VRModeEnabled ? "stereo" : "mono"));
                else if (c is MediaPlayerCtrl player) parts.Add("MediaPlayerCtrl " + player.GetCurrentState());
                else if (c is RawImage raw && raw.texture != null) parts.Add("RawImage " + raw.texture.width + "x" + raw.texture.height);
                else if (c is Slider slider) parts.Add("Slider " + slider.value.ToString(CultureInfo.InvariantCulture));
                else parts.Add(c.GetType().Name);
                if (c is Behaviour b && !b.enabled) parts[parts.Count - 1] += " (disabled)";
            }
            // A scale other than 1 is a value too: a bar's fill (the settings menu's PLSlider) is its x scale.
            Vector3 s = t.localScale;
            if (s != Vector3.one) parts.Add(string.Format(CultureInfo.InvariantCulture, "scale ({0:0.##}, {1:0.##}, {2:0.##})", s.x, s.y, s.z));
            if (parts.Count > 0) sb.Append(" [").Append(string.Join(", ", parts)).Append(']');
            sb.Append('\n');
            foreach (Transform child in t) Show(child, depth + 1, sb);
        }
    }
}
