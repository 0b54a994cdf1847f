using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Points from a mission: the server doubles the mission's record.
    /// </summary>
    public class GetCoinPropertyHolder : IGetPropertyHolder
    {
        public BigInteger reward;
        public string missionId;
        public string recordId;

        public void OnDouble()
        {
            TSingleton<CreditServerMgr>.S.MissionSubmitMultple(missionId, recordId);
        }
    }
}
