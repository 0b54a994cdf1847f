namespace SydaTia.Game
{
    /// <summary>
    /// The saved piece of one board slot: its slot id and its level.
    /// </summary>
    public class SlotItemData
    {
        public int slotId;
        public int lvlId;
    }
}
