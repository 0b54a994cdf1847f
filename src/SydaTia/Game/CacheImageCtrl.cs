/*
 * Shows the current user's avatar on the Image of this GameObject, and the nickname on an optional
 * Text. It refreshes once on wake and again each time credit user info is fetched.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class CacheImageCtrl : MonoBehaviour {

		Image m_ImgHead;

        [SerializeField] Text m_VxName;
		void Awake () 
		{

			if (m_ImgHead == null) 
			{
				m_ImgHead = GetComponent<Image>();
			}

			TSingleton<EventSystem>.S.Register<CreditEventID>(CreditEventID.OnCreditUserInfoFetched, UpdateHeadImage);
			// This draws whatever avatar and nickname are already stored, before any fetch event
			// arrives. The key and arguments are ignored by the handler.
			UpdateHeadImage(0, "");
		}

		private void UpdateHeadImage(int key, params object[] parm)
		{
			// SetWechatHeadIcon does nothing when the stored avatar URL is null or empty, so the
			// Image keeps its current sprite.
			TSingleton<CacheImageMgr>.S.SetWechatHeadIcon(m_ImgHead,DataClassHandler<CreditLocalData>.data.m_Avatar);
            if(m_VxName != null)
            {
                m_VxName.text = DataClassHandler<CreditLocalData>.data.nickname;
            }
		}

	}

}
