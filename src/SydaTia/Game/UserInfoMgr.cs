/*
 * Singleton holding the current user's info, the last user-info response and a login-success flag,
 * all read and written through plain properties. GameStartCheckLogin runs CheckLogin on Android
 * and on any platform other than iPhone, and skips it on iPhone. CheckLogin returns false without
 * reading any state.
 */
using Ixberex;
using Logic;
using UnityEngine;
using DG.Tweening;
using System;
using TDev;
using DG.Tweening.Core.Easing;
namespace SydaTia.Game
{
    public class UserInfoMgr : TSingleton<UserInfoMgr>
    {
        private  bool m_IsLoginSuccess = false;

      
        private UserInfo m_CurUserInfo;
        private User_GetUserInfo.DataReceive m_CurLoginInfo;

        public override void OnSingletonInit()
        {
        }



        public UserInfo CurUserInfo
        {
            get { return m_CurUserInfo; }
            set { m_CurUserInfo = value; }
        }
        public User_GetUserInfo.DataReceive CurLoginInfo
        {
            get { return m_CurLoginInfo; }
            set { m_CurLoginInfo = value; }
        }

        /// <summary>
        /// 游戏登陆成功标志位
        /// </summary>
        public bool IsLoginSuccess {
            get { return m_IsLoginSuccess; }
            set { m_IsLoginSuccess = value;}
        }

        public void UsrGusetRegister()
        {
        }

        public void UserLogin(UserInfo userInfo, Action<bool> action = null)
        {
        }

        /// <summary>
        /// 游戏开始检查自动登陆账户信息
        /// </summary>
        public void GameStartCheckLogin()
        {
            RuntimePlatform rp = Application.platform;
            // Casting to int makes each case a numeric comparison. Android and the default case
            // both call CheckLogin and discard its result.
            switch ((int)rp)
            {
                case (int)RuntimePlatform.IPhonePlayer:
                    break;
                case (int)RuntimePlatform.Android:
                    //自动登陆信息
                    CheckLogin();
                    break;
                default:
                    //自动登陆信息
                    CheckLogin();
                    break;
            }
        }

        /// <summary>
        /// 通过本地缓存 检查是否是自动登陆
        /// </summary>
        public bool CheckLogin()
        {


            return false;
        }
    }
}
