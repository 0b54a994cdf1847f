/*
 * Holds the wheel and time activity data as one saved object whose changes are recorded by the
 * activity manager's shared dirty recorder. A fresh save builds both parts empty and marks the
 * data dirty; after a load both parts are told the load is done.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Saved state of the activities: the wheel activity and the time (rocket) activity.
    /// </summary>
    public class ActivityData : IDataClass
    {
        public WheelActivityData wheelActivityData;
        public TimeActivityData timeActivityData;

        public ActivityData()
        {
            SetDirtyRecorder(ActivityDataMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            wheelActivityData = new WheelActivityData();
            wheelActivityData.InitWithEmptyData();
            timeActivityData = new TimeActivityData();
            timeActivityData.InitWithEmptyData();
            SetDataDirty();
        }

        public override void OnDataLoadFinish()
        {
            // Both parts must exist after a load, as InitWithEmptyData or the loaded data would
            // have set them.
            wheelActivityData.OnDataLoadFinish();
            timeActivityData.OnDataLoadFinish();
        }
    }
}
