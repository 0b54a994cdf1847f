/*
 * Base class for the remote-config handlers. It defines the response shape they deserialise and a
 * virtual Init that does nothing by default.
 */
using UnityEngine;
using Proyecto26;
using LitJson;

namespace Ixberex
{
    public class CreditRCHandler
    {
        public class RemoteConfData
        {
            public string app { get; set; }
            public string k { get; set; }
            public string ns { get; set; }
            /// <summary>
            /// Holds the configured value as a string, which each handler parses in its own way.
            /// </summary>
            public string v { get; set; }
        }

        public class RemoteConfResponse
        {
            public RemoteConfData data { get; set; }

            public string msg { get; set; }

            public bool success { get; set; }
        }

        public virtual void Init(string channelId)
        {

        }
    }
}
