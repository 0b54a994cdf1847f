namespace Ixberex
{
    /// <summary>
    /// The checks a task recorder runs; the task tables name them by these names.
    /// </summary>
    public enum CreditTaskType
    {
        None = 0,
        CheckSign,
        CheckBuyCount,
        CheckPlayCount,
        CheckPlayTime,
    }
}
