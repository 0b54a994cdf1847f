/*
 * Tests the game's start-up: the first run's logo, load order and privacy consent; that a second
 * run on the same data skips consent; and that a game assembly altered after its build makes the
 * game quit before login. Each body is a separate start through Isolated.Run, and the data folder
 * is the only thing passed between runs. Parallel test runs are turned off for the whole assembly.
 */
using System;
using System.IO;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstRunReachesLoginWithPrivacyConsent()
        {
            Isolated.Run(typeof(StartTests), nameof(FirstRunBody), GameHarness.NewDataDir());
        }

        private static void FirstRunBody(string dir)
        {
            GameHarness game = new GameHarness(dir);
            game.Step(0.1f);
            // Shortly after start the logo is on top; Tail() supplies the end of the output as the
            // failure message.
            Assert.True("LogoPanel" == game.TopPanel(), game.Tail());
            game.StepUntil(() => game.Panel<CreditLoginPanel>() != null, "the login screen");
            // On the first run, consent is asked over the login screen.
            Assert.Equal("PrivacyPanel", game.TopPanel());
            string log = game.output;
            int[] nodes = {
                log.IndexOf("ExecuteNode:InitEnvironmentNode"), log.IndexOf("ExecuteNode:LoadTableNode"),
                log.IndexOf("ExecuteNode:InitModuleNode"), log.IndexOf("ExecuteNode:LoginNode"),
            };
            // The four start nodes ran in this order. The first must be found, and each later
            // index must be greater, which also rules out a missing node at -1.
            Assert.True(nodes[0] >= 0 && nodes[0] < nodes[1] && nodes[1] < nodes[2] && nodes[2] < nodes[3], log);
            Assert.Contains("Table parsed: upgradeItem", log);
            Assert.Null(game.Panel<LogoPanel>());

            // Refusing leaves the panel up and shows a message.
            game.Click("PrivacyPanel/m_BtnDisAgree");
            Assert.NotNull(game.Panel<PrivacyPanel>());
            Assert.Contains("FloatMessage: 请您同意授权", game.output);
            // The two link buttons each open a page, which shows up as an OpenURL line in the
            // output.
            game.Click("PrivacyPanel/m_BtnUser");
            game.Click("PrivacyPanel/m_BtnPrivacy");
            Assert.Contains("OpenURL http://www.publisher.example/links/happy_pig/user-agreement.html", game.output);
            Assert.Contains("OpenURL http://www.publisher.example/links/happy_pig/privacy-policy.html", game.output);
            game.Click("PrivacyPanel/m_BtnAgree");
            Assert.Null(game.Panel<PrivacyPanel>());
            Assert.NotNull(game.Panel<CreditLoginPanel>());
        }

        [Fact]
        public void ConsentIsAskedOnlyOnTheFirstRun()
        {
            string dir = GameHarness.NewDataDir();
            // Both runs share dir, so the second run sees the consent the first gave.
            Isolated.Run(typeof(StartTests), nameof(FirstRunBody), dir);
            Isolated.Run(typeof(StartTests), nameof(SecondRunBody), dir);
        }

        [Fact]
        public void AGameAssemblyChangedAfterItsBuildIsNotGenuineAndQuits()
        {
            string folder = GameHarness.NewDataDir();
            // Copies the test's own assemblies and the build's Game.dll hash into a fresh folder.
            foreach (string name in Isolated.own)
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, name + ".dll"), Path.Combine(folder, name + ".dll"));
            }
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Game.dll.sha256"), Path.Combine(folder, "Game.dll.sha256"));
            // One appended zero byte changes Game.dll, so its hash no longer matches the copied
            // Game.dll.sha256.
            File.AppendAllText(Path.Combine(folder, "Game.dll"), "\0");
            // RunIn loads the game from that altered folder.
            Isolated.RunIn(folder, typeof(StartTests), nameof(NotGenuineBody), GameHarness.NewDataDir());
        }

        private static void NotGenuineBody(string dir)
        {
            GameHarness game = new GameHarness(dir);
            // The game requests a quit, reports the failed check, and never reaches the login
            // node.
            game.StepUntil(() => Engine.quitRequested, "the quit");
            Assert.Contains("Error: SecurityMgr: the application is not genuine", game.output);
            Assert.DoesNotContain("ExecuteNode:LoginNode", game.output);
        }

        private static void SecondRunBody(string dir)
        {
            GameHarness game = new GameHarness(dir);
            game.StepUntil(() => game.Panel<CreditLoginPanel>() != null, "the login screen");
            Assert.Null(game.Panel<PrivacyPanel>());
        }
    }
}
