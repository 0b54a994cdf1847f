/*
 * Lists the login kinds; Wechat is its only value.
 */
namespace Ixberex
{
    public enum LoginType
    {
        Wechat,
    }
}
