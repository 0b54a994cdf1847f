/*
 * Exercises the credit features end to end: each test method hands the name of a private static
 * body to Run, which executes it through Isolated.Run with a game data directory and a local game
 * server host. A body logs in through GameHarness, clicks panels by their object paths, steps game
 * time until a condition holds, and then checks three things: the on-screen texts, the request
 * lines in game.output, and the user records the host keeps. Tests that call Run more than once
 * with the same host, and sometimes the same directory, carry server state and local save data
 * from one body to the next, so their order matters.
 */
using System;
using System.Globalization;
using System.Linq;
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
    /// Daily sign-in, tasks and achievements, invitation, withdraw, the WeChat bind and the
    /// credit hub, driven through their panels against the server stand-in (its assembly is shared,
    /// so the bodies get the server itself).
    /// </summary>
    public class CreditTests
    {
        private const string SIGN = "CreditSignPanel_Blue";
        /// <summary>
        /// The first cloned row in the daily group of the task panel; the task tests expect the
        /// buy-five task to be that row.
        /// </summary>
        private const string TASK_ROW = "CreditTaskPanel_Blue/m_GroupDaily/m_Scroll/m_Content/m_ItemBase(Clone)";
        private const string WITHDRAW = "CreditWithdrawPanel_Blue";
        private const string CONFIRM = "CreditWithdrawConfirmPanel_Blue";
        private const string COMMIT = "CreditWithdrawCommitPanel";
        private const string HUB = "CreditMainPanel_Blue";
        private const string JACKPOT = "CreditJackpotPanel_Blue";
        /// <summary>
        /// The exact line a share writes to game.output; both the invitation test and the hub test
        /// look for it whole.
        /// </summary>
        private const string SHARED = "SignIn: share Merge Game 一起来合成宝刀，攒元宝提现，快来加入吧 https://ad.toutiao.com/advertiser_package/dl/YOUR_PACKAGE_ID";

        private static void Run(string body, string dir = null, GameServerHost server = null)
        {
            // A using block accepts null, so a host started here is disposed at the end, while a
            // host passed in by the caller stays open for that caller's next Run.
            using (GameServerHost own = server == null ? GameServerHost.Start(0) : null)
            {
                // Without a directory a fresh one is made, which gives the body a device with no
                // saved data; a shared directory lets a later body relaunch into the earlier one's
                // save.
                Isolated.Run(typeof(CreditTests), body, dir ?? GameHarness.NewDataDir(), server ?? own);
            }
        }

        private static GameHarness Login(string dir, GameServerHost server, string androidId = null)
        {
            // The harness is pointed at the port parsed from the host's base URL, so each host
            // started on port 0 gets its own game client.
            GameHarness game = new GameHarness(dir, new Uri(server.BaseUrl).Port);
            // The device id must be set before GuestLogin, so that the login is made as that
            // device; a body that passes a new id becomes a different user on the same host.
            if (androidId != null)
            {
                Engine.settings.androidId = androidId;
            }
            game.SkipTutorial();
            game.GuestLogin();
            game.Step(0.5f);
            return game;
        }

        private static CreditLocalData Local
        {
            // Reads the credit data the running game currently holds, so each access sees the
            // latest values rather than a copy taken earlier.
            get { return DataClassHandler<CreditLocalData>.data; }
        }

        private static User ServerUser(GameServerHost server, string id)
        {
            // Locks on the host state, as every helper here does before it reads or writes the
            // host's users or settings.
            lock (server.State)
            {
                return server.State.FindUser(id);
            }
        }

        /// <summary>
        /// The path of the first object of that name under an open panel (other issues own the
        /// board's views).
        /// </summary>
        private static string Named(string panel, string name)
        {
            // Used as the stopping point when the path is built upward from the found object.
            Transform root = Player.Commands.Find(panel).transform;
            Transform found = Obj(panel, name).transform;
            string path = found.name;
            // Walks parents from the match up to the panel root, prepending each name; for example
            // m_BtnSign under the root's child X gives "MainPanel/X/m_BtnSign".
            for (Transform t = found.parent; t != root; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return panel + "/" + path;
        }

        private static GameObject Obj(string panel, string name)
        {
            // Passing true includes inactive children, so hidden objects are found too; First
            // throws when no object has that name.
            return Player.Commands.Find(panel).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        private static void WaitReward(GameHarness game, string what)
        {
            // Returns once a GetPropertyPanel is open; the text names what is awaited.
            game.StepUntil(() => game.Panel<GetPropertyPanel>() != null, what);
        }

        private static void CloseReward(GameHarness game)
        {
            // Lets 3.5 seconds of game time pass before the close button is clicked, then waits
            // until the popup is gone.
            game.Step(3.5f);
            game.Click("GetPropertyPanel/m_BtnClose");
            game.StepUntil(() => game.Panel<GetPropertyPanel>() == null, "the reward popup to close");
        }

        // The daily sign-in.
        [Fact]
        public void SignInRewardsMarksTheDayAndTakesTheExtraSignByAd()
        {
            // Both bodies use this one host, so the second finds the user and the sign the first
            // one made.
            using (GameServerHost server = GameServerHost.Start(0))
            {
                Run(nameof(SignBody), null, server);
                // No directory is passed, so this body runs with fresh local data but the default
                // device id, and therefore logs in as the same server user.
                Run(nameof(SignAgainBody), null, server);
            }
        }

        [Fact]
        public void PrizePopCoinsComeWithTheRewardPopupAndSubmitDailyPopcoin()
        {
            Run(nameof(PopCoinBody));
        }

        private static void PopCoinBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            // The main sign button signs at once, with no sign panel in between.
            game.Click(Named("MainPanel", "m_BtnSign"));
            WaitReward(game, "the sign reward");
            Assert.NotNull(game.Panel<CreditPopPrizePanel>());
            // The sign reward alone raises the pop-bonus count to one and opens the pop prize
            // panel next to the reward popup.
            Assert.Equal(1, Local.popBonusCount);
            game.Step(0.5f);
            game.Click("CreditPopPrizePanel/m_Coins/Coin1/m_BtnCoin");
            // Clicking a coin submits the daily_popcoin mission; the wait ends when that request
            // line appears in the output.
            game.StepUntil(() => game.output.Contains("mission_id=daily_popcoin"), "the pop coin's mission");
            CloseReward(game);
            // Closing the reward popup takes the pop prize panel with it.
            Assert.Null(game.Panel<CreditPopPrizePanel>());
        }

        private static void SignBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            game.Click(Named("MainPanel", "m_BtnSign"));
            WaitReward(game, "the sign reward");
            // The first sign of a new user is day one with multiplier one, and the server accepts
            // it with code 0.
            Assert.Contains("mission_id=sign_1 multiple=1 bonus=0 cost=0 -> code=0", game.output);
            Assert.Contains(">200<", Text("GetPropertyPanel/m_TxtMainValue"));
            Assert.Null(game.Panel<CreditSignPanel>());
            CloseReward(game);

            game.Click(Named("MainPanel", "m_BtnSign"));
            // Opening the panel a second time shows day one signed and day two still ahead; the
            // main button now offers the doubled claim.
            Assert.Equal("已签", Text(SIGN + "/m_SignContainer/Day1/m_TxtDays"));
            Assert.Equal("2天", Text(SIGN + "/m_SignContainer/Day2/m_TxtDays"));
            Assert.Equal("双倍领取", Text(SIGN + "/m_BtnSign/m_TxtBtnName"));
            game.Click(SIGN + "/m_BtnSign");
            WaitReward(game, "the extra sign reward");
            // The extra claim pays a second time, yet the sign day stays at one.
            Assert.Equal(1, Local.signData.signId);
            Assert.True(DataClassHandler<PlayerInfoData>.data.m_IsGetExtraSignReward);
            // A new user starts with 2000; the sign adds 200 and the extra claim another 200,
            // which makes 2400.
            Assert.Equal(2400, ServerUser(server, Local.userId).coin);
            // Once both claims of the day are taken, the main sign button is hidden.
            Assert.False(Obj("MainPanel", "m_BtnSign").activeSelf);
            game.Step(0.5f);
        }

        /// <summary>
        /// The same device with its local data gone: the server refuses today's third sign and the
        /// client marks the day signed as the server says.
        /// </summary>
        private static void SignAgainBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            // The fresh directory starts at sign day zero, although the server already has today's
            // sign for this user.
            Assert.Equal(0, Local.signData.signId);
            game.Click(Named("MainPanel", "m_BtnSign"));
            game.StepUntil(() => game.Panel<CreditCommonPopPanel>() != null, "the already-signed popup");
            // The server answers code 103 for a mission already done today.
            Assert.Contains("mission_id=sign_1 multiple=1 bonus=0 cost=0 -> code=103", game.output);
            Assert.Equal("今天已经签过到啦,请勿重复签到", Text("CreditCommonPopPanel_Blue/m_TxtWarning"));
            Assert.Null(game.Panel<GetPropertyPanel>());
            // The client takes the refusal as today signed, setting the day to one without any
            // reward, and the balance stays 2400.
            Assert.True(Local.signData.signId == 1 && Local.signData.isGetDaily());
            Assert.Equal(2400, ServerUser(server, Local.userId).coin);
        }

        /// <summary>
        /// Seven days signed one a day give sign_1 to sign_7; the strip starts again only on a
        /// later day, also after a restart on the seventh day, and the device's language may
        /// change in between.
        /// </summary>
        [Fact]
        public void TheSignCycleRunsSevenDaysThenRestarts()
        {
            string dir = GameHarness.NewDataDir();
            // Saved so the finally block can restore it; the three bodies run under the zh-CN
            // culture, and the last one changes it again.
            CultureInfo culture = CultureInfo.CurrentCulture;
            using (GameServerHost server = GameServerHost.Start(0))
            {
                try
                {
                    CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
                    // All three bodies share the directory and the host, so the later ones
                    // relaunch into the save the week left behind.
                    Run(nameof(SignWeekBody), dir, server);
                    Run(nameof(SignSeventhDayRestartBody), dir, server);
                    Run(nameof(SignNextWeekBody), dir, server);
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }

        private static void SetDay(GameServerHost server, int day)
        {
            lock (server.State)
            {
                // The lambda reads DateTime.Now at each call, so the host's clock keeps running in
                // real time, only shifted forward by the given number of days.
                server.State.Clock = () => DateTime.Now.AddDays(day);
            }
            // The local cycle start is moved back by the same number of days and written with the
            // invariant "D" pattern, so client and server agree on the day of the cycle; the data
            // is then marked dirty.
            Local.signData.strFirstStartTime = DateTime.Now.AddDays(-day).ToString("D", CultureInfo.InvariantCulture);
            Local.signData.SetDataDirty();
        }

        private static void SignWeekBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            for (int day = 0; day < 7; day++)
            {
                // With day=3 the start lies three days back, so the client is on the fourth day
                // and must submit sign_4.
                SetDay(server, day);
                game.Click(Named("MainPanel", "m_BtnSign"));
                WaitReward(game, "the sign reward of day " + (day + 1));
                Assert.Contains("mission_id=sign_" + (day + 1) + " multiple=1 bonus=0 cost=0 -> code=0", game.output);
                CloseReward(game);
            }
            // After seven days the sign day has reached seven.
            Assert.Equal(7, Local.signData.signId);
            game.Step(0.5f);
        }

        private static void SignSeventhDayRestartBody(string dir, GameServerHost server)
        {
            // No login is made here: the game relaunches with the saved session and must reach the
            // board on its own.
            GameHarness game = new GameHarness(dir, new Uri(server.BaseUrl).Port);
            game.StepUntil(() => game.Panel<MainPanel>() != null, "the board");
            Assert.Equal(7, Local.signData.signId);
            // On the day of the seventh sign, a relaunch neither resets the strip nor unmarks the
            // day.
            Assert.True(Local.signData.isGetDaily());
            // Moves both clocks to day seven, the day after the last sign, ready for the next
            // launch.
            SetDay(server, 7);
            game.Step(0.5f);
        }

        private static void SignNextWeekBody(string dir, GameServerHost server)
        {
            GameHarness game = new GameHarness(dir, new Uri(server.BaseUrl).Port);
            // Also waits for the get_info request, so that the server's answer has arrived before
            // the strip is checked.
            game.StepUntil(() => game.Panel<MainPanel>() != null && game.output.Contains("/mission/api/v1/get_info"), "the board");
            // Launched on day seven, the client has started the strip again from zero.
            Assert.Equal(0, Local.signData.signId);
            // The device's language changes: the new start date is still read.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // The saved start date was written with the invariant culture; under en-US the client
            // must still read it and find no sign today.
            Assert.False(Local.signData.isGetDaily());
            // Six days into the new week with no sign yet: the last week's sign day does not count.
            Local.signData.strFirstStartTime = DateTime.Now.AddDays(-6).ToString("D", CultureInfo.InvariantCulture);
            game.Click(Named("MainPanel", "m_BtnSign"));
            WaitReward(game, "the first day of the next week");
            Assert.Contains("mission_id=sign_1 multiple=1 bonus=0 cost=0 -> code=0", game.output);
        }

        // Daily tasks and achievements.
        [Fact]
        public void ATaskCompletedByPlayIsClaimedOnceAndDoubled()
        {
            Run(nameof(TaskBody));
        }

        private static void TaskBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            string buy = Named("MainPanel", "m_BtnBuy");
            // Before each of the five purchases the task red dot is off; the fifth purchase
            // completes the buy-five task and lights it.
            for (int i = 0; i < 5; i++)
            {
                Assert.False(Obj("MainPanel", "m_ObjRedpointTask").activeSelf);
                game.Click(buy);
            }
            Assert.True(Obj("MainPanel", "m_ObjRedpointTask").activeSelf);
            game.Click(Named("MainPanel", "m_BtnTask"));
            Assert.Equal("购买5把宝刀", Text(TASK_ROW + "/m_TxtTitle"));
            // The row's points are 300; the claim brings the balance from 2000 to 2300.
            Assert.Equal("300", Text(TASK_ROW + "/m_TxtPt"));
            game.Click(TASK_ROW + "/m_BtnFinish");
            WaitReward(game, "the task reward");
            Assert.Contains("mission_id=daily_buy5 multiple=1 bonus=0 cost=0 -> code=0", game.output);
            Assert.Equal("已领取", Text(TASK_ROW + "/m_BtnFinish/m_TxtBtnFinish"));
            // Once claimed, the row's finish button stays disabled, so the same row cannot be
            // claimed twice.
            Assert.False(Player.Commands.Find(TASK_ROW + "/m_BtnFinish").GetComponent<Button>().interactable);
            game.Click("GetPropertyPanel/m_BtnDouble");
            // The double button pays the same 300 again through the multiply request, so 2000 +
            // 300 + 300 = 2600.
            game.StepUntil(() => Local.PtCount() == 2600, "the doubled task reward");
            Assert.Contains("/mission/api/v1/multiply user_id=" + Local.userId + " mission_id=daily_buy5", game.output);
            Assert.Equal(2600, ServerUser(server, Local.userId).coin);
            game.Click("CreditTaskPanel_Blue/m_ToggleAchieve");
            // Switching to achievements and back must show the daily group and hide the
            // achievement group.
            game.Click("CreditTaskPanel_Blue/m_ToggleDaily");
            Assert.Equal((true, false), (Obj("CreditTaskPanel_Blue", "m_GroupDaily").activeSelf, Obj("CreditTaskPanel_Blue", "m_GroupAchievement").activeSelf));
        }

        /// <summary>
        /// Each trigger counts only for its own tasks, play time a minute at a time, and a claimed
        /// task is refused by the server a second time without a second reward.
        /// </summary>
        [Fact]
        public void TaskProgressCountsItsOwnEventsAndAClaimIsPaidOnce()
        {
            Run(nameof(TaskRulesBody));
        }

        private static void TaskRulesBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            var daily = Local.taskData.GetDailyMap();
            // The keys are task ids one to four in the daily map; the body treats them as buy,
            // merge, login and online time.
            CreditTaskRecorder buy = daily[1], merge = daily[2], login = daily[3], online = daily[4];
            game.Click(Named("MainPanel", "m_BtnBuy"));
            // One purchase counts only for buy; login already stands at one from the login itself,
            // and merge and online stay at zero.
            Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { buy.current, merge.current, login.current, online.current });
            for (int minute = 0; minute < 10; minute++)
            {
                // Each 60 seconds of game time adds exactly one minute to the online task, and
                // after ten minutes it is complete.
                game.Step(60f);
                Assert.Equal(minute + 1, online.current);
            }
            Assert.True(online.completed);
            // Play time adds no purchases.
            Assert.Equal(1, buy.current);

            login.RequestReward();
            WaitReward(game, "the login task reward");
            CloseReward(game);
            // The login task pays 300: 2000 becomes 2300.
            Assert.Equal(2300, Local.PtCount());
            login.RequestReward();
            // A second claim of the same daily task is refused with code 103; no popup opens and
            // the server balance stays 2300.
            game.StepUntil(() => game.output.Contains("mission_id=daily_login multiple=1 bonus=0 cost=0 -> code=103"), "the refused second claim");
            game.Step(0.5f);
            Assert.Null(game.Panel<GetPropertyPanel>());
            Assert.True(login.rewarded);
            Assert.Equal(2300, ServerUser(server, Local.userId).coin);

            CreditTaskRecorder login7 = Local.achievementData.GetAchieveRecorder(3);
            // Each CheckSign trigger sent through the event system adds one to the seven-day login
            // achievement, so the loop ends at seven.
            while (!login7.completed)
            {
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger, CreditTaskType.CheckSign);
            }
            Assert.Equal(7, login7.current);
            login7.RequestReward();
            WaitReward(game, "the achievement reward");
            // Achievement rewards offer no doubling.
            Assert.False(Obj("GetPropertyPanel", "m_BtnDouble").activeSelf);
            CloseReward(game);
            // The achievement pays 1500: 2300 becomes 3800.
            Assert.Equal(3800, Local.PtCount());
            login7.RequestReward();
            game.StepUntil(() => game.Panel<CreditCommonPopPanel>() != null, "the refused second achievement claim");
            // A repeated achievement claim is refused with code 102 rather than the daily 103, and
            // the client shows a warning popup.
            Assert.Contains("mission_id=achieve_login7 multiple=1 bonus=0 cost=0 -> code=102", game.output);
            Assert.Equal("超出全局次数限制", Text("CreditCommonPopPanel_Blue/m_TxtWarning"));
            Assert.Equal(3800, ServerUser(server, Local.userId).coin);
        }

        // The invitation.
        [Fact]
        public void AFriendsInvitationCodeIsBoundAndShown()
        {
            using (GameServerHost server = GameServerHost.Start(0))
            {
                string inviterDir = GameHarness.NewDataDir();
                // The inviter logs in first on a fresh host, and its directory is kept for its
                // relaunch in the third body.
                Run(nameof(InviterLoginBody), inviterDir, server);
                Run(nameof(InviteeBindBody), null, server);
                Run(nameof(InviterRecordsBody), inviterDir, server);
            }
        }

        private static void InviterLoginBody(string dir, GameServerHost server)
        {
            Login(dir, server);
        }

        private static void InviteeBindBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server, "friend-device");
            // The inviter is looked up as user 100001, the id the first login on this host is
            // expected to have.
            User inviter = ServerUser(server, "100001");
            game.Click(Named("MainPanel", "m_BtnPlayerInfo"));
            game.Click("MyInfoPanel/m_BtnGetInvite");
            game.Click("CreditGetInvitationPanel/m_BtnConfirm");
            Assert.Null(game.Panel<CreditGetInvitationPanel>());
            // With an empty code, confirm closes the panel and no bind request is sent.
            Assert.DoesNotContain("bind_invitation_code", game.output);

            game.Click("MyInfoPanel/m_BtnGetInvite");
            Player.Commands.Type("CreditGetInvitationPanel/m_InputCode", "NOCODE");
            game.Click("CreditGetInvitationPanel/m_BtnConfirm");
            game.StepUntil(() => game.Panel<CreditCommonPopPanel>() != null, "the refusal");
            Assert.Equal("邀请码不存在", Text("CreditCommonPopPanel_Blue/m_TxtWarning"));
            // The warning's back button leaves the invitation panel open, so the next code is
            // typed into the same field.
            game.Click("CreditCommonPopPanel_Blue/m_BtnBack");

            Player.Commands.Type("CreditGetInvitationPanel/m_InputCode", inviter.invitationCode);
            game.Click("CreditGetInvitationPanel/m_BtnConfirm");
            game.StepUntil(() => game.Panel<CreditGetInvitationPanel>() == null, "the bind");
            // A valid code binds: the invitee's coins go from 2000 to 4000, the inviter's server
            // balance also reaches 4000, and the invitee's record points to the inviter.
            Assert.Contains("FloatMessage: 成功受邀,奖励2000元宝", game.output);
            Assert.Equal("4000", Text("MyInfoPanel/m_TxtCoins"));
            Assert.Equal(4000, ServerUser(server, "100001").coin);
            Assert.Equal("100001", ServerUser(server, Local.userId).inviterId);
        }

        private static void InviterRecordsBody(string dir, GameServerHost server)
        {
            GameHarness game = new GameHarness(dir, new Uri(server.BaseUrl).Port);
            // The relaunch waits until the inviter's local balance shows the 4000 granted on the
            // server.
            game.StepUntil(() => game.Panel<MainPanel>() != null && Local.PtCount() == 4000, "the inviter's award");
            game.Click(Named("MainPanel", "m_BtnPlayerInfo"));
            game.Click("MyInfoPanel/m_BtnShare");
            // The records load asynchronously, so the body steps until the status text shows one
            // invited friend.
            game.StepUntil(() => Text("CreditInvitationPanel/m_TxtStatus") == "已邀请人数 : 1人", "the invite records");
            Assert.Equal("获得奖励 : 2000", Text("CreditInvitationPanel/m_TxtReward"));
            Assert.Equal("我的邀请码 :      " + Local.inviteCode, Text("CreditInvitationPanel/m_TxtCode"));
            game.Click("CreditInvitationPanel/m_BtnCopyCode");
            Assert.Contains("Clipboard: " + Local.inviteCode, game.output);
            game.Click("CreditInvitationPanel/m_BtnShare");
            Assert.Contains(SHARED, game.output);
        }

        private static void AddInvitee(GameServerHost server, string inviterId, int earned)
        {
            lock (server.State)
            {
                // The id joins the earned value with the current user count, so repeated calls
                // never make the same device id.
                User friend = server.State.CreateUser("friend-" + earned + "-" + server.State.Users.Count, "游客");
                friend.inviterId = inviterId;
                // The earned value decides whether the withdraw rule counts this friend.
                friend.earned = earned;
            }
        }

        // The withdraw.
        [Fact]
        public void AWithdrawPassesTheInviteCheckAndTheFormAndLowersTheBalance()
        {
            Run(nameof(WithdrawBody));
        }

        private static void WithdrawBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            // One friend earning 5000 meets the default invite rule.
            AddInvitee(server, Local.userId, 5000);
            lock (server.State)
            {
                server.State.FindUser(Local.userId).coin = 6000;
            }
            // The balance is changed on the server only, so the user info is fetched again and the
            // body waits until the client shows 6000.
            TSingleton<CreditServerMgr>.S.GetUserInfo();
            game.StepUntil(() => Local.PtCount() == 6000, "the new balance");
            game.Click(Named("MainPanel", "m_BtnPlayerInfo"));
            game.Click("MyInfoPanel/m_BtnWithdraw");
            Assert.Equal("所需元宝 3000", Text(WITHDRAW + "/m_TxtNeed"));
            game.Click(WITHDRAW + "/m_BtnWithdraw");
            // The confirm panel checks invites asynchronously; its button turns to withdraw-now
            // only when the rule is met.
            game.StepUntil(() => Text(CONFIRM + "/m_BtnWithdraw/m_TxtButton") == "立即提现", "the invite check");
            Assert.Equal("达标人数：1人", Text(CONFIRM + "/m_TxtOK"));
            game.Click(CONFIRM + "/m_BtnWithdraw");
            Assert.Null(game.Panel<CreditWithdrawConfirmPanel>());

            Player.Commands.Type(COMMIT + "/m_InputID", "110101199001011234");
            game.Click(COMMIT + "/m_BtnWithdraw");
            Assert.Contains("FloatMessage: 姓名或身份证号不能为空", game.output);
            // With the name empty, only a float message appears and no request starts, so no
            // connect panel opens.
            Assert.Null(game.Panel<CreditServerConnectPanel>());
            Player.Commands.Type(COMMIT + "/m_InputName", "张三");
            game.Click(COMMIT + "/m_BtnWithdraw");
            // The connect panel stays open while the withdraw request is in flight.
            Assert.NotNull(game.Panel<CreditServerConnectPanel>());
            game.StepUntil(() => game.Panel<CreditServerConnectPanel>() == null, "the withdraw result");
            Assert.Contains("/withdraw/api/v1/request_withdraw user_id=" + Local.userId + " mission_id=draw_0.3 -> code=0", game.output);
            // The first option costs 3000, so 6000 becomes 3000.
            Assert.Equal("3000", Text(WITHDRAW + "/m_TxtTokens"));
            WithdrawRecord record = Assert.Single(ServerUser(server, Local.userId).withdrawals);
            // The host stores the withdraw with the typed name and id, a fixed remark and the
            // game's name as comment.
            Assert.Equal(("张三", "110101199001011234", "提现活动", "Merge Game"), (record.realName, record.idCard, record.payRemark, record.comment));
        }

        /// <summary>
        /// Points short of the option stop the withdraw at once; the invite rule needs its number of
        /// valid friends (two here) and every invited friend valid.
        /// </summary>
        [Fact]
        public void WithdrawNeedsThePointsAndEveryInvitedFriendValid()
        {
            Run(nameof(WithdrawRulesBody));
        }

        private static void WithdrawRulesBody(string dir, GameServerHost server)
        {
            lock (server.State)
            {
                // The invite rule is set before login so the client reads it from its remote
                // config.
                server.State.Settings.remote_config["invite_need"] = JsonSerializer.SerializeToElement("2|5000");
            }
            GameHarness game = Login(dir, server);
            game.Click(Named("MainPanel", "m_BtnPlayerInfo"));
            game.Click("MyInfoPanel/m_BtnWithdraw");
            game.Click(WITHDRAW + "/m_ToggleGroup/Item1");
            Assert.Equal("所需元宝 200000", Text(WITHDRAW + "/m_TxtNeed"));
            // Only the second toggle is on, so the option costs 200000, far above the balance.
            Assert.Equal(new[] { false, true, false, false }, Obj(WITHDRAW, "m_ToggleGroup").GetComponentsInChildren<Toggle>().Select(t => t.isOn));
            game.Click(WITHDRAW + "/m_BtnWithdraw");
            Assert.Contains("FloatMessage: 元宝不足", game.output);
            Assert.Null(game.Panel<CreditWithdrawConfirmPanel>());
            // Goes back to the first option (3000) before the balance is raised to 6000.
            game.Click(WITHDRAW + "/m_ToggleGroup/Item0");

            lock (server.State)
            {
                server.State.FindUser(Local.userId).coin = 6000;
            }
            TSingleton<CreditServerMgr>.S.GetUserInfo();
            game.StepUntil(() => Local.PtCount() == 6000, "the new balance");
            int total = 0;
            // Three rounds add no friends, then one friend at 5000, then one at 4999, for totals
            // of 0, 1 and 2; each round reopens the check.
            foreach (int[] invitees in new[] { new int[0], new[] { 5000 }, new[] { 4999 } })
            {
                foreach (int earned in invitees)
                {
                    AddInvitee(server, Local.userId, earned);
                }
                total += invitees.Length;
                game.Click(WITHDRAW + "/m_BtnWithdraw");
                // The invite count is awaited as a total, since the friends of the earlier rounds
                // stay on the host.
                game.StepUntil(() => Text(CONFIRM + "/m_TxtInvited") == "已邀请好友：" + total + "人", "the invite records");
                // Two friends are enough in number in the last round, but one earned 4999, under
                // the 5000 of the setting, so every round ends at the go-invite button.
                Assert.Equal("去邀请", Text(CONFIRM + "/m_BtnWithdraw/m_TxtButton"));
                game.Click(CONFIRM + "/m_BtnWithdraw");
                Assert.Contains("FloatMessage: 未达到提现要求", game.output);
                // The go-invite button shows a message and closes both the confirm panel and the
                // withdraw panel, so the next round reopens withdraw from MyInfoPanel.
                Assert.Null(game.Panel<CreditWithdrawConfirmPanel>());
                Assert.Null(game.Panel<CreditWithdrawPanel>());
                game.Click("MyInfoPanel/m_BtnWithdraw");
            }
            // No round reaches the commit form.
            Assert.Null(game.Panel<CreditWithdrawCommitPanel>());
        }

        // The WeChat bind from the withdraw panel.
        [Fact]
        public void WeChatIsBoundFromTheWithdrawPanel()
        {
            Run(nameof(BindBody));
        }

        private static void BindBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server, "bind-device");
            game.Click(Named("MainPanel", "m_BtnPlayerInfo"));
            game.Click("MyInfoPanel/m_BtnWithdraw");
            game.Click(WITHDRAW + "/m_BtnBind");
            game.StepUntil(() => Obj(WITHDRAW, "m_TxtWechat").activeSelf && Text(WITHDRAW + "/m_TxtWechat") == "微信用户" + Local.userId, "the bound profile");
            // The bind code and the resulting openid both come from the device id set at login.
            Assert.Contains("/app_login/api/v1/bind user_id=" + Local.userId + " bind_code=wxcode-bind-device -> code=0", game.output);
            Assert.Equal("openid-bind-device", ServerUser(server, Local.userId).wechatOpenid);
            Assert.Equal("openid-bind-device", Local.wechatId);
            // After binding, the profile text replaces the WeChat input field.
            Assert.False(Obj(WITHDRAW, "m_InputWechat").activeSelf);
        }

        // The credit hub.
        [Fact]
        public void TheHubSpinsTheWheelJoinsTheJackpotPaysTheVideoAndShares()
        {
            Run(nameof(HubBody));
        }

        private static void HubBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            game.Click("CreditTopEntryPanel_Blue/m_BtnEnter");
            Assert.Equal("用户" + Local.userId, Text(HUB + "/m_TxtName"));

            game.Click(HUB + "/m_BtnWheel");
            // A seed whose first spin stops on a prize.
            int amount = 0, seed = -1;
            // Tries seeds 0, 1, 2 and on until the wheel's random target has a nonzero amount.
            while (amount == 0)
            {
                RandomHelper.seed = ++seed;
                amount = TDCreditWheelTable.dataList[TSingleton<CreditWheelMgr>.S.GetRandomTarId()].amount;
            }
            // The probe call has used up random draws, so the found seed is set again so the real
            // spin stops on the same target.
            RandomHelper.seed = seed;
            game.Click("CreditWheelPanel_Blue/m_BtnWheel");
            // One spin uses one of ten daily chances, leaving 9.
            Assert.Equal("9", Text("CreditWheelPanel_Blue/m_BtnWheel/m_TxtWheelCount"));
            // The wheel prize goes to the server as a daily_roulette bonus on top of the starting
            // 2000.
            game.StepUntil(() => Local.PtCount() == 2000 + amount, "the wheel prize");
            Assert.Contains("mission_id=daily_roulette multiple=1 bonus=" + amount + " cost=0 -> code=0", game.output);
            game.Click("CreditWheelPanel_Blue/m_BtnBack");

            game.Click(HUB + "/m_BtnJackpot");
            game.Click(JACKPOT + "/m_BtnAttend");
            game.StepUntil(() => game.Panel<CreditCommonPopPanel>() != null, "the attend popup");
            // Joining shows the sign-up popup and marks the panel as attended.
            Assert.Equal("报名成功，明日开奖", Text("CreditCommonPopPanel_Blue/m_TxtWarning"));
            Assert.True(Player.Commands.Find(JACKPOT + "/m_ObjAttended").activeSelf);
            game.Click("CreditCommonPopPanel_Blue/m_BtnBack");
            game.Click(JACKPOT + "/m_BtnBack");

            game.Click(HUB + "/m_BtnMoreAd");
            // The bonus video adds 300: 2000 + amount becomes 2300 + amount.
            game.StepUntil(() => Local.PtCount() == 2300 + amount, "the video bonus");
            Assert.Contains("mission_id=daily_videoreward multiple=1 bonus=0 cost=0 -> code=0", game.output);
            game.Click(HUB + "/m_BtnShare");
            Assert.Contains(SHARED, game.output);
            // Sharing from the hub prints the share line and sets the shared flag.
            Assert.True(Local.isShared);
            game.Click(HUB + "/m_BtnAchieve");
            Assert.Equal("累计购买100把宝刀", Text("CreditAchievementPanel_Blue/m_Scroll/m_Content/m_ItemBase(Clone)/m_TxtTitle"));
        }

        /// <summary>
        /// A launch does not join the jackpot by itself; a jackpot joined on an earlier day shows
        /// its prize once; the bonus video stops at the daily limit; a new day gives the wheel,
        /// the video and the jackpot again.
        /// </summary>
        [Fact]
        public void TheJackpotPaysTheNextDayAndTheDailyCountsHaveLimits()
        {
            string dir = GameHarness.NewDataDir();
            using (GameServerHost server = GameServerHost.Start(0))
            {
                Run(nameof(HubRulesBody), dir, server);
                Run(nameof(HubNextDayBody), dir, server);
            }
        }

        private static void HubRulesBody(string dir, GameServerHost server)
        {
            GameHarness game = Login(dir, server);
            game.Click("CreditTopEntryPanel_Blue/m_BtnEnter");
            game.Click(HUB + "/m_BtnJackpot");
            // The attend button is still shown, so launching the game has not joined the jackpot.
            Assert.True(Player.Commands.Find(JACKPOT + "/m_BtnAttend").activeSelf);
            game.Click(JACKPOT + "/m_BtnBack");
            Local.taskData.isAttender = true;
            // Marks the player as joined yesterday, so opening the jackpot counts as the draw day.
            Local.taskData.attendDate = DateTime.Today.AddDays(-1).ToString("yyyyMMdd");
            game.Click(HUB + "/m_BtnJackpot");
            Assert.NotNull(game.Panel<CreditJackpotPopPanel>());
            // The prize popup opens and clears the joined flag, so it shows only once.
            Assert.False(Local.taskData.isAttender);
            const string POP = "CreditJackpotPopPanel_Blue/";
            int reward = int.Parse(Text(POP + "m_TxtReward"));
            // The reward equals the pool points divided by the number of entrants, with integer
            // division.
            Assert.Equal(int.Parse(Text(POP + "m_TxtPt")) / int.Parse(Text(POP + "m_TxtMan")), reward);
            Assert.True(reward > 0);
            game.Click(POP + "m_BtnBack");
            // The prize is paid on closing the popup, as a daily_bigbonus mission with that bonus.
            game.StepUntil(() => Local.PtCount() == 2000 + reward, "the jackpot prize");
            Assert.Contains("mission_id=daily_bigbonus multiple=1 bonus=" + reward + " cost=0 -> code=0", game.output);
            game.Click(JACKPOT + "/m_BtnBack");
            game.Click(HUB + "/m_BtnJackpot");
            Assert.Null(game.Panel<CreditJackpotPopPanel>());
            game.Click(JACKPOT + "/m_BtnBack");

            // Sets the day's video count to the table's limit, so the next click must be refused
            // without a request.
            Local.bonusCount = TDCreditConstTable.GetKeyInt("DAILY_BONUS_COUNT");
            game.Click(HUB + "/m_BtnMoreAd");
            game.Step(1f);
            Assert.Contains("FloatMessage: 今日次数已用完，请明天再来", game.output);
            Assert.DoesNotContain("daily_videoreward", game.output);

            // Prepares the state the next day should show: ten wheel chances and restarted tasks,
            // then marks the data dirty and steps so it takes effect.
            Local.wheelData.CalcWheelChance(10);
            Local.taskData.StartTasks();
            Local.SetDataDirty();
            game.Step(0.2f);
            // Moves the stored sign day back by one, so the next launch sees a new day and
            // HubNextDayBody can check the reset.
            PlayerPrefs.SetInt(CreditDefine.SIGN_DAY_KEY, PlayerPrefs.GetInt(CreditDefine.SIGN_DAY_KEY) - 1);
        }

        private static void HubNextDayBody(string dir, GameServerHost server)
        {
            GameHarness game = new GameHarness(dir, new Uri(server.BaseUrl).Port);
            game.StepUntil(() => game.Panel<CreditTopEntryPanel>() != null, "the board");
            // On the new day the wheel has ten chances, the video count is zero and the jackpot is
            // not joined.
            Assert.Equal((10, 0, false), (Local.wheelData.chance, Local.bonusCount, Local.taskData.isJoined));
        }
    }
}
