/*
 * Drives the game's reward features end to end. Each fact hands a private body method, by name, to
 * the harness. The harness runs that body against a fresh data folder and a game server, and
 * WithServer returns the player's server record so the fact can check the missions the body
 * submitted. Facts that need a restart or a new day start one server instead and run several
 * bodies in turn with Isolated.Run on the same data folder, so saved data carries over between
 * runs. Bodies move the game by clicking UI paths and stepping game time, and read state through
 * the static helpers at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    /// The reward popup and its double, drop coins, shop, boost, draw and rules,
    /// with the rules they rest on.
    /// </summary>
    public class RewardTests
    {
        /// <summary>
        /// Hierarchy paths for clicks and lookups; POPUP and TIPS end in a slash so that child
        /// names can be appended to them.
        /// </summary>
        private const string COIN = "WorldUIPanel/CoinRoot/m_Coin(Clone)";
        private const string POPUP = "GetPropertyPanel/";
        private const string TIPS = "TipsMsgPanel/m_Root/TipsBoost(Clone)/";
        private const string DRAW = "DrawPanel/m_BtnDraw";

        [Fact]
        public void RewardPopupLocksCloseAndDoublesGasOrTheServerRecordByAd()
        {
            // The body watches the ad on the drop-coin popup, so the server's daily_dropcoin
            // record must carry a multiply of 2.
            Assert.Equal(2, WithServer(nameof(PopupBody)).records.Single(r => r.missionId == "daily_dropcoin").multiply);
        }

        private static void PopupBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // Gas: an untaken double closed shows the full-screen mix view ad; a watched one pays the gas again.
            PlayerInfoMgr.AddGas(-PlayerInfoMgr.GetGasCount());
            // Read before any popup opens; it is the gas count the sequence must end with.
            BigInteger supply = TSingleton<MergeMgr>.S.GetGasSupplyVal();
            // The banner rhythm (9|4) gives this opening the top banner only after a gas double.
            GetPropertyPanel.count = 4;
            game.Click("MainPanel/Bottom/BuyArea/m_BtnGasNotEnough");
            Assert.Equal("看视频元宝X2", Text(POPUP + "m_BtnDouble/m_TxtBtnWord"));
            // 3.05 s passes the 3 s close lock checked further down, so the close click is taken.
            game.Step(3.05f);
            game.Click(POPUP + "m_BtnClose");
            game.Step(0.5f);
            Assert.Null(game.Panel<GetPropertyPanel>());
            Assert.NotNull(game.Panel<CreditMixAdDisplayPanel>());
            Assert.Contains("FullscreenMixView shown", game.output);
            // Back from the ad view, the second opening takes the double instead of closing.
            game.Click("CreditMixAdDisplayPanel/m_BtnBack");
            game.Click("MainPanel/Bottom/BuyArea/m_BtnGasNotEnough");
            game.Click(POPUP + "m_BtnDouble");
            // The double closes the popup at once; the gas arrives only after a short step.
            Assert.Null(game.Panel<GetPropertyPanel>());
            game.Step(0.2f);
            Assert.Equal(supply, PlayerInfoMgr.GetGasCount());

            // Points: close stays locked for 3 s while the double is offered; the double multiplies the record.
            int reward = TapCoin(game);
            Assert.Equal("看视频+<color=#E65D27FF>" + reward + "</color>铜钱", Text(POPUP + "m_TxtMainValue"));
            Assert.Equal("3", Text(POPUP + "m_BtnClose/m_TxtClose"));
            // While the countdown runs, a click on close throws InvalidOperationException instead
            // of closing the popup.
            Assert.Throws<InvalidOperationException>(() => Player.Commands.Click(POPUP + "m_BtnClose"));
            // The label counts whole seconds: 3 at first, 2 after 1.05 s, then X once the full 3 s
            // are past at 3.05 s in all.
            game.Step(1.05f);
            Assert.Equal("2", Text(POPUP + "m_BtnClose/m_TxtClose"));
            game.Step(2f);
            Assert.Equal("X", Text(POPUP + "m_BtnClose/m_TxtClose"));
            Assert.True(Get<Button>(POPUP + "m_BtnClose").interactable);
            // points already includes the first payment, so the awaited value adds that same
            // payment once more.
            BigInteger points = Points();
            game.Click(POPUP + "m_BtnDouble");
            Assert.Contains("Ad: rewarded local-Reward0 watched", game.output);
            game.StepUntil(() => Points() == points + reward, "the doubled points");
            Assert.Null(game.Panel<GetPropertyPanel>());
        }

        [Fact]
        public void ADropCoinTappedSubmitsDailyDropcoinAndOpensTheRewardPopup()
        {
            // Exactly one daily_dropcoin record with a positive bonus, because the body taps one
            // coin.
            Assert.Single(WithServer(nameof(DropCoinBody)).records, r => r.missionId == "daily_dropcoin" && r.bonus > 0);
        }

        private static void DropCoinBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            BigInteger points = Points();
            int reward = TapCoin(game);
            // The tap pays the reward before the popup's double is touched.
            Assert.Equal(points + reward, Points());
            // The tap counts toward the daily drop count.
            Assert.Equal(1, DataClassHandler<CreditLocalData>.data.dropBonusCount);
            // Zero coins: the tapped coin is gone and no next coin has fallen in the time waited.
            Assert.Equal(0, Coins());
            Assert.True(Shown(POPUP + "m_BtnDouble"));
        }

        /// <summary>
        /// The coin that reaches DAILY_DROP_COUNT hides those still falling and stops the timer, also
        /// for the next start of the same day.
        /// </summary>
        [Fact]
        public void DropCoinsStopAtTheDailyCount()
        {
            // Both runs share this server and the data folder made below, so the second run sees
            // what the first saved.
            using (GameServerHost server = GameServerHost.Start(0))
            {
                string dir = GameHarness.NewDataDir();
                // Each Isolated.Run is a separate start of the game, so the second run acts as a
                // restart on the same day.
                Isolated.Run(typeof(RewardTests), nameof(DropCapBody), dir, Port(server));
                Isolated.Run(typeof(RewardTests), nameof(DropCapRestartBody), dir, Port(server));
            }
        }

        private static void DropCapBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // One short of DAILY_DROP_COUNT, so the next tapped coin reaches it.
            DataClassHandler<CreditLocalData>.data.dropBonusCount = TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_DROP_COUNT) - 1;
            // Twice the drop delay plus one second lets at least two coins fall, so one is still
            // in the air when the other is tapped.
            game.Step(TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_DROP_DELAY) * 2 + 1);
            Assert.True(Coins() >= 2);
            game.Click(COIN + "/m_BtnCoin");
            // Reaching the count removes the untapped coin too.
            Assert.Equal(0, Coins());
            // 65 s with no new coin shows that the timer has stopped.
            game.Step(65);
            Assert.Equal(0, Coins());
        }

        private static void DropCapRestartBody(string dir, int port)
        {
            // Built directly rather than through Board, so it starts on the data DropCapBody
            // saved.
            GameHarness game = new GameHarness(dir, port);
            game.StepUntil(() => game.Panel<MainPanel>() != null, "the board");
            game.Step(65);
            Assert.Equal(0, Coins());
        }

        [Fact]
        public void ShopListsTheLevelsLocksThoseAboveTheUnlockLevelAndBuysWithGas()
        {
            WithServer(nameof(ShopBody));
        }

        private static void ShopBody(string dir, int port)
        {
            // Highest level 6: levels up to 3 are on sale.
            GameHarness game = Board(dir, port, "{\"strGas\":\"1000\",\"maxLevel\":6,\"lstSlotItems\":[]}");
            game.Click("MainPanel/Bottom/m_BtnShop");
            Transform content = Player.Commands.Find("ShopPanel/m_Scroll/m_LstView/m_Content").transform;
            // Every row of TDUpgradeItemTable is listed, the locked ones included.
            Assert.Equal(TDUpgradeItemTable.count, content.childCount);
            // Rows are numbered from zero, so Item2 holds level 3, the highest level on sale here,
            // and Item3 holds level 4, which is locked.
            Assert.Equal("柴刀", Text(Row(2) + "m_TxtName"));
            Assert.Equal("250", Text(Row(2) + "m_BtnBuy/m_TxtBuy"));
            Assert.Equal("未解锁", Text(Row(3) + "m_BtnBuy/m_TxtBuy"));
            Assert.Throws<InvalidOperationException>(() => Player.Commands.Click(Row(3) + "m_BtnBuy"));

            game.Click(Row(2) + "m_BtnBuy");
            // 1000 - 250 = 750, and the bought level 3 fills the empty slot list.
            Assert.Equal((BigInteger)750, PlayerInfoMgr.GetGasCount());
            Assert.Equal(3, DataClassHandler<PlayerInfoData>.data.lstSlotItems.Single().lvlId);
            // 750 - 600 leaves 150, which is under the 250 price, so the second buy is refused and
            // adds no slot item.
            PlayerInfoMgr.AddGas(-600);
            game.Click(Row(2) + "m_BtnBuy");
            Assert.Contains("FloatMessage: 铜钱不足", game.output);
            Assert.Single(DataClassHandler<PlayerInfoData>.data.lstSlotItems);

            game.Click("ShopPanel/m_BtnClose");
            // The panel is gone only after this step.
            game.Step(0.5f);
            Assert.Null(game.Panel<ShopPanel>());
        }

        [Fact]
        public void BoostByPointsOrAdHalvesTheIncomeIntervalAndSpendsAUse()
        {
            // Only the points boost submits a bouns_cost record, with its cost of 300; the ad
            // boost submits none.
            Assert.Single(WithServer(nameof(BoostBody)).records, r => r.missionId == "bouns_cost" && r.cost == 300);
        }

        private static void BoostBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // About 5 s between income ticks without a boost; the ranges leave slack around 5 s
            // and 2.5 s.
            Assert.InRange(IncomeInterval(game), 4.9f, 5.2f);
            BigInteger points = Points();
            OpenBoost(game);
            // The first button boosts by points and shows a waiting tip until the boost is on.
            game.Click(TIPS + "m_TrsScale/m_BtnSpeed01");
            Assert.True(Shown("TipsMsgPanel/m_Root/TipsWaitting(Clone)"));
            game.StepUntil(() => DataClassHandler<GameInfoData>.data.IsBoost(), "the boost by points");
            Assert.Equal(points - 300, Points());
            // The multi text falls from 2 to 1 as uses are spent from the day's 3; the time text
            // is the boost's length in seconds, as the end after 60 s below shows.
            Assert.Equal("2", BoostText("m_TxtMulti"));
            Assert.Equal("60", BoostText("m_TxtTime"));
            Assert.InRange(IncomeInterval(game), 2.4f, 2.7f);
            game.Step(0.5f);
            // The tip closes by itself once the boost has started.
            Assert.Null(game.Panel<TipsMsgPanel>());

            game.Step(60);
            Assert.False(DataClassHandler<GameInfoData>.data.IsBoost());
            Assert.InRange(IncomeInterval(game), 4.9f, 5.2f);
            OpenBoost(game);
            // The second button boosts by rewarded ad; this boost lasts 200 s and spends another
            // use.
            game.Click(TIPS + "m_TrsScale/m_BtnSpeed02");
            game.Step(0.2f);
            Assert.Contains("Ad: rewarded local-Reward0 watched", game.output);
            Assert.True(DataClassHandler<GameInfoData>.data.IsBoost());
            Assert.Equal("1", BoostText("m_TxtMulti"));
            Assert.Equal("200", BoostText("m_TxtTime"));
            Assert.InRange(IncomeInterval(game), 2.4f, 2.7f);
        }

        /// <summary>
        /// The last use of the day leaves the boost refused; a restart on the same day keeps the count
        /// (but not a running boost), the next day gives 3 again.
        /// </summary>
        [Fact]
        public void BoostUsesRunOutForTheDayAndComeBackTheNextDay()
        {
            using (GameServerHost server = GameServerHost.Start(0))
            {
                string dir = GameHarness.NewDataDir();
                Isolated.Run(typeof(RewardTests), nameof(BoostLastUseBody), dir, Port(server));
                Isolated.Run(typeof(RewardTests), nameof(BoostSameDayBody), dir, Port(server));
                Isolated.Run(typeof(RewardTests), nameof(BoostNextDayBody), dir, Port(server));
                // Read under the server state's lock; only ad boosts were used, so no bouns_cost
                // record may be there.
                lock (server.State)
                {
                    Assert.Empty(server.State.Users.Single().records.Where(r => r.missionId == "bouns_cost"));
                }
            }
        }

        private static void BoostLastUseBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // One use left, so the ad boost below spends the last one.
            DataClassHandler<GameInfoData>.data.m_SurplusTimes = 1;
            OpenBoost(game);
            game.Click(TIPS + "m_TrsScale/m_BtnSpeed02");
            // 201 s outlasts the 200 s ad boost.
            game.Step(201);
            Assert.False(DataClassHandler<GameInfoData>.data.IsBoost());
            Assert.Equal(0, DataClassHandler<GameInfoData>.data.m_SurplusTimes);
            OpenBoost(game);
            game.Click(TIPS + "m_TrsScale/m_BtnSpeed01");
            game.Click(TIPS + "m_TrsScale/m_BtnSpeed02");
            // Both buttons are refused with the same message, once each.
            Assert.Equal(2, CountOf(game.output, "FloatMessage: 今日加速次数已用完"));
            Assert.False(DataClassHandler<GameInfoData>.data.IsBoost());
        }

        private static void BoostSameDayBody(string dir, int port)
        {
            GameHarness game = BoardAgain(dir, port);
            Assert.Equal(0, DataClassHandler<GameInfoData>.data.m_SurplusTimes);
            // The stored day is set to yesterday's day of the year and marked dirty, so the next
            // run treats today as a new day.
            DataClassHandler<GameInfoData>.data.m_DayOfWeeks = DateTime.Now.DayOfYear - 1;
            DataClassHandler<GameInfoData>.data.SetDataDirty();
            // The short step gives the game frames to handle the marked data before the run ends.
            game.Step(0.2f);
        }

        private static void BoostNextDayBody(string dir, int port)
        {
            GameHarness game = BoardAgain(dir, port);
            // The new day restores 3 uses, and the boost button takes clicks again.
            Assert.Equal(3, DataClassHandler<GameInfoData>.data.m_SurplusTimes);
            Assert.True(Get<Button>("MainPanel/Bottom/m_BtnBoost/m_BtnBg").interactable);
        }

        [Fact]
        public void DrawPaysThePickedPrizeUntilTheDailyCountIsSpent()
        {
            // DrawBody writes the egg prizes it saw, in order, into its data folder; the server's
            // egg records must list the same bonuses in the same order.
            User user = WithServer(nameof(DrawBody));
            Assert.Equal(File.ReadAllText(Path.Combine(s_LastDir, "eggs")), string.Join(",", user.records.Where(r => r.missionId == "egg").Select(r => r.bonus)));
        }

        private static void DrawBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            Assert.True(Shown("MainPanel/Left/m_BtnDraw/m_ObjDrawFree"));
            game.Click("MainPanel/Left/m_BtnDraw");
            Assert.Equal("元宝x1000", Text("DrawPanel/m_ImgPrizes/Prize5/Text"));
            List<int> eggs = new List<int>();
            // One draw per daily use, checking that the remaining count falls from
            // DAILY_DRAW_LIMIT down to 1.
            for (int left = TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_DRAW_LIMIT); left > 0; left--)
            {
                Assert.Equal("今日剩余次数: " + left, Text("DrawPanel/m_TxtCount"));
                BigInteger gas = PlayerInfoMgr.GetGasCount();
                game.Click(DRAW);
                // The result text names exactly one rule by its tips, which identifies the prize
                // drawn.
                TDDrawRule rule = TDDrawRuleTable.dataList.Single(r => Text("DrawPanel/m_TxtResult") == "恭喜获得" + r.tips);
                // Gas prizes pay at once; any other type comes through the reward popup and is
                // collected as an egg.
                if (rule.type == "Gas")
                {
                    Assert.Equal(gas + rule.amount, PlayerInfoMgr.GetGasCount());
                }
                else
                {
                    eggs.Add(rule.amount);
                    game.StepUntil(() => game.Panel<GetPropertyPanel>() != null, "the reward popup");
                    // The popup shows the amount in short form between colour tags, hence the
                    // surrounding > and <.
                    Assert.Contains(">" + BigIntToShortHelper.BigToShortString(rule.amount) + "<", Text(POPUP + "m_TxtMainValue"));
                    game.Click(POPUP + "m_BtnClose");
                    game.Step(0.3f);
                }
            }
            // The body runs isolated, so this file is how the fact gets the egg amounts.
            File.WriteAllText(Path.Combine(dir, "eggs"), string.Join(",", eggs));
            Assert.Equal("今日剩余次数: 0", Text("DrawPanel/m_TxtCount"));
            // With the count spent, the draw button is disabled and the free marker on the main
            // button is gone.
            Assert.False(Get<Button>(DRAW).interactable);
            Assert.False(Shown("MainPanel/Left/m_BtnDraw/m_ObjDrawFree"));
            game.Click("DrawPanel/m_BtnClose");
            game.Step(0.3f);
            Assert.Null(game.Panel<DrawPanel>());
        }

        /// <summary>
        /// Prizes come by weight (weight 0 never), a limited prize only up to its limit; the daily
        /// count comes back the next day.
        /// </summary>
        [Fact]
        public void DrawPicksByWeightWithinTheLimitsAndTheCountComesBackTheNextDay()
        {
            using (GameServerHost server = GameServerHost.Start(0))
            {
                string dir = GameHarness.NewDataDir();
                Isolated.Run(typeof(RewardTests), nameof(DrawWeightBody), dir, Port(server));
                Isolated.Run(typeof(RewardTests), nameof(DrawNextDayBody), dir, Port(server));
            }
        }

        private static void DrawWeightBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // Four Gas rules: a pays 1 at weight 3, b pays 1000 at weight 1, c pays 1000000000 at
            // weight 0, and d pays 10000000 at weight 1 with a limit of 2. The amounts are far
            // apart, so the total gain shows how often each rule was drawn.
            TDDrawRuleTable.Reload(System.Text.Encoding.UTF8.GetBytes("Id\tTips\tType\tDesIcon\tAmount\tWeight\tLimitCount\n"
                + "1\ta\tGas\ticon_gas\t1\t3\t0\n2\tb\tGas\ticon_gas\t1000\t1\t0\n3\tc\tGas\ticon_gas\t1000000000\t0\t0\n4\td\tGas\ticon_gas\t10000000\t1\t2\n"));
            const int DRAWS = 1000;
            // Allows 1000 draws today in place of the normal limit.
            DataClassHandler<CreditLocalData>.data.drawData.dailyCount = DRAWS;
            BigInteger before = PlayerInfoMgr.GetGasCount();
            game.Click("MainPanel/Left/m_BtnDraw");
            for (int i = 0; i < DRAWS; i++)
            {
                game.Click(DRAW);
            }
            // The gain fits a long here: at most 2 d wins plus 998 wins of a or b.
            long won = long.Parse((PlayerInfoMgr.GetGasCount() - before).ToString());
            // One c win alone would add 1000000000, more than all the other prizes together can
            // reach.
            Assert.True(won < 1000000000, "a prize of weight 0 was drawn");
            // Exactly two d wins: its limit is met and never passed.
            Assert.Equal(2, won / 10000000);
            // Past d, the thousands count b wins and the units count a wins. For example, a gain
            // of 20250748 gives 2 d, 250 b and 748 a, and 250 + 748 = 998.
            long b = won % 10000000 / 1000;
            Assert.Equal(DRAWS - 2, b + won % 1000);
            // With d spent, b has weight 1 of 4, so it should take about a quarter of the other
            // 998 draws; 0.2 to 0.3 leaves room for chance.
            Assert.InRange(b / (double)(DRAWS - 2), 0.2, 0.3);
            Assert.False(Shown("MainPanel/Left/m_BtnDraw/m_ObjDrawFree"));
            // Moving the stored sign day back by one makes the next run see a new day.
            PlayerPrefs.SetInt(CreditDefine.SIGN_DAY_KEY, PlayerPrefs.GetInt(CreditDefine.SIGN_DAY_KEY) - 1);
        }

        private static void DrawNextDayBody(string dir, int port)
        {
            GameHarness game = BoardAgain(dir, port);
            // The new day restores DAILY_DRAW_LIMIT and the free marker.
            Assert.Equal(TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_DRAW_LIMIT), DataClassHandler<CreditLocalData>.data.drawData.dailyCount);
            Assert.True(Shown("MainPanel/Left/m_BtnDraw/m_ObjDrawFree"));
        }

        [Fact]
        public void RulePanelOpensAndCloses()
        {
            WithServer(nameof(RuleBody));
        }

        private static void RuleBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            game.Click("MainPanel/Top/m_BtnRule");
            Assert.NotNull(game.Panel<RulePanel>());
            game.Click("RulePanel/m_BtnClose");
            game.Step(0.3f);
            Assert.Null(game.Panel<RulePanel>());
        }

        /// <summary>
        /// Data folder of the last WithServer run, where a body can leave a file for its fact to
        /// read afterwards.
        /// </summary>
        private static string s_LastDir;

        /// <summary>
        /// Runs the body on a new player with a server of its own; returns the player's server record.
        /// </summary>
        private static User WithServer(string body)
        {
            User user = null;
            s_LastDir = GameHarness.NewDataDir();
            // The callback captures the server's single user, which WithServer then returns.
            GameHarness.RunOnServer(typeof(RewardTests), body, s_LastDir, server => user = server.State.Users.Single());
            return user;
        }

        private static int Port(GameServerHost server)
        {
            // The port is read back from BaseUrl instead of being taken from the 0 passed to
            // Start.
            return new Uri(server.BaseUrl).Port;
        }

        /// <summary>
        /// A new player past the tutorial, on the board after a guest login; savedBoard replaces the
        /// saved PlayerInfoData.
        /// </summary>
        private static GameHarness Board(string dir, int port, string savedBoard = null)
        {
            GameHarness game = GameHarness.OnBoard(dir, port, savedBoard);
            return game;
        }

        private static GameHarness BoardAgain(string dir, int port)
        {
            // A restart on existing data: no new player or login setup, only a wait for the main
            // panel.
            GameHarness game = new GameHarness(dir, port);
            game.StepUntil(() => game.Panel<MainPanel>() != null, "the board");
            return game;
        }

        /// <summary>
        /// Waits for a drop coin, taps it and waits for the reward popup; returns the coin's reward.
        /// </summary>
        private static int TapCoin(GameHarness game)
        {
            game.StepUntil(() => Coins() > 0, "a drop coin");
            // The label is read before the tap removes the coin; its first character is dropped
            // and the rest is parsed as the reward.
            int reward = int.Parse(Text(COIN + "/m_TxtGas").Substring(1));
            game.Click(COIN + "/m_BtnCoin");
            game.StepUntil(() => game.Panel<GetPropertyPanel>() != null, "the reward popup");
            return reward;
        }

        private static void OpenBoost(GameHarness game)
        {
            game.Click("MainPanel/Bottom/m_BtnBoost/m_BtnBg");
            game.StepUntil(() => game.Panel<TipsMsgPanel>() != null, "the boost tip");
        }

        /// <summary>
        /// The seconds between the next two income ticks.
        /// </summary>
        private static float IncomeInterval(GameHarness game)
        {
            List<float> ticks = new List<float>();
            // Records the game time of each gas-add event.
            OnEvent onGas = (key, param) => ticks.Add(Time.time);
            TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnGasAdd, onGas);
            // Waits for two fresh ticks, so the result is a whole interval and not the remainder
            // of one already running.
            game.StepUntil(() => ticks.Count >= 2, "two income ticks");
            // Unregistered so that later gas adds stop appending to the list.
            TSingleton<Ixberex.EventSystem>.S.UnRegister(EventID.OnGasAdd, onGas);
            return ticks[1] - ticks[0];
        }

        private static int Coins()
        {
            // Counts the WorldUI_PopCoin components under the coin root, one for each falling
            // coin.
            return Player.Commands.Find("WorldUIPanel/CoinRoot").GetComponentsInChildren<WorldUI_PopCoin>().Length;
        }

        private static BigInteger Points()
        {
            return DataClassHandler<CreditLocalData>.data.PtCount();
        }

        private static string Row(int index)
        {
            // Shop rows are named Item0, Item1 and so on, by position.
            return "ShopPanel/m_Scroll/m_LstView/m_Content/Item" + index + "/";
        }

        private static int CountOf(string text, string part)
        {
            // Splitting gives one more piece than there are matches: "xAyA" split on "A" gives 3
            // pieces, so the count is 2.
            return text.Split(part).Length - 1;
        }

        /// <summary>
        /// A text of the boost button, wherever the board's view puts it.
        /// </summary>
        private static string BoostText(string name)
        {
            // Inactive objects are searched too, so the text is found wherever the view has placed
            // the boost button.
            return Player.Commands.Find("MainPanel").GetComponentInChildren<GamingBtnBoost>(true).GetComponentsInChildren<Text>(true).Single(c => c.name == name).text;
        }

    }
}
