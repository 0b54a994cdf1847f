using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using System.Threading;
using Ixberex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Boots the game as the Player does (the same entry component through Player.Launcher), with
    /// a data folder of the test's and, when a server port is given, an overlay settings asset that
    /// points the client at the server stand-in. Frames are stepped in game time; network replies
    /// arrive in real time, so the stepping waits a little for them.
    /// </summary>
    public sealed class GameHarness
    {
        private const float FRAME = 0.1f;
        private readonly StringWriter m_Output = new StringWriter();
        private readonly TextWriter m_SyncOutput;

        public string dataDir { get; }

        public GameHarness(string dataDir, int serverPort = 0)
        {
            this.dataDir = dataDir;
            string overlay = Path.Combine(dataDir, "overlay");
            if (serverPort > 0)
            {
                string url = "http://127.0.0.1:" + serverPort;
                Directory.CreateDirectory(Path.Combine(overlay, "Config"));
                string asset = File.ReadAllText(Path.Combine(Player.Launcher.FindAssetsResources(), "Config", "CreditHttpConfig.asset"));
                File.WriteAllText(Path.Combine(overlay, "Config", "CreditHttpConfig.asset"), asset.Replace("http://127.0.0.1:18080", url));
            }
            // The server stand-in writes its log from its own threads.
            m_SyncOutput = TextWriter.Synchronized(m_Output);
            Console.SetOut(m_SyncOutput);
            Player.Launcher.Boot(Player.Launcher.LoadSettings(Path.Combine(dataDir, "data"), overlay));
        }

        public string output
        {
            get
            {
                lock (m_SyncOutput)
                {
                    return m_Output.ToString();
                }
            }
        }

        public void Step(float seconds)
        {
            for (float t = 0; t < seconds; t += FRAME)
            {
                Engine.Step(FRAME);
            }
        }

        /// <summary>
        /// Steps until the condition holds; fails after a minute of game time or 20 real seconds.
        /// </summary>
        public void StepUntil(Func<bool> condition, string what)
        {
            DateTime deadline = DateTime.UtcNow.AddSeconds(20);
            for (float t = 0; !condition(); t += FRAME)
            {
                Assert.True(t < 60 && DateTime.UtcNow < deadline, "timed out waiting for " + what + "\n" + Tail());
                Engine.Step(FRAME);
                Thread.Sleep(2);
            }
        }

        /// <summary>
        /// A player past the tutorial: every guide of the guide table is marked done.
        /// </summary>
        public void SkipTutorial()
        {
            string[] guides = File.ReadAllLines(Path.Combine(Player.Launcher.FindAssetsResources(), "Table", "guide.txt"));
            PlayerPrefs.SetString("guide_finish", string.Join(",", guides.Skip(1).Where(r => r.Length > 0).Select(r => r.Split('\t')[0])));
        }

        /// <summary>
        /// A new player past the tutorial on the board after a guest login; savedBoard replaces the
        /// saved PlayerInfoData.
        /// </summary>
        public static GameHarness OnBoard(string dir, int port, string savedBoard = null)
        {
            GameHarness game = new GameHarness(dir, port);
            game.SkipTutorial();
            if (savedBoard != null)
            {
                PlayerPrefs.SetString("PlayerInfoData", savedBoard);
            }
            game.GuestLogin();
            return game;
        }

        /// <summary>
        /// Runs a test body (dir, port) with the server stand-in on a free port, then hands the
        /// server to the check.
        /// </summary>
        public static void RunOnServer(Type type, string body, string dir = null, Action<GameServerHost> check = null)
        {
            using (GameServerHost server = GameServerHost.Start(0))
            {
                Isolated.Run(type, body, dir ?? NewDataDir(), new Uri(server.BaseUrl).Port);
                if (check != null)
                {
                    lock (server.State)
                    {
                        check(server);
                    }
                }
            }
        }

        /// <summary>
        /// A first run's guest login: consent, the agree toggle, the guest button; returns when the
        /// board is open and the server's points are shown.
        /// </summary>
        public void GuestLogin()
        {
            StepUntil(() => Panel<CreditLoginPanel>() != null, "the login screen");
            if (Panel<SydaTia.Game.PrivacyPanel>() != null)
            {
                Click("PrivacyPanel/m_BtnAgree");
            }
            Click("CreditLoginPanel/m_ToggleAgree");
            Click("CreditLoginPanel/m_BtnTouristLogin");
            StepUntil(() => Panel<SydaTia.Game.MainPanel>() != null && !string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId)
                && DataClassHandler<CreditLocalData>.data.PtCount() > 0, "the board after the guest login");
        }

        public T Panel<T>() where T : AbstractPanel
        {
            foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.GetOpenPanels())
            {
                if (panel is T)
                {
                    return (T)panel;
                }
            }
            return null;
        }

        public string TopPanel()
        {
            List<AbstractPanel> panels = TMonoSingleton<UIMgr>.S.GetOpenPanels();
            return panels.Count > 0 ? panels[0].name : null;
        }

        public void Click(string path)
        {
            Player.Commands.Click(path);
            Engine.Step(FRAME);
        }

        /// <summary>
        /// The component of the active object at a Player PATH.
        /// </summary>
        public static T Get<T>(string path) where T : Component
        {
            return Player.Commands.Find(path).GetComponent<T>();
        }

        public static string Text(string path)
        {
            return Get<UnityEngine.UI.Text>(path).text;
        }

        /// <summary>
        /// Whether an active object is at that PATH.
        /// </summary>
        public static bool Shown(string path)
        {
            try
            {
                Player.Commands.Find(path);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public string Tail()
        {
            string text = output;
            return text.Length > 3000 ? text.Substring(text.Length - 3000) : text;
        }

        public static string NewDataDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
