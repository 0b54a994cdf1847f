// Stand-in of Proyecto26 RestClient's ResponseHelper: the reply to one request.
using UnityEngine.Networking;

namespace Proyecto26
{
    public class ResponseHelper
    {
        public ResponseHelper(UnityWebRequest request)
        {
            Request = request;
            // Copied at construction, unlike Proyecto26, which reads Request on each access.
            StatusCode = request.responseCode;
            Error = request.error;
            Data = request.downloadHandler.data;
            Text = request.downloadHandler.text;
        }

        public UnityWebRequest Request { get; private set; }
        public long StatusCode { get; private set; }
        public string Error { get; private set; }
        public byte[] Data { get; private set; }
        public string Text { get; private set; }
    }
}
