/*
 * Polls debug keyboard shortcuts and back-key tracking on each late update. OnComAwake builds a
 * KeyCodeTracker and a KeyboardInputter and maps F1 to F6 onto handlers; OnComLateUpdate then
 * advances both. The handlers raise the first slot item above the max level, query the credit
 * server for user data or activity status and log the replies, or add gas. F6 has no action.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class InputModule : AbstractModule
    {
        private IInputter m_KeyboardInputter;
        private KeyCodeTracker m_KeyCodeTracker;
        public override void OnComLateUpdate(float dt)
        {
            // Both objects are created in OnComAwake, so this relies on awake having run before
            // the first late update.
            m_KeyboardInputter.LateUpdate();
            m_KeyCodeTracker.LateUpdate();
        }

        protected override void OnComAwake()
        {
            m_KeyCodeTracker = new KeyCodeTracker();
            //第二次返回键时的处理
            m_KeyCodeTracker.SetDefaultProcessListener(ShowBackKeydownTips);
            m_KeyboardInputter = new KeyboardInputter();
            // Only the third argument, the handler, is supplied; the second is left null for every
            // key.
            m_KeyboardInputter.RegisterKeyCodeMonitor(KeyCode.F1, null, OnClickF1);
            m_KeyboardInputter.RegisterKeyCodeMonitor(KeyCode.F2, null, OnClickF2);
            m_KeyboardInputter.RegisterKeyCodeMonitor(KeyCode.F3, null, OnClickF3);
            m_KeyboardInputter.RegisterKeyCodeMonitor(KeyCode.F4, null, OnClickF4);
            m_KeyboardInputter.RegisterKeyCodeMonitor(KeyCode.F5, null, OnClickF5);
            m_KeyboardInputter.RegisterKeyCodeMonitor(KeyCode.F6, null, OnClickF6);
        }

        private void ShowBackKeydownTips()
        {

        }

        void OnClickF1()
        {
            PlayerInfoData playerInfoData = DataClassHandler<PlayerInfoData>.data;

            // Slot 0 is set one level above maxLevel, e.g. maxLevel 30 gives 31.
            playerInfoData.SetSlotItemData(0, (int)playerInfoData.maxLevel+1, true);
        }

        void OnClickF2()
        {
            TSingleton<CreditServerMgr>.S.RetrieveUserData(data =>
            {
                Log.e("data  = " + data.code);
                Log.e("data  = " + data.msg);
                Log.e("data  = " + data.data.key);
                Log.e("data  = " + data.data.value);
            });
        }

        void OnClickF3()
        {
            TSingleton<CreditServerMgr>.S.HandleActivityStatus("TestActivity", data =>
            {
                Log.e("  " + data.data.rest_claim_number);
                Log.e("  " + data.data.name);
                Log.e("  " + data.data.rest_collect_number);
                Log.e("  " + data.data.id);
                Log.e("  " + data.data.max_claim_number);
                Log.e("  " + data.data.max_collect_number);
            });
        }
        void OnClickF4()
        {
            // Two activity ids go in one comma-separated string; the callback reads index 1, so it
            // needs at least two entries back.
            TSingleton<CreditServerMgr>.S.HandleActivitysStatus("2019Y11M28_Bluetooth_5,2019Y11M28_Backpack_4", data =>
            {
                Log.e("  " + data.data.Length);
                Log.e("  " + data.data[1].max_collect_number);
            });
        }
        void OnClickF5()
        {
            TSingleton<TipsMgr>.S.WaitingOpen();
            // The amount is 10^21, beyond the range of long (about 9.2×10^18), so it is built from
            // a decimal string.
            PlayerInfoMgr.AddGas(new BigInteger("1000000000000000000000"));
        }
        private void OnClickF6()
        {
        }

        private void OnSceneLoadResult(string sceneName, bool result)
        {
            Log.i("SceneLoad:" + sceneName + " " + result.ToString());
        }

    }
}
