using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The points for first reaching a piece level: the server doubles the mission's record.
    /// </summary>
    public class GetItemPropertyHolder : IGetPropertyHolder
    {
        public BigInteger reward;
        public string missionId;
        public string recordId;
        public string icon;

        public void OnDouble()
        {
            TSingleton<CreditServerMgr>.S.MissionSubmitMultple(missionId, recordId);
        }
    }
}
