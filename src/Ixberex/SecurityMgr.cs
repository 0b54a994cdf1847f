using UnityEngine;

namespace Ixberex
{
    public class SecurityMgr : TSingleton<SecurityMgr>
    {
        // Checks that the app was not altered after it was built (the engine's genuine check); an altered app quits.
        public void DoSecurityChecker()
        {
            if (Application.genuineCheckAvailable && !Application.genuine)
            {
                Log.e("SecurityMgr: the application is not genuine");
                Application.Quit();
            }
        }
    }
}
