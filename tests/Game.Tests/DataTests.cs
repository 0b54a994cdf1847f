using Ixberex;
using SydaTia.Game;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Data changed in one run is saved at the end of the frame and loaded by the next run.
        /// </summary>
        [Fact]
        public void DataClassesAreSavedAndLoadedBack()
        {
            string dir = GameHarness.NewDataDir();
            Isolated.Run(typeof(DataTests), nameof(ChangeBody), dir);
            Isolated.Run(typeof(DataTests), nameof(CheckBody), dir);
        }

        private static void ChangeBody(string dir)
        {
            GameHarness game = new GameHarness(dir);
            game.StepUntil(() => game.Panel<CreditLoginPanel>() != null, "the login screen");
            GameInfoDataMgr.SetLastPlayTime("1700000000000");
            Assert.True(PlayerInfoMgr.AddGas(77));
            game.Step(0.1f);
        }

        private static void CheckBody(string dir)
        {
            GameHarness game = new GameHarness(dir);
            game.StepUntil(() => game.Panel<CreditLoginPanel>() != null, "the login screen");
            Assert.Equal("1700000000000", DataClassHandler<GameInfoData>.data.lastPlayTimeString);
            Assert.Equal(new BigInteger(TDCreditConstTable.GetKeyStr(CreditDefine.INIT_GAS)) + 77, PlayerInfoMgr.GetGasCount());
        }
    }
}
