/*
 * A singleton whose Init registers the part-time UI panels through PartTimeUIDataModule.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class PartTimeModuleMgr : TSingleton<PartTimeModuleMgr>
    {
        
        public void Init()
        {
            PartTimeUIDataModule.RegisterAllPanel();
        }
    }
}
