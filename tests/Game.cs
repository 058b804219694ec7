using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Plays the game through the host, as a player does, and reads the screen back.
    /// </summary>
    static class Game
    {
        /// <summary>
        /// A fresh start, played until the title screen is up.
        /// </summary>
        public static void Boot()
        {
            Player.Start();
            Player.Wait(6);
        }

        /// <summary>
        /// Runs host commands and returns what the game printed meanwhile.
        /// </summary>
        public static string Run(params string[] commands)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                foreach (string command in commands)
                {
                    Player.Execute(command);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// The value of one line of the show screen, such as "money".
        /// </summary>
        public static string Screen(string key)
        {
            string line = Player.Show().Split(Environment.NewLine).FirstOrDefault(l => l.StartsWith(key + ": "));
            return line == null ? null : line.Substring(key.Length + 2);
        }

        public static bool CanTap(string button)
        {
            return Player.Buttons().Any(b => b.name == button);
        }

        /// <summary>
        /// Plays frames until the condition holds or the seconds run out; false when they ran out.
        /// </summary>
        public static bool Until(Func<bool> done, float seconds = 120)
        {
            for (float t = 0; t < seconds; t += EngineHost.FrameTime)
            {
                if (done())
                {
                    return true;
                }
                EngineHost.Frame();
            }
            return done();
        }

        /// <summary>
        /// Loads a stage as the title does after the panels slide out.
        /// </summary>
        public static void PlayStage(int stage)
        {
            GameManager.GetInstance.TutorialOff();
            GameManager.GetInstance.StageSceneLoad(stage);
            Player.Wait(1);
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }
    }
}
