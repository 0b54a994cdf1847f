/*
 * Tests login and the first screens against an in-process GameServerHost. The test checks the
 * client's log lines, its saved data and the server's own state. Run starts a server, or reuses
 * one that is passed in. It applies any setup to the server state under its lock, then runs a
 * static body in a fresh load context through Isolated, handing the body the host object itself.
 * GameServer is not in Isolated.own, so the body sees the same server types and can read users and
 * settings directly. Several runs on one data folder act as restarts that keep the client's saved
 * data.
 */
using System;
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
    /// Guest and WeChat login, the returning player, remote config, settings and my info,
    /// with the server stand-in in-process; the bodies get the server itself (its assembly is shared).
    /// </summary>
    public class LoginTests
    {
        private static void Run(string body, Action<ServerState> setup = null, string dir = null, GameServerHost server = null)
        {
            // A server passed in is not disposed here, so the caller can keep it across several
            // runs. Starting with port 0 takes a free port.
            using (GameServerHost own = server == null ? GameServerHost.Start(0) : null)
            {
                GameServerHost host = server ?? own;
                if (setup != null)
                {
                    // The server state is also touched by the server's own threads, so every read
                    // or change of it in these tests holds its lock.
                    lock (host.State)
                    {
                        setup(host.State);
                    }
                }
                Isolated.Run(typeof(LoginTests), body, dir ?? GameHarness.NewDataDir(), host);
            }
        }

        private static GameHarness Boot(string dir, GameServerHost server)
        {
            return new GameHarness(dir, new Uri(server.BaseUrl).Port);
        }

        private static User OnlyUser(GameServerHost server)
        {
            lock (server.State)
            {
                // Assert.Single fails on zero users and on more than one, so each login must have
                // registered exactly one user.
                return Assert.Single(server.State.Users);
            }
        }

        private static CreditLocalData Local
        {
            get { return DataClassHandler<CreditLocalData>.data; }
        }

        private static void WaitForLoginScreen(GameHarness game)
        {
            game.StepUntil(() => game.Panel<CreditLoginPanel>() != null, "the login screen");
            // This clicks without checking, so it assumes a first run with the privacy panel up.
            // GameHarness.GuestLogin instead clicks it only when the panel is open.
            game.Click("PrivacyPanel/m_BtnAgree");
        }

        private static void WaitForBoard(GameHarness game)
        {
            // Unlike GuestLogin, this does not wait for points, so it also fits the WeChat path.
            game.StepUntil(() => game.Panel<MainPanel>() != null && !string.IsNullOrEmpty(Local.userId), "the board");
        }

        // The guest login.
        [Fact]
        public void GuestLoginNeedsTheToggleRegistersAndOpensTheBoard()
        {
            Run(nameof(GuestLoginBody));
        }

        private static void GuestLoginBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            WaitForLoginScreen(game);
            // The agree toggle has not been clicked yet, so the guest button must be refused.
            game.Click("CreditLoginPanel/m_BtnTouristLogin");
            game.Step(2);
            Assert.Contains("FloatMessage: 请先阅读并同意隐私权政策和用户协议", game.output);
            Assert.NotNull(game.Panel<CreditLoginPanel>());
            // No register request was logged, so the refusal happens on the client before any
            // call.
            Assert.DoesNotContain("/register", game.output);

            // The privacy panel is already closed, so GuestLogin clicks only the toggle and the
            // guest button.
            game.GuestLogin();
            User user = OnlyUser(server);
            Assert.Contains("GameServer: /app_login/api/v1/register device_id=standin-android-0001 -> code=0", game.output);
            Assert.Null(game.Panel<CreditLoginPanel>());
            Assert.NotNull(game.Panel<GamingPanel>());
            Assert.NotNull(game.Panel<WorldUIPanel>());
            // The shown points, the server's user.coin and the later profile checks all agree on
            // 2000.
            game.StepUntil(() => Text("MainPanel/Top/m_TxtCoins") == "元宝: 2000", "the points on MainPanel");
            Assert.Equal(2000, user.coin);
            // The saved CreditLocalData may lag the board by a frame or two, hence the short step
            // before reading it.
            game.Step(0.2f);
            Assert.Contains("\"userId\":\"" + user.id + "\"", PlayerPrefs.GetString("CreditLocalData"));
        }

        // The WeChat login.
        [Fact]
        public void WeChatLoginRegistersBySns()
        {
            Run(nameof(WeChatLoginBody));
        }

        private static void WeChatLoginBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            WaitForLoginScreen(game);
            game.Click("CreditLoginPanel/m_ToggleAgree");
            game.Click("CreditLoginPanel/m_BtnLogin");
            WaitForBoard(game);
            User user = OnlyUser(server);
            // The WeChat button registers through register_by_sns, and the plain register call
            // must not appear.
            Assert.Contains("/app_login/api/v1/register_by_sns device_id=standin-android-0001 bind_code=wxcode-standin-android-0001 -> code=0", game.output);
            Assert.DoesNotContain("/api/v1/register device_id", game.output);
            Assert.Equal("wx-stand-in-app", user.wechatAppid);
            Assert.Equal(user.wechatOpenid, Local.wechatId);
            Assert.Equal(user.id, Local.userId);
            Assert.StartsWith("微信用户", Local.nickname);
        }

        /// <summary>
        /// A server set up for another messaging-app app id refuses the sign-in code; the client
        /// says so and registers as a guest.
        /// </summary>
        [Fact]
        public void ARefusedWeChatCodeFallsBackToGuest()
        {
            // The setup gives the server an app id other than the client's, so the server refuses
            // the sign-in code with code=2.
            Run(nameof(WeChatRefusedBody), s => s.Settings.wx_appid = "wx-another-app");
        }

        private static void WeChatRefusedBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            WaitForLoginScreen(game);
            game.Click("CreditLoginPanel/m_ToggleAgree");
            game.Click("CreditLoginPanel/m_BtnLogin");
            WaitForBoard(game);
            User user = OnlyUser(server);
            string log = game.output;
            // The order in the log is checked by index: the refusal, then the failure message,
            // then a plain guest register with code=0. If a line is missing, IndexOf gives -1 and
            // one of the comparisons fails.
            int refused = log.IndexOf("/app_login/api/v1/register_by_sns device_id=standin-android-0001 bind_code=wxcode-standin-android-0001 -> code=2");
            Assert.True(refused >= 0 && refused < log.IndexOf("FloatMessage: 微信绑定失败"), game.Tail());
            Assert.True(refused < log.IndexOf("/api/v1/register device_id=standin-android-0001 -> code=0"), game.Tail());
            // The fallback user has no WeChat id, and its nickname is a guest one.
            Assert.Equal("", user.wechatOpenid);
            Assert.Equal(user.id, Local.userId);
            Assert.StartsWith("游客", Local.nickname);
        }

        // The returning player.
        [Fact]
        public void ARestartSkipsTheLoginAndFetchesTheProfile()
        {
            string dir = GameHarness.NewDataDir();
            using (GameServerHost server = GameServerHost.Start(0))
            {
                Run(nameof(FirstLoginBody), null, dir, server);
                // The same dir and server are reused, so the second run is a restart. Its setup
                // changes the stored coin and moves the server clock three hours ahead before that
                // boot.
                Run(nameof(ReturningBody), s =>
                {
                    s.Users[0].coin = 4321;
                    s.Clock = () => DateTime.Now.AddHours(3);
                }, dir, server);
            }
        }

        private static void FirstLoginBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            game.GuestLogin();
            // The extra frames let the client save its login data before the context is unloaded.
            game.Step(0.2f);
        }

        private static void ReturningBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            string id = OnlyUser(server).id;
            bool loginSeen = false;
            game.StepUntil(() =>
            {
                // loginSeen is updated on every polled frame. One frame with the login panel open
                // is enough to fail the test.
                loginSeen |= game.Panel<CreditLoginPanel>() != null;
                // The wait ends only when the withdraw info has been fetched and the client has
                // switched to server time.
                return game.output.Contains("/withdraw/api/v1/get_info user_id=" + id + " -> code=0") && TSingleton<HttpTime>.S.m_IsServerTime;
            }, "the profile, missions, withdraw options and server time");
            Assert.False(loginSeen);
            Assert.Contains("/app_login/api/v1/user_info user_id=" + id + " -> code=0", game.output);
            Assert.Contains("/mission/api/v1/get_info user_id=" + id + " -> code=0", game.output);
            // 4321 was set on the server, not on the client, so showing it proves the profile was
            // fetched again.
            game.StepUntil(() => Text("MainPanel/Top/m_TxtCoins") == "元宝: 4321", "the server's points");
            // The client's clock follows the server's shifted clock. For example, a stamp of
            // now+3h+5s passes, and one taken from the local clock is about -10800 off and fails.
            Assert.InRange(TSingleton<HttpTime>.S.SUtcTimeStamps - DateTimeOffset.UtcNow.AddHours(3).ToUnixTimeSeconds(), -30, 30);
        }

        // The remote config.
        [Fact]
        public void RemoteConfigIsFetchedAndApplied()
        {
            Run(nameof(RemoteConfigBody), s =>
            {
                s.Settings.remote_config["IsControl"] = JsonSerializer.SerializeToElement("1");
                s.Settings.remote_config["adcontrol"] = JsonSerializer.SerializeToElement("1");
                s.Settings.remote_config["coin_damp"] = JsonSerializer.SerializeToElement("0|5000|9000");
                s.Settings.remote_config["invite_need"] = JsonSerializer.SerializeToElement("3|9000");
                s.Settings.remote_config["ctrup_frequency"] = JsonSerializer.SerializeToElement("6|2");
                s.Settings.remote_config["fullad_cd"] = JsonSerializer.SerializeToElement("30");
            });
        }

        private static void RemoteConfigBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            game.SkipTutorial();
            game.GuestLogin();
            // Split gives one more piece than there are matches, so 11 or more pieces means at
            // least 10 kv requests were logged.
            game.StepUntil(() => game.output.Split("GameServer: /v1/kv/").Length >= 11, "the 10 remote keys");
            game.Step(0.5f);
            Assert.Contains("/v1/kv/wbscc/local/IsControl -> success=true", game.output);
            CreditRemoteConfMgr conf = TSingleton<CreditRemoteConfMgr>.S;
            Assert.True(TMonoSingleton<GameplayMgr>.S.IsControl);
            // With IsControl on, the player info button opens no MyInfoPanel.
            game.Click("MainPanel/Top/m_BtnPlayerInfo");
            Assert.Null(game.Panel<MyInfoPanel>());
            game.Click("MainPanel/Left/m_BtnSign");
            game.StepUntil(() => game.Panel<GetPropertyPanel>() != null, "the sign reward");
            // The sign reward panel shows no formula text while control is on.
            Assert.False(Shown("GetPropertyPanel/m_TxtFormula"));
            Assert.True(conf.adControlHandler.ADControl);
            Assert.Equal(1, TSingleton<RewardStepControl>.S.Level);
            // Values joined by '|' are split into fields in order: "3|9000" gives 3 invites and
            // 9000 coins, and "6|2" gives duration 6 and start 2.
            Assert.Equal(new[] { 3, 9000 }, new[] { conf.invitationHandler.inviteCountNeed, conf.invitationHandler.inviteCoinNeed });
            Assert.Equal(new[] { 6, 2 }, new[] { conf.coinCtrHandler.ctrUpDuration, conf.coinCtrHandler.ctrUpStart });
            Assert.Equal(30, conf.fullAdHandler.adCD);
            // The activity key begins with the server's date, written yyyyMMdd and followed by
            // '|'.
            Assert.StartsWith(server.State.Clock().ToString("yyyyMMdd") + "|", conf.activityHandler.ActivityKey);
            Assert.Equal(server.State.Settings.remote_config["cdn_remote"].GetProperty("act_title").GetString(), conf.CDNHandler.CDNConf.act_title);
            Assert.True(conf.withdrawHandler.hasWithdraw);
        }

        // The settings.
        [Fact]
        public void SettingsShowTheVersionOpenTheLinksAndStoreTheLogoutRequest()
        {
            Run(nameof(SettingsBody));
        }

        private static void SettingsBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            // Skipping the tutorial keeps the guide panels from covering the buttons these bodies
            // click.
            game.SkipTutorial();
            game.GuestLogin();
            game.Click("MainPanel/Top/m_BtnPlayerInfo");
            game.Click("MyInfoPanel/m_BtnSetting");
            Assert.Equal("SettingPanel", game.TopPanel());
            Assert.Equal("1.0.0", Text("SettingPanel/m_TxtVer"));
            game.Click("SettingPanel/m_BtnQA");
            game.Click("SettingPanel/m_BtnUA");
            game.Click("SettingPanel/m_BtnPA");
            // Each settings button logs an OpenURL line instead of opening a browser, so the links
            // are checked in the output.
            Assert.Contains("OpenURL http://publisher.example/links/mergeknife/FAQ.html", game.output);
            Assert.Contains("OpenURL http://publisher.example/links/mergeknife/user-agreement.html", game.output);
            Assert.Contains("OpenURL http://publisher.example/links/mergeknife/privacy-policy.html", game.output);

            game.Click("SettingPanel/m_BtnLogout");
            // Declining closes only the logout panel, and the settings stay on top.
            game.Click("LogoutPanel/m_BtnDisAgree");
            Assert.Equal("SettingPanel", game.TopPanel());
            game.Click("SettingPanel/m_BtnLogout");
            game.Click("LogoutPanel/m_BtnUA");
            Assert.Contains("OpenURL http://app-links.example/links/mergeknife/account-cancellation.html", game.output);
            game.Click("LogoutPanel/m_BtnAgree");
            Assert.Null(game.Panel<LogoutPanel>());
            game.StepUntil(() => game.output.Contains("FloatMessage: 帐号注销申请已成功提交"), "the logout notice");
            // The logout request is stored on the server as a key-value pair under the user, with
            // the user id as its value.
            Assert.Contains("/app_login/api/v1/store_data user_id=" + Local.userId + " key=user_logout_request value=" + Local.userId + " -> code=0", game.output);
            User user = OnlyUser(server);
            lock (server.State)
            {
                Assert.Equal(user.id, user.data["user_logout_request"]);
            }
            // Closing the settings leaves no SettingPanel open.
            game.Click("SettingPanel/m_BtnClose");
            Assert.Null(game.Panel<SettingPanel>());
        }

        // My info.
        [Fact]
        public void MyInfoShowsTheServerProfileAndCopiesTheCode()
        {
            Run(nameof(MyInfoBody));
        }

        private static void MyInfoBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            game.SkipTutorial();
            game.GuestLogin();
            User user = OnlyUser(server);
            game.Click("MainPanel/Top/m_BtnPlayerInfo");
            Assert.Equal("MyInfoPanel", game.TopPanel());
            // The name and invite code come from the server's user record, not from local
            // defaults.
            Assert.Equal("用户" + user.id, Text("MyInfoPanel/m_TxtName"));
            Assert.Equal("邀请码:" + user.invitationCode, Text("MyInfoPanel/m_TxtInviteCode"));
            Assert.Equal("2000", Text("MyInfoPanel/m_TxtCoins"));
            Assert.Equal("0.20", Text("MyInfoPanel/m_TxtCredits"));
            Assert.Null(Player.Commands.Find("MyInfoPanel/m_ImgHead").GetComponent<Image>().sprite);
            game.Click("MyInfoPanel/m_BtnCopy");
            // The copy button puts the server's invitation code on the clipboard.
            Assert.Equal(user.invitationCode, UniClipboard.GetText());
            game.Click("MyInfoPanel/m_BtnWithdraw");
            Assert.NotNull(game.Panel<CreditWithdrawPanel>());
            game.Click("MyInfoPanel/m_BtnShare");
            Assert.NotNull(game.Panel<CreditInvitationPanel>());
            game.Click("MyInfoPanel/m_BtnGetInvite");
            Assert.NotNull(game.Panel<CreditGetInvitationPanel>());
            // Escape closes only the top panel, so MyInfoPanel is still open under it.
            Engine.PressKey(KeyCode.Escape);
            game.Step(0.3f);
            Assert.Null(game.Panel<CreditGetInvitationPanel>());
            Assert.NotNull(game.Panel<MyInfoPanel>());
            game.Click("MyInfoPanel/m_BtnSetting");
            Assert.Equal("SettingPanel", game.TopPanel());
        }

        /// <summary>
        /// Only a reply with code 0 updates the profile and fetches the missions: while the server
        /// refuses the client's sign, the profile stays as it was.
        /// </summary>
        [Fact]
        public void TheClientActsOnlyOnCodeZero()
        {
            Run(nameof(CodeZeroBody));
        }

        private static void CodeZeroBody(string dir, GameServerHost server)
        {
            GameHarness game = Boot(dir, server);
            game.GuestLogin();
            User user = OnlyUser(server);
            lock (server.State)
            {
                // Only the server's key changes. The client still signs with the old one, so its
                // next request fails the sign check with error 3.
                server.State.Settings.sign_key = "another-key";
                user.coin = 7777;
            }
            // Split gives one more piece than matches. Comparing piece counts before and after
            // shows whether any new mission fetch was logged.
            int missionInfos = game.output.Split("/mission/api/v1/get_info").Length;
            TSingleton<CreditServerMgr>.S.GetUserInfo();
            game.StepUntil(() => game.output.Contains("Error: 3 - 签名错误"), "the refused profile");
            game.Step(1);
            // The refused reply leaves the local points at the login value, and triggers no
            // mission fetch.
            Assert.Equal("2000", Local.strPt);
            Assert.Equal(missionInfos, game.output.Split("/mission/api/v1/get_info").Length);

            lock (server.State)
            {
                // This puts back the key the client signs with, so the next GetUserInfo is
                // accepted.
                server.State.Settings.sign_key = "local-stand-in-key";
            }
            TSingleton<CreditServerMgr>.S.GetUserInfo();
            // With code 0, the profile takes the 7777 set on the server, and a new mission fetch
            // follows.
            game.StepUntil(() => Local.strPt == "7777" && game.output.Split("/mission/api/v1/get_info").Length > missionInfos, "the profile and missions");
        }
    }
}
