using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A run of the game from its own start, driven by the player's commands, with PlayerPrefs in
    /// a folder of its own. Restart keeps the folder, as a second run on the same device.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        StringWriter output;
        CommandRunner runner;

        public GameSession()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
            com.garbenix.utils.AdUtils.removeAdForTests = false;
            com.garbenix.utils.AdUtils.noFillForTests = false;
            Restart();
        }

        /// <summary>Everything printed since the last Take.</summary>
        public string Log { get; private set; } = "";

        public bool Ended { get { return runner.Ended; } }

        public void Restart()
        {
            output = new StringWriter();
            runner = new CommandRunner(output);
            runner.Boot();
        }

        /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
        public string Run(string commands)
        {
            return Run(() => runner.Run(commands));
        }

        /// <summary>Runs game code as a test's own call and returns what it printed.</summary>
        public string Run(Action action)
        {
            int start = output.GetStringBuilder().Length;
            action();
            string printed = output.ToString().Substring(start);
            Log += printed;
            return printed;
        }

        public string Show() { return Run("show"); }

        /// <summary>The title screen, reached from the start.</summary>
        public GameSession AtTitle()
        {
            Run("wait 1");
            return this;
        }

        /// <summary>
        /// Starts level n from the title as a new user does, the levels before it finished and,
        /// past weapon 1, that weapon unlocked and equipped in the shop; the rules or tutorial
        /// screen closed: play is running.
        /// </summary>
        public GameSession PlayLevel(int n, int weapon = 1)
        {
            for (int i = 1; i < n; i++)
            {
                PlayerPrefs.SetInt("LevelState_" + i, 0);
            }
            PlayerPrefs.SetInt("NumberOfWatchedAds", weapon > 1 ? 10 : 0);
            Restart();
            Run("wait 1\nclick startButton\nclick 2");
            if (weapon > 1)
            {
                Run("click weaponButton[" + (weapon - 1) + "]");
            }
            Run("click playButton\nwait 1\nclick startButton\nwait 1");
            return this;
        }

        /// <summary>
        /// A perfect shot at the first animal's head, through the game's own shooting, that wins
        /// the level; answers the success screen.
        /// </summary>
        public string WinWithAHeadShot()
        {
            Vector3 from = Camera.main.transform.position;
            Vector3 head = Find<Gameplay.Enemies.Enemy>().head.transform.position;
            Common.Managers.Manager.Get<Gameplay.Player.ShootingManager>().RequestShoot(new Gameplay.Player.ShootingManager.ShootInput { position = from, direction = (head - from).normalized, speed = 400 });
            Run("wait 2");
            Assert.True(Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().IsCurrentStateA<States.SuccessState>());
            return Show();
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public void AssertNoException()
        {
            Assert.DoesNotContain("Exception", Log);
        }

        public void Dispose()
        {
            Engine.Reset();
            Engine.Out = Console.Out;
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
