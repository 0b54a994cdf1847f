// Stand-in of Proyecto26 RestClient's RequestHelper: the options of one request.
using System.Collections.Generic;

namespace Proyecto26
{
    public class RequestHelper
    {
        public string Uri { get; set; }
        public string Method { get; set; }
        public int? Timeout { get; set; }
        public int Retries { get; set; }
        public float RetrySecondsDelay { get; set; }
        public Dictionary<string, string> Params { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public string ContentType { get; set; }
        public string BodyString { get; set; }
    }
}
