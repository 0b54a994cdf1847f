/*
 * Loads the credit data once when created and turns on auto-save. Its static dirty recorder is
 * shared by the credit records.
 */
using UnityEngine;

namespace Ixberex
{
	public class CreditLocalInfoMgr : DataClassHandler<CreditLocalData> 
    {
		public static EventSystem itemEventSystem = new EventSystem();
		public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

		public CreditLocalInfoMgr()
		{
			Load ();

            EnableAutoSave();
		}
	}
}
