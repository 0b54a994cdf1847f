namespace Ixberex
{
    /// <summary>
    /// Start-up hook of the framework's sign system; the game's daily sign-in is CreditSignData's.
    /// </summary>
    public class SignSystem : TSingleton<SignSystem>
    {
        public void InitSignSystem()
        {
            Log.i("SignSystem: Init");
        }
    }
}
