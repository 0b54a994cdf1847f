/*
 * Represents one draggable item, holding its level in itemId. It exposes the icon Image and the
 * SpineDropItem that DragnDropSlot uses to display it.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class DragnDropItem : MonoBehaviour
    {
        [SerializeField]
        Image m_Icon;
        [SerializeField]
        SpineDropItem m_SpineItem;

        /// <summary>
        /// Stays -1 until a slot assigns a level.
        /// </summary>
        public int m_Id = -1;

        public int itemId { get { return m_Id; } set { m_Id = value; } }

        public void SetIcon(Sprite spr)
        {
            // The Image is looked up lazily when it is not assigned. The icon is sized to its
            // sprite but given alpha 0.
            if (m_Icon == null)
            {
                m_Icon = gameObject.GetComponent<Image>();
            }
            m_Icon.sprite = spr;
            m_Icon.SetNativeSize();
            m_Icon.color = new Color(1, 1, 1, 0);
        }

        public Sprite GetIconSpr()
        {
            if(m_Icon == null)
            {
                m_Icon = gameObject.GetComponent<Image>();
            }
            return m_Icon.sprite;
        }

        public SpineDropItem GetSpineItem
        {
            get
            {
                return m_SpineItem;
            }
        }
    }
}
