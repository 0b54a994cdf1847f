using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Loads the saved activity data on construction, and changes are then saved automatically.
    /// </summary>
    public class ActivityDataMgr : DataClassHandler<ActivityData>
    {
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

        public ActivityDataMgr()
        {
            Load();
            EnableAutoSave();
        }

        public static WheelActivityData GetWheelActivityData()
        {
            return data.wheelActivityData;
        }

        public static TimeActivityData GetTimeActivityData()
        {
            return data.timeActivityData;
        }

        /// <summary>
        /// Counts one rocket flight of today.
        /// </summary>
        public static void AddRocketUpTimes()
        {
            data.timeActivityData.AddCount();
        }

        public static int RocketUpTimes()
        {
            return data.timeActivityData.count;
        }
    }
}
