namespace SydaTia.Game
{
    /// <summary>
    /// The account that UserInfoMgr logs in with.
    /// </summary>
    public class UserInfo
    {
    }
}
