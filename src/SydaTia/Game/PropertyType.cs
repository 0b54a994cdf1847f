namespace SydaTia.Game
{
    /// <summary>
    /// GetPropertyPanel indexes its icons by this value.
    /// </summary>
    public enum PropertyType
    {
        Coin,
        Item,
        Gas,
    }
}
