using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Controllers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Starts the game as the example does, with its saves in a fresh folder, and drives it through
    /// the scripts' own handlers.
    /// </summary>
    public static class Game
    {
        public static GameManager Start()
        {
            Engine.Shutdown();
            string data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(Application.DataPathVariable, data);
            Example.Scenes.Register();
            Engine.Boot();
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainMenuSceneNew", 5f));
            Engine.RunFrames(2);
            return UnityEngine.Object.FindObjectOfType<GameManager>();
        }

        /// <summary>
        /// The click that NGUI's camera would send to the button under the finger.
        /// </summary>
        public static void Click(GameObject button)
        {
            button.SendMessage("OnClick");
            Engine.RunFrames(1);
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public static void RunUntil(Func<bool> condition, float seconds)
        {
            Assert.True(Engine.RunUntil(condition, seconds), "timed out");
        }
    }
}
