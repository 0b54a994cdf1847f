/*
 * Loads PartTimeData when constructed, turns on auto-save and owns the static recorder that the
 * data and its items mark dirty.
 */
using Ixberex;

namespace SydaTia.Game
{
	public class PartTimeDataMgr : DataClassHandler<PartTimeData>
	{
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

        public PartTimeDataMgr()
        {
            Load();
            EnableAutoSave();
        }
    }
}
