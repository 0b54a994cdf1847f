namespace SydaTia.Game
{
    /// <summary>
    /// Runs from 0 with no gaps: TipsMgr loads one pooled prefab per value.
    /// </summary>
    public enum TipsType
    {
        TxtBottom,
        Waitting,
        Back,
        Boost,
        NetCheck,
    }
}
