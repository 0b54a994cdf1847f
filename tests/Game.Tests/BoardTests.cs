using System;
using System.IO;
using System.Linq;
using GameServer;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.GameHarness;

namespace Game.Tests
{
    /// <summary>
    /// The board: buy, drag, recycle, income, offline income, save and restore, sound and
    /// back key, debug keys, with the rules they rest on.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// Hierarchy paths of the controls and labels the tests read or click; the buy button is
        /// hidden when the purse cannot pay, so Shown(BUY) doubles as an affordability check.
        /// </summary>
        private const string BUY = "MainPanel/Bottom/BuyArea/m_BtnBuy";
        private const string GAS = "GamingPanel/Header/m_TxtCoins";
        private const string RATE = "GamingPanel/Header/m_TxtSpeed";
        private const string RECYCLE = "GamingPanel/m_BtnRecycle";

        [Fact]
        public void BuyTakesTheGasAndStopsAtAFullBoardOrAnEmptyPurse()
        {
            // Runs BuyBody by name through the harness with a server, so the body gets a fresh
            // data directory and the server's port.
            WithServer(nameof(BuyBody));
        }

        private static void BuyBody(string dir, int port)
        {
            // Board has already waited for an income tick, so the gas figures below are not moved
            // by income during the next GAS_DURATION seconds.
            GameHarness game = Board(dir, port);
            Assert.Equal("Lv. 1", Text("MainPanel/Bottom/BuyArea/m_BtnBuy/m_TxtBuyLvl"));
            Assert.Equal("消耗100铜钱", Text("MainPanel/Bottom/BuyArea/m_BtnBuy/m_TxtBuyCost"));
            // Three level-1 pieces take three slots and leave 200 gas; the rate label counts one
            // per second for each of these pieces.
            Buy(game, 3);
            Assert.Equal((BigInteger)200, PlayerInfoMgr.GetGasCount());
            Assert.Equal("200", Text(GAS));
            Assert.Equal("3/秒", Text(RATE));
            for (int i = 0; i < 3; i++)
            {
                AssertSlot(i, 1);
            }

            // 1000 more gas pays for nine further buys, filling the board to 12 pieces and leaving
            // 300; the extra click then shows the full-board message and charges nothing.
            PlayerInfoMgr.AddGas(1000);
            Buy(game, 9);
            Assert.Equal(12, DataClassHandler<PlayerInfoData>.data.lstSlotItems.Count);
            game.Click(BUY);
            Assert.Contains("FloatMessage: 栏位已满,请合成或回收武器", game.output);
            Assert.Equal((BigInteger)300, PlayerInfoMgr.GetGasCount());

            // A payment larger than the purse is refused and changes nothing.
            Assert.False(PlayerInfoMgr.AddGas(-301));
            Assert.Equal((BigInteger)300, PlayerInfoMgr.GetGasCount());
            Assert.True(PlayerInfoMgr.AddGas(-300));
            // With the purse at 0 the buy button is hidden and the not-enough button takes its
            // place; its popup names the buy price of 100.
            Assert.False(Shown(BUY));
            game.Click("MainPanel/Bottom/BuyArea/m_BtnGasNotEnough");
            GetPropertyPanel popup = game.Panel<GetPropertyPanel>();
            Assert.Contains(popup.GetComponentsInChildren<Text>(), t => t.text.Contains(">100<"));
        }

        [Fact]
        public void DragMovesMergesAndSwapsPieces()
        {
            // Port 0 lets the host pick a free port, which is read back from BaseUrl and passed to
            // the isolated body.
            using (GameServerHost server = GameServerHost.Start(0))
            {
                Isolated.Run(typeof(BoardTests), nameof(DragBody), GameHarness.NewDataDir(), new Uri(server.BaseUrl).Port);
                // The server state is locked while it is read; exactly one record for mission
                // newpig_2 must exist after the first merge to level 2.
                lock (server.State)
                {
                    Assert.Single(server.State.Users.SelectMany(u => u.records), r => r.missionId == "newpig_2");
                }
            }
        }

        private static void DragBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            Buy(game, 4);
            // A drop on an empty slot moves the piece: slot 3 empties and slot 7 holds the level-1
            // piece.
            Drag(game, 3, 7);
            AssertSlot(3, -1);
            AssertSlot(7, 1);

            BigInteger gas = PlayerInfoMgr.GetGasCount();
            // Two equal level-1 pieces merge into one level-2 piece on the target slot; the new
            // top level raises maxLevel to 2, opens the guide panel and pays that level's unlock
            // prize straight into the purse.
            Drag(game, 0, 1);
            AssertSlot(0, -1);
            AssertSlot(1, 2);
            Assert.Equal(2u, DataClassHandler<PlayerInfoData>.data.maxLevel);
            Assert.NotNull(game.Panel<GuidePropertyPanel>());
            int prize = PlayerInfoMgr.GetUpgradeItemData(2).GetUnlockPrize();
            Assert.Equal("获得" + prize + "元宝!", Text("GuidePropertyPanel/Bg/m_TxtMainValue"));
            Assert.Equal(gas + prize, PlayerInfoMgr.GetGasCount());
            game.Click("GuidePropertyPanel/Bg/m_BtnClose");
            game.Step(0.5f);
            Assert.Null(game.Panel<GuidePropertyPanel>());

            // A level-2 piece dropped on a level-1 piece swaps them instead of merging.
            Drag(game, 1, 2);
            AssertSlot(1, 1);
            AssertSlot(2, 2);
        }

        [Fact]
        public void RecycleRefundsAPieceDroppedOnItAndHintsOnATap()
        {
            WithServer(nameof(RecycleBody));
        }

        private static void RecycleBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            Buy(game, 1);
            // Pressing a piece without dragging shows the recycle button with the piece's refund
            // (50 for level 1) and hides the buy button.
            PointerEventData press = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            GameObject slot = Player.Commands.Find(Slot(0));
            ExecuteEvents.Execute(slot, press, ExecuteEvents.pointerDownHandler);
            Assert.Equal("可回收50铜钱", Text(RECYCLE + "/m_TxtRecycleValue"));
            Assert.False(Shown(BUY));
            // A tap on the recycle button only hints that pieces must be dragged onto it;
            // releasing the press hides it again and the piece stays.
            game.Click(RECYCLE);
            Assert.Contains("FloatMessage: 不需要的宝刀可拖拽到回收兑换铜钱", game.output);
            ExecuteEvents.Execute(slot, press, ExecuteEvents.pointerUpHandler);
            game.Step(0.5f);
            Assert.False(Shown(RECYCLE));
            AssertSlot(0, 1);

            BigInteger gas = PlayerInfoMgr.GetGasCount();
            // Dropping the piece on the recycle button removes it, refunds 50 gas and brings the
            // buy button back.
            Player.Commands.Drag(Slot(0), RECYCLE + "/btnRecycle");
            game.Step(0.2f);
            AssertSlot(0, -1);
            Assert.Equal(gas + 50, PlayerInfoMgr.GetGasCount());
            Assert.Contains("FloatMessage: 回收了50铜钱", game.output);
            Assert.False(Shown(RECYCLE));
            Assert.True(Shown(BUY));
        }

        [Fact]
        public void PiecesEarnTheirProfitEveryGasDuration()
        {
            WithServer(nameof(IncomeBody));
        }

        private static void IncomeBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // Two level-1 pieces give the rate label "2/秒".
            Buy(game, 2);
            Assert.Equal("2/秒", Text(RATE));
            Assert.Equal("当前等级: <color=#FD2A01><b>Lv.1 </b></color> 木刀", Text("GamingPanel/Header/m_Txtlvl"));
            BigInteger gas = PlayerInfoMgr.GetGasCount();
            float start = Time.time;
            // The first change of gas after Board's tick must come about one GAS_DURATION later,
            // with half a second of slack before and a tenth after.
            game.StepUntil(() => PlayerInfoMgr.GetGasCount() != gas, "the income");
            Assert.InRange(Time.time - start, TDCreditConstTable.GetKeyInt("GAS_DURATION") - 0.5f, TDCreditConstTable.GetKeyInt("GAS_DURATION") + 0.1f);
            // Each of the two pieces earns 5 per tick, so the purse grows by 10 and each piece
            // pops its own "+5" label into the container.
            Assert.Equal(gas + 10, PlayerInfoMgr.GetGasCount());
            Assert.Equal((gas + 10).ToString(), Text(GAS));
            game.Step(0.5f);
            Transform container = Player.Commands.Find("GamingPanel/m_Container").transform;
            // Only active children carrying WorldUI_PopGas are counted, so pooled or inactive pop
            // labels are ignored.
            string[] pops = Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i))
                .Where(t => t.gameObject.activeSelf && t.GetComponent<WorldUI_PopGas>() != null)
                .Select(t => t.Find("m_TxtGas").GetComponent<Text>().text).ToArray();
            Assert.Equal(new[] { "+5", "+5" }, pops);
        }

        [Fact]
        public void OfflineIncomePaysHalfTheRateUpToSixHours()
        {
            using (GameServerHost server = GameServerHost.Start(0))
            {
                string dir = GameHarness.NewDataDir();
                int port = new Uri(server.BaseUrl).Port;
                // Both bodies share one data directory and port, so OfflineBody starts from the
                // two pieces TwoPiecesBody saved.
                Isolated.Run(typeof(BoardTests), nameof(TwoPiecesBody), dir, port);
                Isolated.Run(typeof(BoardTests), nameof(OfflineBody), dir, port);
            }
        }

        private static void TwoPiecesBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            Buy(game, 2);
        }

        private static void OfflineBody(string dir, int port)
        {
            GameHarness game = new GameHarness(dir, port);
            // The saved stamp is in milliseconds; moving it back 600000 makes the start look like
            // a return after 600 seconds away.
            string info = PlayerPrefs.GetString("GameInfoData");
            string stamp = DataField(info, "lastPlayTimeString");
            PlayerPrefs.SetString("GameInfoData", info.Replace("\"lastPlayTimeString\":\"" + stamp, "\"lastPlayTimeString\":\"" + (long.Parse(stamp) - 600000)));
            game.StepUntil(() => game.Panel<OfflinePanel>() != null, "the offline panel");
            // 2 a second for about 600 s, halved.
            BigInteger gas = PlayerInfoMgr.GetGasCount();
            string reward = Text("OfflinePanel/Bg/m_TxtReward");
            // 2 a second for 600 s is 1200, halved to 600; the pattern allows up to 629 for the
            // extra time that passes before the check.
            Assert.Matches("^\\+6[0-2][0-9]铜钱$", reward);
            game.Click("OfflinePanel/Bg/m_BtnClose");
            game.Step(0.5f);
            Assert.Null(game.Panel<OfflinePanel>());
            // Substring(1, 3) takes the three digits after the plus sign, which closing the panel
            // must add to the purse.
            Assert.Equal(gas + new BigInteger(reward.Substring(1, 3)), PlayerInfoMgr.GetGasCount());

            // Back from a pause of ten hours: six hours are paid, doubled after the ad. A paused
            // application runs no frames, so its play-time timer does not stamp over the pause.
            SyncIncome(game);
            // 36000000 ms is ten hours; the cap pays six hours, 21600 s, at half of 2 a second,
            // i.e. 21600, and the confirm button doubles it to 2 * 21600.
            DataClassHandler<GameInfoData>.data.lastPlayTimeString = (long.Parse(CustomExtensions.GetTimeStamp()) - 36000000).ToString();
            Player.Commands.Pause();
            game.Step(61f);
            Player.Commands.Resume();
            game.Step(0.1f);
            Assert.NotNull(game.Panel<OfflinePanel>());
            gas = PlayerInfoMgr.GetGasCount();
            game.Click("OfflinePanel/Bg/m_BtnConfirm");
            game.Step(0.5f);
            Assert.Null(game.Panel<OfflinePanel>());
            Assert.Equal(gas + 2 * 21600, PlayerInfoMgr.GetGasCount());
        }

        [Fact]
        public void BoardGasAndProfileAreSavedAndRestored()
        {
            using (GameServerHost server = GameServerHost.Start(0))
            {
                string dir = GameHarness.NewDataDir();
                int port = new Uri(server.BaseUrl).Port;
                Isolated.Run(typeof(BoardTests), nameof(SaveBody), dir, port);
                Isolated.Run(typeof(BoardTests), nameof(RestoreBody), dir, port);
            }
        }

        private static void SaveBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            Buy(game, 3);
            string points = DataClassHandler<CreditLocalData>.data.strPt;
            Drag(game, 0, 1);
            // The merge to level 2 changes the profile points; the wait ensures they are stored
            // before the snapshot.
            game.StepUntil(() => DataClassHandler<CreditLocalData>.data.strPt != points, "the points of newpig_2");
            game.Click("GuidePropertyPanel/Bg/m_BtnClose");
            // Focus loss saves what no change has marked for saving.
            DataClassHandler<PlayerInfoData>.data.m_IsGetExtraSignReward = true;
            // Pausing must write PlayerInfoData to PlayerPrefs, including the flag set directly
            // above without any change notice.
            Player.Commands.Pause();
            Assert.Contains("\"m_IsGetExtraSignReward\":true", PlayerPrefs.GetString("PlayerInfoData"));
            Player.Commands.Resume();
            CreditLocalData profile = DataClassHandler<CreditLocalData>.data;
            // The expected gas, user id and points are written joined by '|' so RestoreBody,
            // running separately, can split and compare them.
            File.WriteAllText(Path.Combine(dir, "expected"), string.Join("|", PlayerInfoMgr.GetGasCount(), profile.userId, profile.strPt));
            // The quit request ends the session; RestoreBody then starts a new harness on the same
            // directory.
            Engine.SendQuit();
            Assert.True(Engine.quitRequested);
        }

        private static void RestoreBody(string dir, int port)
        {
            GameHarness game = new GameHarness(dir, port);
            game.StepUntil(() => game.Panel<MainPanel>() != null, "the board");
            string[] expected = File.ReadAllText(Path.Combine(dir, "expected")).Split('|');
            Assert.Equal(expected[0], PlayerInfoMgr.GetGasCount().ToString());
            Assert.Equal(expected[1], DataClassHandler<CreditLocalData>.data.userId);
            Assert.Equal(expected[2], DataClassHandler<CreditLocalData>.data.strPt);
            // After three buys and the 0-to-1 merge the saved board is: slot 0 empty, slot 1 level
            // 2, slot 2 level 1; the short gap between the runs must not open the offline panel.
            AssertSlot(0, -1);
            AssertSlot(1, 2);
            AssertSlot(2, 1);
            Assert.Equal(2u, DataClassHandler<PlayerInfoData>.data.maxLevel);
            Assert.Null(game.Panel<OfflinePanel>());
        }

        [Fact]
        public void SoundToggleAndTheBackKeysQuitTip()
        {
            WithServer(nameof(SoundAndBackBody));
        }

        private static void SoundAndBackBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // The only looping source of the audio manager is taken as the background music.
            AudioSource music = TMonoSingleton<AudioMgr>.S.GetComponentsInChildren<AudioSource>().Single(s => s.loop);
            Assert.True(music.isPlaying);
            game.Click("MainPanel/Top/m_ToggleSound");
            Assert.False(TMonoSingleton<AudioMgr>.S.isSoundEnable);
            Assert.False(music.isPlaying);
            // With sound off PlaySound returns -1 instead of playing.
            Assert.Equal(-1, TMonoSingleton<AudioMgr>.S.PlaySound("merge1"));
            game.Click("MainPanel/Top/m_ToggleSound");
            Assert.True(music.isPlaying);

            string tip = "TipsMsgPanel/m_Root/TipsBack(Clone)/m_TrsScale/";
            // The first Escape opens the quit tip; closing it removes the panel.
            Key(game, KeyCode.Escape);
            Assert.NotNull(game.Panel<TipsMsgPanel>());
            game.Click(tip + "m_BtnClose");
            game.Step(0.5f);
            Assert.Null(game.Panel<TipsMsgPanel>());
            // Of two quick presses the first opens the tip and the second closes it again, leaving
            // no panel.
            Key(game, KeyCode.Escape);
            Key(game, KeyCode.Escape);
            game.Step(0.5f);
            Assert.Null(game.Panel<TipsMsgPanel>());
            // Opening the tip requests nothing; only its OK button sets quitRequested.
            Key(game, KeyCode.Escape);
            Assert.False(Engine.quitRequested);
            game.Click(tip + "m_BtnOK");
            Assert.True(Engine.quitRequested);
        }

        [Fact]
        public void DebugKeysDoWhatInputModuleBindsThemTo()
        {
            WithServer(nameof(DebugKeysBody));
        }

        private static void DebugKeysBody(string dir, int port)
        {
            GameHarness game = Board(dir, port);
            // F1 leaves slot 0 with a level-2 piece and lifts maxLevel to 2.
            Key(game, KeyCode.F1);
            Assert.Equal(2, DataClassHandler<PlayerInfoData>.data.GetSlotItemDatas()[0].lvlId);
            Assert.Equal(2u, DataClassHandler<PlayerInfoData>.data.maxLevel);
            Key(game, KeyCode.F2);
            Key(game, KeyCode.F3);
            Key(game, KeyCode.F4);
            // F2 to F4 send requests whose replies are logged; the test waits until all three
            // replies appear in the output.
            string stored = "Error: data  = 0\nError: data  = 操作成功\nError: data  = server_store_key\nError: data  = \n";
            game.StepUntil(() => game.output.Contains(stored) && game.output.Contains("Error:   测试奖品") && game.output.Contains("Error:   2\n"), "the replies");
            BigInteger gas = PlayerInfoMgr.GetGasCount();
            Key(game, KeyCode.F5);
            // F5 adds 10^21 gas, a value that needs BigInteger.
            Assert.Equal(gas + new BigInteger("1000000000000000000000"), PlayerInfoMgr.GetGasCount());
        }

        [Fact]
        public void TopLevelPiecesSwapInsteadOfMerging()
        {
            WithServer(nameof(TopLevelBody));
        }

        private static void TopLevelBody(string dir, int port)
        {
            // 37 is the highest level in the saved board; maxLevel 37 with 1000000000 gas leaves
            // the buy button at level 34 for 359000000.
            GameHarness game = Board(dir, port, "{\"strGas\":\"1000000000\",\"maxLevel\":37,\"lstSlotItems\":[{\"slotId\":0,\"lvlId\":37},{\"slotId\":1,\"lvlId\":37},{\"slotId\":2,\"lvlId\":36},{\"slotId\":3,\"lvlId\":36}]}");
            Assert.Equal("Lv. 34", Text("MainPanel/Bottom/BuyArea/m_BtnBuy/m_TxtBuyLvl"));
            Assert.Equal((BigInteger)359000000, PlayerInfoMgr.GetBuyGasPrice(PlayerInfoMgr.GetCurrentID()));
            // Two top-level pieces cannot merge further, so the drop swaps them and both slots
            // still hold 37.
            Drag(game, 0, 1);
            AssertSlot(0, 37);
            AssertSlot(1, 37);
            // Two level-36 pieces merge into 37 on slot 3; since maxLevel is already 37 no guide
            // panel opens.
            Drag(game, 2, 3);
            AssertSlot(2, -1);
            AssertSlot(3, 37);
            Assert.Null(game.Panel<GuidePropertyPanel>());
        }

        [Fact]
        public void ANewTopLevelMovesTheBuyLevelOn()
        {
            WithServer(nameof(NewTopLevelBody));
        }

        private static void NewTopLevelBody(string dir, int port)
        {
            // With maxLevel 5 the buy level is 2; merging two level-5 pieces into a new top level
            // 6 moves it to 3, costing 250.
            GameHarness game = Board(dir, port, "{\"strGas\":\"1000\",\"maxLevel\":5,\"lstSlotItems\":[{\"slotId\":0,\"lvlId\":5},{\"slotId\":1,\"lvlId\":5}]}");
            Assert.Equal("Lv. 2", Text("MainPanel/Bottom/BuyArea/m_BtnBuy/m_TxtBuyLvl"));
            BigInteger gas = PlayerInfoMgr.GetGasCount();
            Drag(game, 0, 1);
            AssertSlot(1, 6);
            Assert.Equal("Lv. 3", Text("MainPanel/Bottom/BuyArea/m_BtnBuy/m_TxtBuyLvl"));
            Assert.Equal("消耗250铜钱", Text("MainPanel/Bottom/BuyArea/m_BtnBuy/m_TxtBuyCost"));
            // Reaching level 6 leaves the purse unchanged and opens no guide panel, unlike the
            // first merge to level 2.
            Assert.Equal(gas, PlayerInfoMgr.GetGasCount());
            Assert.Null(game.Panel<GuidePropertyPanel>());
        }

        private static void WithServer(string body)
        {
            GameHarness.RunOnServer(typeof(BoardTests), body);
        }

        /// <summary>
        /// A new player past the tutorial (every guide of the table marked done), on the board after
        /// a guest login, just after an income tick; savedBoard replaces the saved PlayerInfoData.
        /// </summary>
        private static GameHarness Board(string dir, int port, string savedBoard = null)
        {
            // OnBoard replaces the saved board with savedBoard when it is not null.
            GameHarness game = GameHarness.OnBoard(dir, port, savedBoard);
            SyncIncome(game);
            return game;
        }

        /// <summary>
        /// Steps to the next income tick (it pays even an empty board), so the next GAS_DURATION
        /// seconds are free of income.
        /// </summary>
        private static void SyncIncome(GameHarness game)
        {
            // The handler is registered only for this wait and removed after it, so later income
            // events do not keep setting a dead flag.
            bool paid = false;
            OnEvent onGas = (key, param) => paid = true;
            TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnGasAdd, onGas);
            game.StepUntil(() => paid, "an income tick");
            TSingleton<Ixberex.EventSystem>.S.UnRegister(EventID.OnGasAdd, onGas);
        }

        private static void Buy(GameHarness game, int count)
        {
            // Each click buys one piece when there is gas and a free slot; otherwise it shows the
            // matching message.
            for (int i = 0; i < count; i++)
            {
                game.Click(BUY);
            }
        }

        private static void Drag(GameHarness game, int from, int to)
        {
            // The half-second step lets the drop's result reach the saved data and the labels
            // before asserts run.
            Player.Commands.Drag(Slot(from), Slot(to));
            game.Step(0.5f);
        }

        private static void Key(GameHarness game, KeyCode key)
        {
            // 0.3 s of frames give the key handlers time to run before the caller checks their
            // effect.
            Engine.PressKey(key);
            game.Step(0.3f);
        }

        private static string Slot(int id)
        {
            return "GamingPanel/m_Container/Slot" + id;
        }

        /// <summary>
        /// The slot's saved level and its level label agree (-1: empty, no label).
        /// </summary>
        private static void AssertSlot(int id, int level)
        {
            // TryGetValue leaves item null for an empty slot, which the assert maps to -1.
            SlotItemData item;
            DataClassHandler<PlayerInfoData>.data.GetSlotItemDatas().TryGetValue(id, out item);
            Assert.Equal(level, item == null ? -1 : item.lvlId);
            // For a piece the level label must be shown with the same number; for an empty slot it
            // must be hidden.
            Assert.Equal(level < 0 ? null : level.ToString(), Shown(Slot(id) + "/LvlBg") ? Text(Slot(id) + "/LvlBg/m_TxtLvl") : null);
        }

        private static string DataField(string json, string field)
        {
            // The four extra characters are the quotes around the name, the colon and the value's
            // opening quote; for field "ab" the value starts 6 characters past the match.
            int start = json.IndexOf("\"" + field + "\":\"") + field.Length + 4;
            // The value runs to the next quote, so this only reads string-valued fields.
            return json.Substring(start, json.IndexOf('"', start) - start);
        }
    }
}
