/*
 * Loads, holds and saves one data object per T, because each closed generic type gets its own
 * static s_Data. Load must run before data is read: it parses the saved JSON or builds empty data,
 * then calls OnDataLoadFinish in both cases.
 */
using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Keeps one data class as JSON in PlayerPrefs under the class name. With auto save on, the
    /// data is saved at the end of every frame in which it was marked dirty.
    /// </summary>
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        private static T s_Data;

        /// <summary>
        /// Runs once per T before first use; the JsonMapper registrations are global, so each T
        /// repeats them. Floats are written as doubles and read back from double or int numbers, so
        /// a JSON 2 gives 2f.
        /// </summary>
        static DataClassHandler()
        {
            JsonMapper.RegisterExporter<EInt>((v, w) => w.Write((int)v));
            JsonMapper.RegisterImporter<int, EInt>(v => v);
            JsonMapper.RegisterExporter<float>((v, w) => w.Write((double)v));
            JsonMapper.RegisterImporter<double, float>(v => (float)v);
            JsonMapper.RegisterImporter<int, float>(v => v);
        }

        public static T data
        {
            get { return s_Data; }
        }

        private static string saveKey
        {
            // Type.Name has no namespace; renaming the class moves its save to a new key, and the
            // old key is no longer read.
            get { return typeof(T).Name; }
        }

        public static void Save()
        {
            if (s_Data == null)
            {
                return;
            }
            if (s_Data.recorder != null)
            {
                s_Data.recorder.ClearDirty();
            }
            PlayerPrefs.SetString(saveKey, JsonMapper.ToJson(s_Data));
        }

        protected void Load()
        {
            string json = PlayerPrefs.GetString(saveKey, "");
            if (string.IsNullOrEmpty(json))
            {
                s_Data = new T();
                s_Data.InitWithEmptyData();
            }
            else
            {
                s_Data = JsonMapper.ToObject<T>(json);
            }
            s_Data.OnDataLoadFinish();
        }

        protected void EnableAutoSave()
        {
            TMonoSingleton<AppLoopMgr>.S.onLateUpdate += AutoSave;
        }

        private static void AutoSave()
        {
            if (s_Data != null && s_Data.recorder != null && s_Data.recorder.isDirty)
            {
                Save();
            }
        }
    }
}
