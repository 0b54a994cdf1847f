/*
 * Turns pointer input on one slot into drag-and-drop of its item. Pointer down lifts the item and
 * announces its recycle price, dragging makes the item follow the mouse, and release either
 * returns the item, recycles it or hands the move to the container. The slot also renders its
 * contents as a half-transparent Spine copy of the held item plus a level label. m_IsDrag and
 * m_IsLocked gate each gesture, so a release acts once per press and a locked slot cannot start a
 * drag.
 */
using DG.Tweening;
using Ixberex;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = System.Diagnostics.Debug;

namespace SydaTia.Game
{
    public class DragnDropSlot : MonoBehaviour,
        IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        Image m_ImgHasItem;

        [SerializeField]
        SkeletonGraphic m_ImgFakeItem;

        [SerializeField]
        Transform m_TrsItemSlot;

        [SerializeField]
        Text m_TxtLvl;

        /// <summary>
        /// Dragged items sit 50 units above the pointer.
        /// </summary>
        Vector3 m_MoveLocalOffset = new Vector3(0, 50f, 0);
        DragnDropItem m_Item;
        DragnDropContainer m_Container;
        SpineDropItem m_SpineItem;
        int m_Index;
        /// <summary>
        /// Set during a press and during merge or return animations. SetItem clears it, and so does
        /// the end of DoItemBack.
        /// </summary>
        bool m_IsLocked;
        bool m_IsDrag;
        public int id { get { return m_Index; } }
        public DragnDropItem item { get { return m_Item; } }
        public bool isLocked { get { return m_IsLocked; } set { m_IsLocked = value; } }

        public void Init(int id, DragnDropContainer container)
        {
            m_Index = id;
            m_Container = container;
            m_ImgFakeItem.enabled = false;
            m_ImgHasItem.enabled = false;
            m_TxtLvl.text = "";
            m_TxtLvl.transform.parent.gameObject.SetActive(false);
            m_ImgFakeItem.raycastTarget = false;
        }

        public void SetItem(DragnDropItem item, int lvlId = -1)
        {
            // Placing an item reparents it under m_TrsItemSlot and resets its transform. It then
            // stores lvlId as the item's level, rebuilds its Spine graphic and shows the same
            // asset at half alpha as the fake copy. Passing null only hides the visuals and label;
            // the old item object is left alone. In both cases the lock is cleared.
            m_Item = item;
            if (item != null)
            {
                m_SpineItem = m_Item.GetSpineItem;
                m_Item.transform.SetParent(m_TrsItemSlot);
                m_Item.gameObject.ResetTrs();
                m_Item.itemId = lvlId;
                m_SpineItem.ChangeSpineByID(lvlId);
                m_ImgHasItem.enabled = m_ImgFakeItem.enabled = true;
                m_ImgFakeItem.skeletonDataAsset = m_SpineItem.GetMySpineAsset;
                m_ImgFakeItem.Initialize(true);
                m_ImgFakeItem.AnimationState.SetAnimation(0, "2", true);
                m_ImgFakeItem.color = new Color(1,1,1,0.5f);
                m_TxtLvl.transform.parent.gameObject.SetActive(true);
                m_TxtLvl.text = lvlId.ToString();
            }
            else
            {
                m_ImgHasItem.enabled = m_ImgFakeItem.enabled = false;
                m_TxtLvl.text = "";
                m_TxtLvl.transform.parent.gameObject.SetActive(false);
            }

            m_IsLocked = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Only the object selected at pointer down follows the mouse, so a press on an empty
            // slot drags nothing.
            if (eventData.selectedObject != null)
            {
                Camera cam = TMonoSingleton<GameCamMgr>.S.gameplayCamera;
                
                    GameExtensions.ScreenPosition2UIPosition(cam, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, Input.mousePosition,
        eventData.selectedObject.transform, m_MoveLocalOffset);
                
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            PointerUp(eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            PointerDown(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            PointerUp(eventData);
        }

        void PointerUp(PointerEventData eventData)
        {
            // End-drag and pointer-up both call this method. m_IsDrag makes the second call return
            // at once, so one drop is handled only once.
            if (m_IsDrag)
            {
                m_IsDrag = false;
            }else
            {
                return;
            }
            m_TrsItemSlot.SetSiblingIndex(2);
            if (eventData.selectedObject != null)
            {

                // Releasing over nothing sends the item home. A target named btnRecycle recycles
                // it, and another slot gets CheckSlotItems. Anything else, including this same
                // slot, also sends the item home.
                if (eventData.pointerEnter == null)
                {
                    DoItemBack(eventData.selectedObject);
                }else if (eventData.pointerEnter.name == "btnRecycle")
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("pig_click_buy", "");
                    m_Container.DeleteSlotItem(this);
                }
                else
                {
                    DragnDropSlot s = eventData.pointerEnter.GetComponent<DragnDropSlot>();
                    if (s != null && s != this)
                    {
                        m_Container.CheckSlotItems(this, s);
                    }
                    else
                    {
                        DoItemBack(eventData.selectedObject);
                    }
                }

                // Clearing the selection stops OnDrag from moving the item until the next press.
                eventData.selectedObject = null;
            }

            TSingleton<Ixberex.EventSystem>.S.Send<EventID>(EventID.OnEndDrag);
        }

        void PointerDown(PointerEventData eventData)
        {
            // m_IsDrag is set before the lock check. A press on a locked slot therefore returns
            // before anything is selected, but its release still runs PointerUp.
            m_IsDrag = true;
            if (m_IsLocked) return;
            m_TrsItemSlot.SetAsLastSibling();
            m_IsLocked = true;
            if (m_Item != null)
            {
                transform.SetAsLastSibling();
                // Running tweens on the item are killed so that a pending pulse does not act on it
                // during the drag.
                m_Item.transform.DOKill();
                m_Item.transform.localScale = Vector3.one * 1.1f;
                eventData.selectedObject = m_Item.gameObject;
                eventData.selectedObject.transform.SetAsLastSibling();
                GameExtensions.ScreenPosition2UIPosition(
                TMonoSingleton<GameCamMgr>.S.gameplayCamera, 
                TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, 
                Input.mousePosition, eventData.selectedObject.transform, m_MoveLocalOffset);
            }

            // OnBeginDrag carries the recycle price as short text, or "0" when the level has no
            // config.
            if (item != null)
            {
                var conf = TDUpgradeItemTable.GetLvlItem(item.itemId);
                string price = "0";
                if (conf != null)
                {
                    price = BigIntToShortHelper.BigToShortString(new BigInteger(conf.priceRecycle), "", BigIntToShortHelper.ShortType.ShortLine);
                }

                TSingleton<Ixberex.EventSystem>.S.Send<EventID>(EventID.OnBeginDrag, price);
            }


        }

        void DoItemBack(GameObject obj)
        {
            // The item is put back under m_TrsItemSlot and tweened to scale 1 at the slot centre
            // over the container's dropDuration. The slot stays locked until the move finishes.
            transform.parent.SetAsLastSibling();
            obj.transform.SetParent(m_TrsItemSlot);
            obj.transform.DOScale(Vector3.one, m_Container.dropDuration);
            obj.transform.DOLocalMove(Vector3.zero, m_Container.dropDuration).OnComplete(() => m_IsLocked = false);
        }
    }
}
