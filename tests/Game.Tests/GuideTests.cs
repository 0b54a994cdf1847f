/*
 * Drives the first-run tutorial in the booted game and checks it three ways: the guide words on
 * screen, the FloatMessage lines in the log, and the guide_step and guide_finish PlayerPrefs
 * entries. Each body runs in its own load context through Isolated. Several bodies on one data
 * folder therefore act as restarts of the game, and only what the game saved under that folder
 * carries over. The first test walks the shipped guide tables against a local server. The second
 * writes two small tables into the overlay and boots without a server, so no login happens there.
 */
using System;
using System.IO;
using GameServer;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.GameHarness;

namespace Game.Tests
{
    /// <summary>
    /// The first-run tutorial through the real GuideModule and the guide tables, and the rules
    /// it rests on: step order, saved progress, a guide whose trigger is not ready.
    /// </summary>
    public class GuideTests
    {
        private const string BUY = "MainPanel/Bottom/BuyArea/m_BtnBuy";
        private const string WORDS = "GuideWordsPanel/m_TxtGuide";

        [Fact]
        public void TutorialWaitsForBuyMergeAndRecycleResumesAfterARestartAndUnlocksTheOfflinePanel()
        {
            // One server serves all three bodies. Each boot writes the same port into its overlay
            // config, so every restart reaches this server.
            using (GameServerHost server = GameServerHost.Start(0))
            {
                string dir = GameHarness.NewDataDir();
                int port = new Uri(server.BaseUrl).Port;
                // The three bodies must run in this order. Each one expects the tutorial progress
                // that the one before it saved under dir.
                Isolated.Run(typeof(GuideTests), nameof(BuyAndMergeBody), dir, port);
                Isolated.Run(typeof(GuideTests), nameof(RecycleBody), dir, port);
                Isolated.Run(typeof(GuideTests), nameof(OfflineBody), dir, port);
            }
        }

        private static void BuyAndMergeBody(string dir, int port)
        {
            GameHarness game = new GameHarness(dir, port);
            game.GuestLogin();
            // No SkipTutorial here, so the guide starts as soon as the guest login has opened the
            // board.
            WaitWords(game, "点击购买一把宝刀");
            Assert.NotNull(Player.Commands.Find("GuideWordsPanel/m_ImgGuideHand"));
            // A second of game time passes and the words stay the same: the buy step waits for a
            // purchase, not for a timer.
            game.Step(1);
            Assert.Equal("点击购买一把宝刀", Text(WORDS));
            Tap(game, BUY);
            WaitWords(game, "再买一把，两把相同的宝刀可以合成");
            Tap(game, BUY);
            // The merge step waits for the two pieces, then locks the buttons until the merge.
            WaitWords(game, "把宝刀拖到另一把相同的宝刀上合成");
            // While the merge step shows, the buy button is not interactable, so the only way on
            // is the drag.
            Assert.False(Player.Commands.Find(BUY).GetComponent<Button>().interactable);
            Player.Commands.Drag("GamingPanel/m_Container/Slot0", "GamingPanel/m_Container/Slot1");
            WaitWords(game, "恭喜解锁新宝刀！点击屏幕继续");
            Assert.NotNull(game.Panel<GuidePropertyPanel>());
            Assert.True(Player.Commands.Find(BUY).GetComponent<Button>().interactable);
            // This is the saved progress: a guide id and a step index joined by '|'. In the second
            // test, "2|1" is saved while step index 2 shows, so the value is the last step done.
            Assert.Equal("1|3", PlayerPrefs.GetString("guide_step"));
            // Quit before the popup is closed: it never shows again.
            Engine.SendQuit();
        }

        private static void RecycleBody(string dir, int port)
        {
            GameHarness game = new GameHarness(dir, port);
            // On the restart the resumed step shows the same words again. The reward popup stays
            // closed, and no fresh start of step 103 appears in the log.
            WaitWords(game, "恭喜解锁新宝刀！点击屏幕继续");
            Assert.Null(game.Panel<GuidePropertyPanel>());
            Assert.DoesNotContain("Guide 1 step 103 start", game.output);
            // A screen touch passes the reward words and opens the recycle step with its highlight
            // mask.
            Player.Commands.Touch();
            WaitWords(game, "不需要的宝刀可拖到回收换铜钱");
            Assert.NotNull(game.Panel<HighlightMaskPanel>());
            Assert.False(GuideModule.GuideIsFinish());
            Player.Commands.Drag("GamingPanel/m_Container/Slot1", "GamingPanel/m_BtnRecycle/btnRecycle");
            game.StepUntil(() => GuideModule.GuideIsFinish(), "the end of the guide");
            Assert.Contains("FloatMessage: 新手引导完成，快去赚铜钱吧！", game.output);
            // The words panel and the mask close a few frames after the finish, hence the extra
            // 0.3 s.
            game.Step(0.3f);
            Assert.Null(game.Panel<GuideWordsPanel>());
            Assert.Null(game.Panel<HighlightMaskPanel>());
            Assert.True(Player.Commands.Find(BUY).GetComponent<Button>().enabled);
            // Once every guide is done the step entry is empty, so a later boot resumes nothing.
            Assert.Equal("", PlayerPrefs.GetString("guide_step", ""));
        }

        private static void OfflineBody(string dir, int port)
        {
            GameHarness game = new GameHarness(dir, port);
            string info = PlayerPrefs.GetString("GameInfoData");
            string key = "\"lastPlayTimeString\":\"";
            // The value of lastPlayTimeString is a number inside quotes. start is its first digit,
            // and the next quote ends it.
            int start = info.IndexOf(key) + key.Length;
            long stamp = long.Parse(info.Substring(start, info.IndexOf('"', start) - start));
            // Replacing key+stamp with key+(stamp-600000) moves the saved last play earlier by
            // 600000 in the stamp's own unit. The edit is made after the boot and before any frame
            // is stepped.
            PlayerPrefs.SetString("GameInfoData", info.Replace(key + stamp, key + (stamp - 600000)));
            game.StepUntil(() => game.Panel<OfflinePanel>() != null && game.Panel<WheelActivityEnterPanel>() != null, "the offline panel and the wheel entry");
            // The tutorial finished in RecycleBody, so the offline panel opens with no guide words
            // over it.
            Assert.Null(game.Panel<GuideWordsPanel>());
        }

        [Fact]
        public void GuidesRunInStepOrderResumeAtTheSavedStepAndWaitForTheirTriggers()
        {
            string dir = GameHarness.NewDataDir();
            string table = Path.Combine(dir, "overlay", "Table");
            Directory.CreateDirectory(table);
            // Guide 1 comes first but waits for the guide reward popup's close; steps are listed out of order.
            File.WriteAllText(Path.Combine(table, "guide.txt"), "Id\tTrigger\tTriggerParam\n1\tGuidePropertyCompleteTrigger\t\n2\tRewardBeginTrigger\t\n");
            // The step rows are written out of order. FirstRunRulesBody sees guide_buy (index 1)
            // before guide_merge (index 2), so the order comes from StepIndex, not from file
            // order. Step 202 stays until a screen touch.
            File.WriteAllText(Path.Combine(table, "guideStep.txt"), "Id\tGuideId\tStepIndex\tCommand\tCommandParam\n"
                + "203\t2\t3\tFloatWordsCommand\tguide_end\n202\t2\t2\tOpenPanelCommand;ScreenTouchCommand\tUIID.GuideWordsPanel,guide_merge\n"
                + "201\t2\t1\tFloatWordsCommand\tguide_buy\n101\t1\t1\tFloatWordsCommand\tguide_reward\n");
            Isolated.Run(typeof(GuideTests), nameof(FirstRunRulesBody), dir);
            Isolated.Run(typeof(GuideTests), nameof(RestartRulesBody), dir);
        }

        private static void FirstRunRulesBody(string dir)
        {
            // No port is given, so there is no config overlay and no login. Guide 2 still starts,
            // so RewardBeginTrigger fires on this boot.
            GameHarness game = new GameHarness(dir);
            WaitWords(game, "把宝刀拖到另一把相同的宝刀上合成");
            Assert.Contains("FloatMessage: 点击购买一把宝刀", game.output);
            Assert.DoesNotContain("FloatMessage: 恭喜", game.output);
            // "2|1" while step index 2 shows: index 1 is saved as done, and a restart resumes at
            // index 2.
            Assert.Equal("2|1", PlayerPrefs.GetString("guide_step"));
            Assert.False(GuideModule.GuideIsFinish());
        }

        private static void RestartRulesBody(string dir)
        {
            GameHarness game = new GameHarness(dir);
            // The resumed guide shows step index 2 at once, and the buy words of index 1 are not
            // floated again.
            WaitWords(game, "把宝刀拖到另一把相同的宝刀上合成");
            Assert.DoesNotContain("FloatMessage: 点击购买一把宝刀", game.output);
            // This is the touch that step 202 waits for. After it, index 3 floats the end words.
            Player.Commands.Touch();
            game.StepUntil(() => game.output.Contains("FloatMessage: 新手引导完成"), "the last step of guide 2");
            game.Step(1);
            // Only guide 2 has finished. Guide 1 still waits for its trigger, so the tutorial as a
            // whole is not done.
            Assert.Equal("2", PlayerPrefs.GetString("guide_finish"));
            Assert.DoesNotContain("FloatMessage: 恭喜", game.output);
            Assert.False(GuideModule.GuideIsFinish());

            // Sending the event by hand fires guide 1's trigger without the reward popup.
            TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnGuidePropertyComplete);
            game.StepUntil(() => GuideModule.GuideIsFinish(), "guide 1 after its trigger");
            Assert.Contains("FloatMessage: 恭喜解锁新宝刀！点击屏幕继续", game.output);
            // Finished guides are listed in the order they ended, which is not their id order.
            Assert.Equal("2,1", PlayerPrefs.GetString("guide_finish"));
        }

        /// <summary>
        /// A tap on a button: on the device it is also a touch of the screen.
        /// </summary>
        private static void Tap(GameHarness game, string path)
        {
            // The touch comes before the click, so a step that waits for a screen touch also sees
            // the tap.
            Player.Commands.Touch();
            game.Click(path);
        }

        private static void WaitWords(GameHarness game, string words)
        {
            // The panel check comes first and short-circuits. Text goes through Find, which throws
            // ArgumentException when no active object is at WORDS.
            game.StepUntil(() => game.Panel<GuideWordsPanel>() != null && Text(WORDS) == words, "the guide words " + words);
        }

    }
}
