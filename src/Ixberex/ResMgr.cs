namespace Ixberex
{
    /// <summary>
    /// Owner of asset loading. Every asset of this build is read from Resources, so there is no
    /// bundle table to prepare at start.
    /// </summary>
    public class ResMgr : TMonoSingleton<ResMgr>
    {
        public void InitResMgr()
        {
            Log.i("ResMgr: assets load from Resources");
        }
    }
}
