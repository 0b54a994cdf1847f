/*
 * Loads the GameInfoData with auto-save when constructed. It owns the static recorder that
 * GameInfoData and CreditServerStoreData flag their changes into.
 */
using Ixberex;

namespace SydaTia.Game
{
	public class GameInfoDataMgr : DataClassHandler<GameInfoData>
    {
		public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();


		public GameInfoDataMgr()
		{
            Load();
            EnableAutoSave();
        }

        public static void SetLastPlayTime(string time)
        {
            // Only a later time is kept. An older or equal value, compared as parsed longs, is
            // ignored and marks nothing dirty.
            if (long.Parse(time) > long.Parse(data.lastPlayTimeString))
            {
                data.lastPlayTimeString = time;
                data.SetDataDirty();
            }
        }
    }
}
