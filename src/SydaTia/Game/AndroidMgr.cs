/*
 * Reads the Android device's secure-settings ID through Unity's Java bridge. It also round-trips a
 * small string dictionary through LitJson into testclass and logs whether the mapping produced an
 * object.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
	public class AndroidMgr : TSingleton<AndroidMgr> {

		public string GetAndroidID()
		{
			AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Settings.Secure.getString needs a ContentResolver, so this fetches the current
			// activity from UnityPlayer's static field and asks it for one.
			AndroidJavaObject contentResolver = javaClass.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getContentResolver", new object[0]);
			AndroidJavaClass settingsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
			return settingsSecure.CallStatic<string>("getString", contentResolver, "android_id");
		}

		public void test()
		{
			Dictionary<string, object> m_gameping = new Dictionary<string, object>();
			m_gameping.Add("test01","test01111");
			m_gameping.Add("test02","test0222");

			// The dictionary is serialized to JSON and then mapped back, so the keys test01 and
			// test02 fill the same-named public fields of testclass.
			testclass  clas = LitJson.JsonMapper.ToObject<testclass>(LitJson.JsonMapper.ToJson(m_gameping));

			Log.e(clas == null);
			if(clas != null)
				Log.e("clas.test01  =  "+clas.test01);
		}
	}

	public class testclass
	{
		public string test01;
		public string test02;
	}
}
