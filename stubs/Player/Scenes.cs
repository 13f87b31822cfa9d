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
        };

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
