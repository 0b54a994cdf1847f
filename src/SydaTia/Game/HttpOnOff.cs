/*
 * Decides whether the packet feature is closed. An online-version flag takes priority; otherwise
 * audit mode closes it.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class HttpOnOff : TSingleton<HttpOnOff>
    {
        private bool m_IsAuditVersion;
        private bool m_IsOnLineVersion;
        private bool m_IsClosePacket;

        public bool IsAuditVersion
        {
            set { m_IsAuditVersion = value; }
            get { return m_IsAuditVersion; }
        }

        public bool IsClosePacket()
        {
            // Checked first: when online, only m_IsClosePacket matters and audit mode is not
            // consulted. With neither flag set, the result is false.
            if (m_IsOnLineVersion)
            {
                return m_IsClosePacket;
            }
            if (m_IsAuditVersion)
                return true;

            return false;
        }

    }


}
