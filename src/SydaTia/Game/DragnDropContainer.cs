/*
 * Manages a grid of drag-and-drop slots found among this object's children. It keeps a dictionary
 * of all slots by index and an id-sorted list of the empty ones. DragnDropSlot reports drops here
 * through CheckSlotItems and DeleteSlotItem, which move, swap, merge or recycle DragnDropItem
 * objects and mirror each change into MergeMgr. Init builds both collections and gives every slot
 * its index and this container, so it runs before the other calls.
 */
using Ixberex;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class DragnDropContainer : MonoBehaviour
    {
        [SerializeField]
        SkeletonGraphic m_MergeSpine;
        AbstractPanel m_HoldingPanel;
        DragnDropSlot[] m_Slots;

        /// <summary>
        /// Keys are the child-order indices assigned in Init. m_LstEmpties must stay in step with
        /// which slots hold no item, because isFull and PopEmptySlot read only that list.
        /// </summary>
        Dictionary<int, DragnDropSlot> m_DictAllSlots = new Dictionary<int, DragnDropSlot>();
        List<DragnDropSlot> m_LstEmpties = new List<DragnDropSlot>();

        public bool isFull { get { return m_LstEmpties.Count == 0; } }
        public Dictionary<int, DragnDropSlot> dictAllSlots { get { return m_DictAllSlots; } }

        public float dropDuration = 0.15f;

        /// <summary>
        /// Every found slot is registered under its child-order index and also listed as empty.
        /// Filling a slot afterwards therefore means taking it out of the empty list.
        /// </summary>
        public void Init()
        {
            m_Slots = transform.GetComponentsInChildren<DragnDropSlot>();

            for (int i = 0; i < m_Slots.Length; i++)
            {
                m_Slots[i].Init(i, this);
                m_DictAllSlots.Add(i, m_Slots[i]);
                m_LstEmpties.Add(m_Slots[i]);
            }

            if (GameplayMgr.m_IsCheatModule)
            {
                TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCheatRefresh, OnCheatRefresh);
            }
        }

        void OnCheatRefresh(int key, params System.Object[] param)
        {
            // The cheat payload is read as param[0] = slot index and param[1] = level, both parsed
            // from their string form. The slot keeps its current item object and only its level
            // changes.
            int slotID = int.Parse(param[0].ToString());
            int lvl = int.Parse(param[1].ToString());
            m_Slots[slotID].SetItem(m_Slots[slotID].item, lvl);
        }

        public void SetHoldingPanel(AbstractPanel panel)
        {
            m_HoldingPanel = panel;
        }

        /// <summary>
        /// 插入一个空槽位。
        /// </summary>
        public void InsertEmptySlot(DragnDropSlot slot)
        {
            // Re-sorting by id after each add keeps the lowest-numbered empty slot at the front,
            // so PopEmptySlot fills slots in index order. For example, with empties {3,5}, freeing
            // slot 1 gives {1,3,5}, and the next pop returns 1.
            if (!m_LstEmpties.Contains(slot))
            {
                m_LstEmpties.Add(slot);
                m_LstEmpties.Sort((a, b) => { return a.id.CompareTo(b.id); });
            }
        }

        /// <summary>
        /// 弹出列表最前端的空槽位。
        /// </summary>
        public DragnDropSlot PopEmptySlot()
        {
            if (m_LstEmpties.Count > 0)
            {
                var s = m_LstEmpties[0];
                m_LstEmpties.RemoveAt(0);
                return s;
            }

            return null;
        }

        /// <summary>
        /// Claims one specific slot. Returns false when that slot was not listed as empty.
        /// </summary>
        public bool PopEmptySlot(DragnDropSlot slot)
        {
            if (m_LstEmpties.Contains(slot))
            {
                m_LstEmpties.Remove(slot);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 背包内切换或合成。
        /// </summary>
        public void CheckSlotItems(DragnDropSlot src, DragnDropSlot des)
        {
            // Three cases are handled in order. An empty target takes the dragged item. Equal
            // levels with a next level available merge. Anything else swaps the two items.
            // MergeMgr is updated in every case so its data matches the slots.
            if (des.item == null)
            {
                des.SetItem(src.item, src.item.itemId);
                PopEmptySlot(des);
                src.SetItem(null, -1);
                InsertEmptySlot(src);
                TSingleton<MergeMgr>.S.SwitchItemData(src, des);
            }
            else if (src.item.itemId == des.item.itemId && src.item.itemId + 1 < TDUnlockLevelTable.count)
            {
                // The lock keeps the target out of ShowItemPopInfo and out of new presses in
                // PointerDown. It lasts until the animation's SetItem call clears it.
                des.isLocked = true;
                TSingleton<MergeMgr>.S.MergeItemData(src, des);
                // The source item is snapped onto the target. Both items then bump 60 units apart
                // and back, in a 0.15 s yoyo run twice, before the upgrade is applied.
                src.item.transform.position = des.item.transform.position;
                DOTween.Sequence()
                .Append(des.item.transform.DOLocalMove(des.item.transform.localPosition + new Vector3(60, 0, 0), 0.15f).SetLoops(2, LoopType.Yoyo))
                .Join(src.item.transform.DOLocalMove(src.item.transform.localPosition + new Vector3(-60, 0, 0), 0.15f).SetLoops(2, LoopType.Yoyo))
                .OnComplete(() =>
                {
                    // The target keeps its item object but moves one level up. The source item
                    // goes back to MergeMgr's pool, and its slot returns to the empty list.
                    des.SetItem(des.item, des.item.itemId + 1);
                    TSingleton<MergeMgr>.S.RecylePrefab(src.item, false);
                    src.SetItem(null, -1);
                    InsertEmptySlot(src);
                    m_MergeSpine.transform.position = des.transform.position;
                    m_MergeSpine.gameObject.SetActive(true);
                    // Reparenting away and straight back leaves the merge effect as the last child
                    // of this container.
                    m_MergeSpine.transform.SetParent(TMonoSingleton<GameplayMgr>.S.transform);
                    m_MergeSpine.transform.SetParent(transform);
                    m_MergeSpine.AnimationState.SetAnimation(0, "animation", false);
                });
            }
            else
            {
                DragnDropItem tmp = des.item;
                des.SetItem(src.item, src.item.itemId);
                src.SetItem(tmp, tmp.itemId);
                TSingleton<MergeMgr>.S.SwitchItemData(src, des);
            }
        }

        void MergeComplete(Spine.TrackEntry trackEntry)
        {
        }

        /// <summary>
        /// 回收对应物体
        /// </summary>
        public void DeleteSlotItem(DragnDropSlot src)
        {
            // A missing config only skips the message; the item is still removed.
            TDUpgradeItem conf = TDUpgradeItemTable.GetLvlItem(src.item.itemId);
            if (conf != null)
            {
                BigInteger b = new BigInteger(conf.priceRecycle);
                TSingleton<FloatMessage>.S.ShowMsg(string.Format("回收了{0}铜钱", BigIntToShortHelper.BigToShortString(b, "", BigIntToShortHelper.ShortType.ShortLine)));
            }

            // The item reference is taken before SetItem(null) clears the slot. This lets it be
            // handed to the pool after the slot and the MergeMgr data are cleared.
            DragnDropItem tmp = src.item;
            src.SetItem(null, -1);
            InsertEmptySlot(src);
            TSingleton<MergeMgr>.S.RemoveItemData(src);
            TSingleton<MergeMgr>.S.RecylePrefab(tmp, true);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnItemRecycle);
        }

        public Sprite FindSprite(int itemId)
        {
            var conf = TDUpgradeItemTable.GetLvlItem(itemId);
            if (conf != null)
            {
                return m_HoldingPanel.FindSprite(conf.icon, false);
            }

            return null;
        }

        public void ShowItemPopInfo()
        {
            // Each occupied, unlocked slot whose level has a config gets a pulse. The n-th such
            // item (counting from 0) waits n times a fresh random 0.1 to 0.2 s, so the third waits
            // between 0.2 and 0.4 s. When each pulse ends, that level's profit is shown as short
            // text at the slot.
            int slotInProfit = 0;

            foreach (var slot in m_DictAllSlots.Values)
            {
                if (slot.item != null && !slot.isLocked)
                {
                    var conf = TDUpgradeItemTable.GetLvlItem(slot.item.itemId);
                    if (conf != null)
                    {
                        slot.item.transform.DOScale(Vector3.one * 1.05f, 0.1f)
                            .SetLoops(2, LoopType.Yoyo).SetDelay(slotInProfit++ * RandomHelper.Range(0.1f, 0.2f))
                            .OnComplete(() => { WorldUIPanel.S.AllocateGas(slot.transform, BigIntToShortHelper.BigToShortString(new BigInteger(conf.profit), "", BigIntToShortHelper.ShortType.ShortLine)); });
                    }
                }
            }
        }
    }
}
