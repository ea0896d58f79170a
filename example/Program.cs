// The start: registers the host's scenes and prefabs, then runs the player from Boot on standard input.
// "--release" starts it as a release build.
using System;
using System.Linq;
using UnityEngine;

Host.Register();
Player.Run("Boot", Console.In, args.Contains("--release"));
