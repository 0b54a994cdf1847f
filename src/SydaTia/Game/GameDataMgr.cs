using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Loads the saved game data, saves it all at once, and resets the daily state on a new day.
    /// </summary>
    public class GameDataMgr : TSingleton<GameDataMgr>
    {
        private PlayerInfoMgr m_PlayerInfoMgr;
        private PartTimeDataMgr m_PartTimeDataMgr;
        private ActivityDataMgr m_ActivityDataMgr;
        private GameInfoDataMgr m_GameInfoDataMgr;

        /// <summary>
        /// GameInfoData loads last: its load checks the day and calls NewDay, which resets the
        /// daily state of the data loaded before it.
        /// </summary>
        public void Init()
        {
            m_PlayerInfoMgr = new PlayerInfoMgr();
            m_PartTimeDataMgr = new PartTimeDataMgr();
            m_ActivityDataMgr = new ActivityDataMgr();
            m_GameInfoDataMgr = new GameInfoDataMgr();
        }

        public void Save()
        {
            DataClassHandler<PlayerInfoData>.Save();
            DataClassHandler<PartTimeData>.Save();
            DataClassHandler<ActivityData>.Save();
            DataClassHandler<GameInfoData>.Save();
            DataClassHandler<CreditLocalData>.Save();
        }

        public void NewDay()
        {
            DataClassHandler<GameInfoData>.data.NewDay();
            DataClassHandler<PlayerInfoData>.data.NewDay();
            TSingleton<HttpTime>.S.NewDay();
        }
    }
}
