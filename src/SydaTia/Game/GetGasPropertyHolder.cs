using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Gas, paid on the device once the ad was watched.
    /// </summary>
    public class GetGasPropertyHolder : IGetPropertyHolder
    {
        public BigInteger reward;

        public void OnDouble()
        {
            PlayerInfoMgr.AddGas(reward);
        }
    }
}
