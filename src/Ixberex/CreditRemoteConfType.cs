/*
 * Kinds of remote config; Withdraw, the only member, is 0.
 */
namespace Ixberex
{
    public enum CreditRemoteConfType
    {
        Withdraw,
    }
}
