using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game as its host would: registers the scenes, loads the boot scene and runs
    /// frames for the seconds given (default 10), printing what the game logs.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            Scenes.Register();
            Engine.Boot();
            Engine.RunSeconds(seconds);
            Console.WriteLine("Ran " + Time.frameCount + " frames; scene: " + Application.loadedLevelName);
            Engine.Shutdown();
        }
    }
}
