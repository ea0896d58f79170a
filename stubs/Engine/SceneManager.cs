// Stands in for Unity's scene manager: the host registers each scene as the code that builds it; a scene loads at
// the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    public static void Register(string name, Action build) => scenes[name] = build;
    public static void LoadScene(string name) => Player.nextScene = name;
}
