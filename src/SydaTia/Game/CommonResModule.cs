/*
 * On awake, queues the default button sound on the shared ResHolder, then loads everything queued
 * synchronously.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class CommonResModule : AbstractModule
	{
		protected override void OnComAwake()
		{
			HolderCommondAudio();

            TSingleton<ResHolder>.S.loader.LoadSync();
		}


		private void HolderCommondAudio()
		{
			TSingleton<ResHolder>.S.AddRes(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON, "通用_按钮_0"));
		}
	}
}
