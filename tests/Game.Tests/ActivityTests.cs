/*
 * Drives the game, a harness around it and a local game server through the wheel activity,
 * part-time jobs and the rocket flight, checking panel texts, saved data and what the server
 * recorded. Each fact hands Run one or more body methods by name. Run starts a GameServerHost,
 * makes one data folder and runs each body through Isolated.Run with that folder, the server's
 * port and the host, so bodies that run one after another share saved data and server state. Most
 * bodies begin with Board, then click objects by path, step game time and read texts back. Served
 * polls the server state under its lock until a condition holds, and Run's check reads the final
 * state after the last body.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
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
    /// The wheel activity, part-time work and the time activity, and their rules.
    /// </summary>
    public class ActivityTests
    {
        /// <summary>
        /// Object paths are slash-separated names from a panel down. WHEEL and FORM end in a slash
        /// so that a child name can be appended, and JOBS names a job item by its clone name.
        /// </summary>
        private const string WHEEL = "WheelActivityPanel/m_WheelRoot/";
        private const string JOBS = "PartTimePanel/m_PartTimeGroup/m_ItemBase(Clone)";
        private const string PART = "MainPanel/Bottom/PartTime/m_BtnBg";
        private const string FORM = "WheelActivityAddressPanel/";
        private const string PRIZE = "TimeActivityRewardPanel/";
        private const string MSG = "FloatMessagePanel/Bg/m_TxtMsg";

        [Fact]
        public void WheelActivityOpensFromTheSplashSpinsAndCollectsAFragmentByAd()
        {
            // LoginBody reaches the board and checks for the activity button. SpinBody then starts
            // a new harness on the same saved data, where the entry splash is expected to appear
            // without a click.
            Run(null, nameof(LoginBody), nameof(SpinBody));
        }

        private static void LoginBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            Assert.True(Shown("MainPanel/Left/m_BtnActivity"));
            game.Step(0.1f);
        }

        private static void SpinBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = new GameHarness(dir, port);
            // The splash and the CDN activity texts arrive while frames run, so the test waits for
            // both before it clicks Enter.
            game.StepUntil(() => game.Panel<WheelActivityEnterPanel>() != null, "the entry splash");
            game.StepUntil(() => TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_rewards != null, "the activity's texts");
            game.Click("WheelActivityEnterPanel/m_BtnEnter");
            Assert.NotNull(game.Panel<WheelActivityPanel>());
            // A fresh day shows all twelve daily spins, and each spin takes one off: 12 becomes 11
            // after the first spin.
            Assert.Equal("12", Text(WHEEL + "m_TxtCount"));

            // The lucky bag is the no-prize round: four bags, each with its ad popup, then it closes.
            Spin(game, 8);
            Assert.Equal("11", Text(WHEEL + "m_TxtCount"));
            game.StepUntil(() => game.Panel<WheelActivityPlayPanel>() != null, "the no-prize round");
            for (int i = 1; i <= 4; i++)
            {
                game.Click("WheelActivityPlayPanel/m_ItemRoot/Bag" + i + "/m_BtnBg");
            }
            Assert.Null(game.Panel<WheelActivityPlayPanel>());
            Assert.NotNull(game.Panel<WheelActivityPlayRewardPanel>());
            // More than three seconds of game time pass before closing. The close button exists in
            // a top and a bottom variant, and the test clicks whichever one is shown.
            game.Step(3.1f);
            string close = "WheelActivityPlayRewardPanel/m_BtCloses/Close";
            game.Click(close + (Shown(close + "Top/m_Btn") ? "Top/m_Btn" : "Bottom/m_Btn"));

            // One piece short of a set, the spin asks the server for the prize's stock; the last
            // fragment, by ad, completes the set and is reported.
            ActivityDataMgr.GetWheelActivityData().AddItem(4, 19);
            Spin(game, 4);
            game.StepUntil(() => game.Panel<WheelActivityRewardPanel>() != null, "the fragment popup");
            Assert.Equal("运动双肩包 碎片 x1", Text("WheelActivityRewardPanel/m_TxtTitle"));
            game.Click("WheelActivityRewardPanel/m_BtnReward");
            game.StepUntil(() => game.Panel<WheelActivityRewardPanel>() == null, "the ad");
            // Piece 4 now reads a full set: the 19 added above plus the one fragment paid by the
            // ad makes 20/20.
            Assert.Equal("20/20", Text("WheelActivityPanel/m_PieceRoot/m_PieceRoot/Piece4/m_TxtPiece"));

            game.Click(WHEEL + "m_BtnMyReward");
            Assert.Equal("运动双肩包 碎片", Text("WheelActivityRecordPanel/m_ListView/m_Content/Item0/m_TxtName"));
            game.Click("WheelActivityRecordPanel/m_BtnClose");
            game.Click(WHEEL + "m_BtnRule");
            // The rule text opens with the activity window, from six days ago to today, written as
            // yyyy.MM.dd; this matches the seven-day window that Run's server ends today.
            Assert.StartsWith("活动时间：" + DateTime.Today.AddDays(-6).ToString("yyyy.MM.dd") + "-" + DateTime.Today.ToString("yyyy.MM.dd"), Text("WheelActivityRulePanel/m_TxtRule"));
            game.Click("WheelActivityRulePanel/m_BtnClose");
            game.Step(0.3f);

            // Back asks before leaving.
            Engine.PressKey(KeyCode.Escape);
            game.Step(0.2f);
            // The exit prompt shows the spins left. The two spins above took the count from 12 to
            // 10.
            Assert.Contains(">10<", Text("WheelActivityExitPanel/m_TxtTitle"));
            game.Click("WheelActivityExitPanel/m_BtnClose");
            Assert.Null(game.Panel<WheelActivityPanel>());
            // The server must end with exactly two activity_wheel records, one for each spin, and
            // the backpack prize must show a lowered collect stock from the reported set.
            Served(game, server, s => s.Users.Single().records.Count(r => r.missionId == "activity_wheel") == 2
                && s.Prizes.Values.Any(p => p.name == "运动双肩包" && p.rest_collect_number < p.max_collect_number), "the missions and the report");
        }

        /// <summary>
        /// The two coin prizes share piece 7: a fragment of the second counts there, and the fragment
        /// that completes its set is reported to the server.
        /// </summary>
        [Fact]
        public void AFragmentCountsUnderItsPieceAndACompleteSetIsReported()
        {
            // The check runs after the body: exactly one prize has a lowered collect stock, so the
            // completed set was reported under a single prize.
            Run(s => Assert.Single(s.Prizes.Values, p => p.rest_collect_number < p.max_collect_number), nameof(FragmentBody));
        }

        private static void FragmentBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            WheelActivityData data = ActivityDataMgr.GetWheelActivityData();
            // Nineteen of piece 7 puts the coin set one piece short, so the next fragment
            // completes it.
            data.AddItem(7, 19);
            // The coin slot pays one of the two coin prizes at random: this seed draws the second.
            RandomHelper.seed = Enumerable.Range(0, 100).First(s => new System.Random(s).Next(7, 9) == 8);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(WheelActUIID.RewardPanel, null, "4,gn_jiangpin_4,元宝大礼包,7");
            game.Click("WheelActivityRewardPanel/m_BtnReward");
            // The draw gives the second coin prize (8), yet the fragment counts under piece 7,
            // taking it from 19 to 20, and no entry is made for 8.
            game.StepUntil(() => data.GetDataByID(7).piece == 20, "the fragment");
            Assert.Null(data.GetDataByID(8));
            Served(game, server, s => s.Prizes.Values.Any(p => p.name == "20000元宝" && p.rest_collect_number < p.max_collect_number), "the report");
        }

        [Fact]
        public void RedeemingAFullSetPaysTheCostClaimsAndStoresTheAddress()
        {
            // After the body, the server must hold exactly two bouns_cost records of 1000 and one
            // activity_coin_1_1204 record paying 10000. The address must be stored under
            // server_store_key as name, phone and address joined by commas.
            Run(s =>
            {
                User user = s.Users.Single();
                Assert.Equal(2, user.records.Count(r => r.missionId == "bouns_cost" && r.cost == 1000));
                Assert.Single(user.records, r => r.missionId == "activity_coin_1_1204" && r.bonus == 10000);
                Assert.Equal("张三,13800000000,北京市海淀区", user.data["server_store_key"]);
            }, nameof(RedeemBody));
        }

        private static void RedeemBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            WheelActivityData data = ActivityDataMgr.GetWheelActivityData();
            // Piece 4 gets a full set of 20 and piece 7 gets 10. Row 6 still redeems piece 7 as a
            // coin prize, which is why the test later waits for its piece count to fall to 0.
            data.AddItem(4, 20);
            data.AddItem(7, 10);
            game.Click("MainPanel/Left/m_BtnActivity");
            game.Click(WHEEL + "m_BtnExchange");
            string row = "WheelActivityRedeemPanel/m_ListView/m_Content/Item";
            // Row 3 lists piece 4, and its piece text reads the 20 set above. Its stock text
            // appears only after the server replies, so the test waits for it.
            game.StepUntil(() => Text(row + "3/m_TxtNum") == "剩余10份", "the prize stock");
            Assert.Equal("20", Text(row + "3/m_TxtPiece"));
            // Player.Commands.Click must throw InvalidOperationException on row 0's button; this
            // is how the test checks that the row cannot be used.
            Assert.Throws<InvalidOperationException>(() => Player.Commands.Click(row + "0/m_Btn"));

            // A coin prize is paid by its mission, once for a double tap; a full set of another goes
            // to the address form.
            Player.Commands.Click(row + "6/m_Btn");
            // The first tap goes through Player.Commands and the second through the harness. The
            // final check allows only one activity_coin record, so only one payout may result.
            game.Click(row + "6/m_Btn");
            game.StepUntil(() => data.GetDataByID(7).piece == 0, "the coin prize");
            Redeem(game, server, row);
            // A successful submit shows 提交成功 and spends the whole set: piece 4 goes from 20 to 0.
            Assert.Equal("提交成功", Text(MSG));
            Assert.Equal(0, data.GetDataByID(4).piece);
            Served(game, server, s => s.Users.Single().data.ContainsKey("server_store_key"), "the stored address");

            // The next form shows the stored address read back.
            data.GetDataByID(4).SetPiece(20);
            game.Click("WheelActivityRedeemPanel/m_BtnClose");
            game.Step(0.3f);
            game.Click(WHEEL + "m_BtnExchange");
            game.Click(row + "3/m_Btn");
            // The form fills its fields from the stored address, so the test waits until the
            // address field shows it.
            game.StepUntil(() => Shown(FORM + "m_InputAddress") && Get<InputField>(FORM + "m_InputAddress").text == "北京市海淀区", "the address read back");
            Assert.Equal(("张三", "13800000000"), (Get<InputField>(FORM + "m_InputName").text, Get<InputField>(FORM + "m_InputPhone").text));
            game.Click(FORM + "m_BtnOK");
            // Claim stock was restored to 10 in Redeem, and two successful claims leave 8.
            Served(game, server, s => s.Prizes.Values.Single(p => p.name == "运动双肩包").rest_claim_number == 8, "the second claim");
        }

        /// <summary>
        /// Opens the form from row 3 and checks that an empty submit is rejected with 请检查输入. It
        /// then types a name, phone and address and submits twice: once while the server's claim
        /// stock is zero, and once after the stock is back at 10.
        /// </summary>
        private static void Redeem(GameHarness game, GameServerHost server, string row)
        {
            game.Click(row + "3/m_Btn");
            game.StepUntil(() => game.Panel<WheelActivityAddressPanel>() != null, "the address form");
            game.Click(FORM + "m_BtnOK");
            Assert.Equal("请检查输入", Text(MSG));
            Player.Commands.Type(FORM + "m_InputName", "张三");
            Player.Commands.Type(FORM + "m_InputPhone", "13800000000");
            Player.Commands.Type(FORM + "m_InputAddress", "北京市海淀区");
            // Sold out while the form is open: the cost is not taken.
            Prize prize = server.State.Prizes.Values.Single(p => p.name == "运动双肩包");
            // The server changes its state while handling requests, so the test changes that state
            // under the same lock that Served and Run take.
            lock (server.State)
            {
                prize.rest_claim_number = 0;
            }
            BigInteger points = DataClassHandler<CreditLocalData>.data.PtCount();
            game.Click(FORM + "m_BtnOK");
            // The sold-out notice is matched in the harness output as a FloatMessage line.
            game.StepUntil(() => game.output.Contains("FloatMessage: 已被抢兑一空，下次早点兑换"), "the sold-out notice");
            game.Step(0.5f);
            Assert.Equal(points, DataClassHandler<CreditLocalData>.data.PtCount());
            lock (server.State)
            {
                // With ten claims restored, the second submit succeeds and the form closes.
                prize.rest_claim_number = 10;
            }
            game.Click(FORM + "m_BtnOK");
            game.StepUntil(() => game.Panel<WheelActivityAddressPanel>() == null, "the claim");
        }

        [Fact]
        public void SpinsStopAtTwelveADayAndTheCountIsResetOnANewDay()
        {
            // The eleven earlier spins are added only to local data, so the server sees a single
            // activity_wheel record, the one from the twelfth spin.
            Run(s => Assert.Single(s.Users.Single().records, r => r.missionId == "activity_wheel"), nameof(CapBody));
        }

        private static void CapBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            WheelActivityData data = ActivityDataMgr.GetWheelActivityData();
            // Eleven local spins leave one of the twelve daily spins.
            for (int i = 0; i < 11; i++)
            {
                data.AddCount();
            }
            game.Click("MainPanel/Left/m_BtnActivity");
            // One piece short of a set with no stock left: the prize is withheld and the wheel
            // stops on the no-prize slot.
            data.AddItem(4, 19);
            lock (server.State)
            {
                server.State.Prizes.Values.Single(p => p.name == "运动双肩包").rest_collect_number = 0;
            }
            Spin(game, 4);
            // The count shows 0 as soon as the last spin starts, before the wheel has stopped.
            Assert.Equal("0", Text(WHEEL + "m_TxtCount"));
            // The stock reply has to come while the wheel turns, so the frames keep pace with real time until it has.
            for (int i = 0; !game.output.Contains("WheelHack"); i++)
            {
                // Sixty steps, each with a 50 ms sleep, bound the wait at about three seconds of
                // real time.
                Assert.True(i < 60, "no stock reply while the wheel turned");
                game.Step(0.1f);
                System.Threading.Thread.Sleep(50);
            }
            game.StepUntil(() => game.Panel<WheelActivityPlayPanel>() != null, "the no-prize round");
            Assert.Null(game.Panel<WheelActivityRewardPanel>());
            game.Click(WHEEL + "m_ImgWheelBg/m_BtnRoll");
            // A press after the twelfth spin is refused with the used-up message, and the count
            // stays at 12.
            Assert.Equal("今日次数已用完，请明天再来！", Text(MSG));
            Assert.Equal(12, data.count);
            Served(game, server, s => s.Users.Single().records.Exists(r => r.missionId == "activity_wheel"), "the spin's mission");

            // A dailyTime in the past makes CheckTime treat today as a new day, and all twelve
            // spins come back.
            data.dailyTime = "2000-1-1";
            data.CheckTime();
            Assert.Equal(12, data.GetRemainCount());
        }

        /// <summary>
        /// The pick draws from the row of the day's spin by weight, from the column of the activity
        /// day; the table has a row for each of the twelve daily spins at every step.
        /// </summary>
        [Fact]
        public void TheSpinPicksByWeightFromTheDayColumn()
        {
            // Runs PickBody alone through Isolated.Run, with no server or data folder.
            Isolated.Run(typeof(ActivityTests), nameof(PickBody));
        }

        private static void PickBody()
        {
            // A one-row table. By the assertions below, Day1 draws reward 5 at weight 1 and reward
            // 6 at weight 3, and Day2 draws reward 7 at weight 2 and reward 8 at weight 0.
            TDWheelActivityTable.Parse(Encoding.UTF8.GetBytes("Id\tNum\tType\tDay1\tDay2\n1\t1\t1\t5,1|6,3\t7,2|8,0\n"));
            TDWheelActivity row = TDWheelActivityTable.GetRewardsByLevel(1)[0];
            // With a fixed seed, the 4000 draws come out the same on every run.
            RandomHelper.seed = 7;
            int[] picks = Enumerable.Range(0, 4000).Select(i => row.GetRandomReward(0)).ToArray();
            Assert.Equal(4000, picks.Count(p => p == 5 || p == 6));
            // Weight 3 out of a total of 4 gives about 3000 of the 4000 picks to reward 6. The
            // range allows 150 picks either way.
            Assert.InRange(picks.Count(p => p == 6), 2850, 3150);
            // Day index 1 reads the Day2 column, where reward 8 has weight 0, so every draw gives
            // 7.
            Assert.All(Enumerable.Range(0, 100), i => Assert.Equal(7, row.GetRandomReward(1)));

            // Next come the real tables from the game's assets. For steps 1 to 3, each step must
            // have one row per daily spin, and every pick on days 0 to 6 must name an existing
            // reward row.
            string table = Path.Combine(Player.Launcher.FindAssetsResources(), "Table");
            TDWheelActivityTable.Parse(File.ReadAllBytes(Path.Combine(table, "WheelActivity.txt")));
            TDWheelActivityRewardTable.Parse(File.ReadAllBytes(Path.Combine(table, "WheelActivityReward.txt")));
            for (int step = 1; step <= 3; step++)
            {
                Assert.Equal(new WheelActivityData().GetMaxCount(), TDWheelActivityTable.GetRewardsByLevel(step).Count);
                foreach (TDWheelActivity spin in TDWheelActivityTable.GetRewardsByLevel(step))
                {
                    Assert.All(Enumerable.Range(0, 7), day => Assert.NotNull(TDWheelActivityRewardTable.GetData(spin.GetRandomReward(day))));
                }
            }
        }

        /// <summary>
        /// The remote key sets the window: a short key is ignored, the same key only refreshes the
        /// prizes, a new one resets the activity; redeeming waits for the last day, and the splash
        /// and the wheel do nothing once the window is over.
        /// </summary>
        [Fact]
        public void TheRemoteKeySetsTheActivityWindow()
        {
            Run(null, nameof(WindowBody));
        }

        private static void WindowBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            WheelActivityData data = ActivityDataMgr.GetWheelActivityData();
            // Board's server runs the activity from six days ago to today, so six days have passed
            // and none remain.
            Assert.Equal(6, data.GetPassDay());
            Assert.Equal(0, data.GetRemainDay());
            string[] key = TSingleton<CreditRemoteConfMgr>.S.activityHandler.ActivityKey.Split('|');
            data.AddItem(4, 5);
            data.AddCount();

            data.CheckKey("1|2026-1-1|2026-1-2");
            // A key with only three parts is ignored. Piece 4's remote reward is still the second
            // '-' field of the fourth '!' entry in the applied key's fourth part.
            Assert.Equal(key[3].Split('!')[3].Split('-')[1], data.GetRemoteReward(4));
            // The same id and dates with a new prize part only refresh the prizes. Piece 4 now
            // reads other_prize, an unlisted piece reads empty, and the 5 pieces and 1 spin stay.
            data.CheckKey(string.Join("|", key[0], key[1], key[2], "4-other_prize-u4", "1"));
            Assert.Equal("other_prize", data.GetRemoteReward(4));
            Assert.Equal("", data.GetRemoteReward(1));
            Assert.Equal(5, data.GetDataByID(4).piece);
            Assert.Equal(1, data.count);

            // A new id resets the activity to no items and zero spins. Its window, from 20 to 14
            // days ago, is already over.
            data.CheckKey(Key("2", -20, -14));
            Assert.Empty(data.lstItemData);
            Assert.Equal(0, data.count);
            data.AddItem(4);
            Assert.Equal(1, Assert.Single(data.lstItemData).piece);
            Assert.False(data.IsDuring());
            // Outside the window, the board hides the activity button. Enter closes the splash
            // without opening the wheel, and a roll press adds no spin.
            game.Step(0.1f);
            Assert.False(Shown("MainPanel/Left/m_BtnActivity"));
            TMonoSingleton<UIMgr>.S.OpenPanel(WheelActUIID.EnterPanel);
            game.Click("WheelActivityEnterPanel/m_BtnEnter");
            Assert.Null(game.Panel<WheelActivityEnterPanel>());
            Assert.Null(game.Panel<WheelActivityPanel>());
            TMonoSingleton<UIMgr>.S.OpenPanel(WheelActUIID.ActivityPanel);
            game.Click(WHEEL + "m_ImgWheelBg/m_BtnRoll");
            Assert.Equal(0, data.count);

            // A window from today to three days ahead is running but has not reached its last day,
            // so redeeming is refused with 还未到兑换时间.
            data.CheckKey(Key("3", 0, 3));
            Assert.Equal(3, data.GetRemainDay());
            game.Click(WHEEL + "m_BtnExchange");
            Assert.Equal("还未到兑换时间", Text(MSG));
            Assert.Null(game.Panel<WheelActivityRedeemPanel>());
        }

        private static string Key(string id, int startDay, int endDay)
        {
            // The key has the form id|start|end|4-prize_4-u4|1. The two dates are today shifted by
            // startDay and endDay days, written as yyyy-M-d, so a single-digit month or day has no
            // leading zero.
            return string.Format("{0}|{1:yyyy-M-d}|{2:yyyy-M-d}|4-prize_4-u4|1", id, DateTime.Today.AddDays(startDay), DateTime.Today.AddDays(endDay));
        }

        [Fact]
        public void APartTimeJobCountsDownPaysAndDoublesByAd()
        {
            // The server must hold two part_time_1 records of 200: the job's pay and the extra
            // paid by the ad.
            Run(s => Assert.Equal(2, s.Users.Single().records.Count(r => r.missionId == "part_time_1" && r.bonus == 200)), nameof(PartTimeBody));
        }

        private static void PartTimeBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            Assert.Equal("去打工", Text(PART + "/m_TxtName"));
            game.Click(PART);
            Assert.Equal("空闲中", Text("PartTimePanel/m_TxtTitle"));
            Assert.Equal("+200元宝", Text(JOBS + "/m_TxtReward"));
            game.Click(JOBS + "/m_BtnStart");
            Assert.Equal("工作中", Text("PartTimePanel/m_TxtTitle"));
            Assert.Equal("打工中", Text(JOBS + "/m_BtnStart/m_TxtState"));
            Assert.Equal("打工中", Text(PART + "/m_TxtName"));
            Transform others = Player.Commands.Find("PartTimePanel/m_PartTimeGroup").transform;
            // Starting one job marks exactly two of the other items as busy (忙碌中).
            Assert.Equal(2, others.GetComponentsInChildren<PartTimeItem>().Count(i => i.transform.Find("m_BtnStart/m_TxtState").GetComponent<Text>().text == "忙碌中"));

            game.Step(30f);
            // After 30 seconds the countdown shows 30 seconds left, so this job lasts one minute.
            Assert.Equal("00 : 00 : 30 ", Text("PartTimePanel/m_ObjCD/m_TxtCd"));
            // Points are read before the job ends. The pay adds 200, and the double adds another
            // 200, for 400 in all.
            BigInteger points = DataClassHandler<CreditLocalData>.data.PtCount();
            game.StepUntil(() => game.Panel<PartTimeRewardPanel>() != null, "the part-time reward");
            Assert.Equal("恭喜获得200元宝", Text("PartTimeRewardPanel/m_FrameRoot/m_TxtReward"));
            Assert.Equal("空闲中", Text("PartTimePanel/m_TxtTitle"));
            game.StepUntil(() => DataClassHandler<CreditLocalData>.data.PtCount() == points + 200, "the reward");
            game.Click("PartTimeRewardPanel/m_BtnDouble");
            game.StepUntil(() => DataClassHandler<CreditLocalData>.data.PtCount() == points + 400, "the double");
            Assert.Null(game.Panel<PartTimeRewardPanel>());
        }

        /// <summary>
        /// A job's end is a server time: after a restart past it, the board button shows it done and
        /// opening the panel pays it.
        /// </summary>
        [Fact]
        public void APartTimeJobEndsByTheServerClockAcrossARestart()
        {
            // StartJobBody starts job 3 and moves the server clock past the job's end. JobDoneBody
            // then reopens the game on the same data and must produce a single part_time_3 record
            // of 2000.
            Run(s => Assert.Single(s.Users.Single().records, r => r.missionId == "part_time_3" && r.bonus == 2000), nameof(StartJobBody), nameof(JobDoneBody));
        }

        private static void StartJobBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            game.Click(PART);
            Transform jobs = Player.Commands.Find("PartTimePanel/m_PartTimeGroup").transform;
            // Job 3 is the fourth child of the group. Its start button is invoked directly,
            // because the cloned items share a name and cannot be told apart by path.
            jobs.GetChild(3).Find("m_BtnStart").GetComponent<Button>().onClick.Invoke();
            game.Step(60f);
            // One minute into the thirty-minute job, 29 minutes remain.
            Assert.Equal("00 : 29 : 00 ", Text("PartTimePanel/m_ObjCD/m_TxtCd"));
            lock (server.State)
            {
                // From here on the server reports a time 31 minutes ahead, one minute past the
                // job's end. The next body runs against that clock.
                server.State.Clock = () => DateTime.Now.AddMinutes(31);
            }
        }

        private static void JobDoneBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = new GameHarness(dir, port);
            // The game waits for server time as well as the board, because the job's end is judged
            // by the server clock.
            game.StepUntil(() => game.Panel<MainPanel>() != null && TSingleton<HttpTime>.S.m_IsServerTime, "the board");
            game.Step(0.5f);
            Assert.Equal("打工中", Text(PART + "/m_TxtName"));
            game.Click(PART);
            // The 2000 pay is shown as 2K.
            Assert.Equal("恭喜获得2K元宝", Text("PartTimeRewardPanel/m_FrameRoot/m_TxtReward"));
            Served(game, server, s => s.Users.Single().records.Exists(r => r.missionId == "part_time_3"), "the job's mission");
        }

        [Fact]
        public void TheRocketFlightPaysGasAndTheDoubleByAd()
        {
            Run(null, nameof(FlightBody));
        }

        private static void FlightBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            TimeActivityModule module = ActivityModuleMgr.S.TimeActivityModule();
            game.Click("MainPanel/Left/m_BtnTime");
            // The enter panel's start button must be interactable exactly when the activity is
            // inside a time slot. Outside a slot, the panel must say when it opens, and the play
            // panel is then opened directly.
            bool open = module.IsBetweenTimeControl();
            Assert.Equal(open, Player.Commands.Find("TimeActivityEnterPanel/m_BtnStart").GetComponent<Button>().interactable);
            if (open)
            {
                game.Click("TimeActivityEnterPanel/m_BtnStart");
            }
            else
            {
                Assert.EndsWith("后开启", Text("TimeActivityEnterPanel/m_TxtRemain"));
                game.Click("TimeActivityEnterPanel/m_BtnClose");
                TMonoSingleton<UIMgr>.S.OpenPanel(TimeActUIID.PlayPanel);
            }

            // Held down, the power swings; released, the rocket flies by it and pays the tier's gas.
            Player.Commands.Press("TimeActivityPlayPanel/m_BtnStart", true);
            game.Step(0.3f);
            Player.Commands.Press("TimeActivityPlayPanel/m_BtnStart", false);
            Assert.False(Shown("TimeActivityPlayPanel/m_BtnStart"));
            // Gas is read after the release but before the reward arrives, so the difference
            // afterwards is the flight's pay.
            BigInteger gas = PlayerInfoMgr.GetGasCount();
            game.StepUntil(() => game.Panel<TimeActivityRewardPanel>() != null, "the flight's reward");
            Assert.Equal(1, ActivityDataMgr.RocketUpTimes());
            // A whole-day TimeControl, from 0 to 86400 seconds, must count the flight as taken
            // today.
            Assert.True(module.IsGetInCurrentTime(new TimeControl(0, 24 * 60 * 60)));
            BigInteger reward = PlayerInfoMgr.GetGasCount() - gas;
            Assert.Equal("+10K铜钱", Text(PRIZE + "m_FrameRoot/m_TxtReward"));
            game.Step(1.3f);
            game.Click(PRIZE + "m_BtnDouble");
            game.Step(0.2f);
            // The double pays the same amount again, so gas ends at the starting value plus twice
            // the reward.
            Assert.Equal(gas + reward + reward, PlayerInfoMgr.GetGasCount());
            Assert.Null(game.Panel<TimeActivityPlayPanel>());
        }

        /// <summary>
        /// Power under 0.25, 0.5, 0.75, 0.95 and above give tiers 1 to 5 of the gas supply (at least
        /// 10000); the second and fourth flights of the day pay period_coin_1 and period_coin_2 from
        /// the server instead, and their double multiplies the record.
        /// </summary>
        [Fact]
        public void FlightsPayByPowerTierAndTheSecondAndFourthPayPeriodCoins()
        {
            Run(s =>
            {
                Assert.Equal(2, s.Users.Single().records.Single(r => r.missionId == "period_coin_1").multiply);
                Assert.Single(s.Users.Single().records, r => r.missionId == "period_coin_2" && r.multiply == 1);
            }, nameof(TiersBody));
        }

        private static void TiersBody(string dir, int port, GameServerHost server)
        {
            // Board starts from a saved PlayerInfoData with no gas, maxLevel 20 and no slot items.
            GameHarness game = Board(dir, port, "{\"strGas\":\"0\",\"maxLevel\":20,\"lstSlotItems\":[]}");
            BigInteger supply = TSingleton<MergeMgr>.S.GetGasSupplyVal();
            Assert.True(supply > 40000);
            // Flights 1, 3, 5, 6 and 7 pay gas by tier. Powers 0.1 and 0.3 each pay supply/2, and
            // 0.6, 0.8 and 1 pay more. Flights 2 and 4 pay period coins instead, shown as +500 and
            // +1K. BigInteger division truncates, so the order of operations matters: with a
            // supply of 40001, supply/2*3 is 60000 while supply*3/2 is 60001.
            Assert.Equal(supply / 2, Fly(game, 0.1f, false));
            Assert.Equal("+500元宝", Launch(game, 0.9f, true));
            Assert.Equal(supply / 2, Fly(game, 0.3f, false));
            Assert.Equal("+1K元宝", Launch(game, 0.2f, false));
            Assert.Equal(supply / 2 * 3, Fly(game, 0.6f, false));
            Assert.Equal(supply * 3 / 2, Fly(game, 0.8f, false));
            Assert.Equal(supply * 2, Fly(game, 1f, false));
            Served(game, server, s => s.Users.Single().records.Exists(r => r.multiply == 2), "the double");
        }

        /// <summary>
        /// Returns the gas gained over one Launch.
        /// </summary>
        private static BigInteger Fly(GameHarness game, float power, bool double_)
        {
            BigInteger gas = PlayerInfoMgr.GetGasCount();
            Launch(game, power, double_);
            return PlayerInfoMgr.GetGasCount() - gas;
        }

        // A flight at the given power (the bar's fill at release); returns the reward text.
        private static string Launch(GameHarness game, float power, bool double_)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(TimeActUIID.PlayPanel);
            // The fill is set just before a press and release with no step between them, so the
            // swing has no frames in which to change it.
            Player.Commands.Find("TimeActivityPlayPanel/m_ImgPower").GetComponent<Image>().fillAmount = power;
            Player.Commands.Press("TimeActivityPlayPanel/m_BtnStart", true);
            Player.Commands.Press("TimeActivityPlayPanel/m_BtnStart", false);
            game.StepUntil(() => game.Panel<TimeActivityRewardPanel>() != null, "the flight's reward");
            string text = Text(PRIZE + "m_FrameRoot/m_TxtReward");
            game.Step(3.1f);
            game.Click(double_ ? PRIZE + "m_BtnDouble" : PRIZE + "m_BtnClose/m_Btn");
            game.Step(0.5f);
            Assert.Null(game.Panel<TimeActivityPlayPanel>());
            return text;
        }

        [Fact]
        public void TheRocketFliesAcrossTheBoardAndOpensThePlay()
        {
            Run(null, nameof(RocketBody));
        }

        private static void RocketBody(string dir, int port, GameServerHost server)
        {
            GameHarness game = Board(dir, port);
            Transform rocket = Player.Commands.Find("MainPanel/Rocket").transform;
            Vector3 rest = rocket.position;
            ParticleSystem particle = rocket.GetComponentInChildren<ParticleSystem>();
            // Waiting for the server at the start runs game time too, so the first flight may be over.
            for (float t = 0; !particle.isPlaying; t += 0.5f)
            {
                // Steps of 0.5 seconds run up to 120 seconds of game time, which is at most 240
                // steps.
                Assert.True(t < 120, "the rocket never flew");
                game.Step(0.5f);
            }
            Assert.NotEqual(rest, rocket.position);
            game.Click("MainPanel/Rocket/m_BtnRocket");
            Assert.NotNull(game.Panel<TimeActivityPlayPanel>());
            // After the click, the rocket must sit at a local x of -10000.
            Assert.Equal(-10000f, rocket.localPosition.x);
        }

        /// <summary>
        /// Finds the first seed below 10000 for which today's spin row draws the wanted reward from
        /// the passed-day column. The row is picked by the current step and by the spins taken so
        /// far, so the first spin uses row 0. The method then sets that seed and presses roll, so
        /// the game's own draw gives that reward if it uses the same row, day and seed.
        /// </summary>
        private static void Spin(GameHarness game, int reward)
        {
            WheelActivityData data = ActivityDataMgr.GetWheelActivityData();
            TDWheelActivity conf = TDWheelActivityTable.GetRewardsByLevel(RewardStepControl.S.GetActivityStep())[data.count];
            int seed = Enumerable.Range(0, 10000).First(s =>
            {
                RandomHelper.seed = s;
                return conf.GetRandomReward(data.GetPassDay()) == reward;
            });
            RandomHelper.seed = seed;
            game.Click(WHEEL + "m_ImgWheelBg/m_BtnRoll");
        }

        /// <summary>
        /// Runs the bodies on one data folder with a server whose activity ends today, its seventh
        /// day, then the check on the server's state.
        /// </summary>
        private static void Run(Action<ServerState> check, params string[] bodies)
        {
            using (GameServerHost server = GameServerHost.Start(0))
            {
                // Every body gets the same folder, and the port is read back from the server's
                // BaseUrl.
                string dir = GameHarness.NewDataDir();
                foreach (string body in bodies)
                {
                    // Bodies run one after another, so a later body sees what an earlier one saved
                    // and any server state it changed.
                    Isolated.Run(typeof(ActivityTests), body, dir, new Uri(server.BaseUrl).Port, server);
                }
                lock (server.State)
                {
                    // check is null when a fact has nothing to assert on the server.
                    check?.Invoke(server.State);
                }
            }
        }

        /// <summary>
        /// A new player past the tutorial on the board after a guest login, with the activity key
        /// applied; savedBoard replaces the saved PlayerInfoData.
        /// </summary>
        private static GameHarness Board(string dir, int port, string savedBoard = null)
        {
            GameHarness game = GameHarness.OnBoard(dir, port, savedBoard);
            // The key, server time and act_rewards texts arrive at different times. Callers read
            // remaining days, prizes and texts right after Board returns, so all three must be in
            // place first.
            game.StepUntil(() => ActivityDataMgr.GetWheelActivityData().IsDuring() && TSingleton<HttpTime>.S.m_IsServerTime
                && TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_rewards != null, "the activity key and texts");
            return game;
        }

        private static void Served(GameHarness game, GameServerHost server, Func<ServerState, bool> done, string what)
        {
            // The condition runs under the server state's lock on every poll, because the server
            // changes that state while the game steps.
            game.StepUntil(() =>
            {
                lock (server.State)
                {
                    return done(server.State);
                }
            }, what);
        }

    }
}
