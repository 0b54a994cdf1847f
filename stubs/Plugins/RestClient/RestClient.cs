// Stand-in of Proyecto26 RestClient: sends a RequestHelper over UnityWebRequest and settles the promise inside a frame.
using System;
using System.Collections.Generic;
using System.Text;
using RSG;
using UnityEngine;
using UnityEngine.Networking;

namespace Proyecto26
{
    public static class RestClient
    {
        // Any HTTP reply resolves (the callers read StatusCode and Error); a request that gets no reply
        // (no connection, timeout) is sent again up to Retries times, RetrySecondsDelay apart on the
        // engine's real time, then rejects.
        public static IPromise<ResponseHelper> Request(RequestHelper options)
        {
            Promise<ResponseHelper> promise = new Promise<ResponseHelper>();
            Send(options, options.Retries, promise);
            return promise;
        }

        static void Send(RequestHelper options, int retriesLeft, Promise<ResponseHelper> promise)
        {
            UnityWebRequest request = new UnityWebRequest(BuildUrl(options), options.Method ?? UnityWebRequest.kHttpVerbGET);
            request.downloadHandler = new DownloadHandlerBuffer();
            if (options.BodyString != null)
            {
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(options.BodyString));
            }
            if (!string.IsNullOrEmpty(options.ContentType))
            {
                request.SetRequestHeader("Content-Type", options.ContentType);
            }
            if (options.Headers != null)
            {
                foreach (KeyValuePair<string, string> h in options.Headers)
                {
                    request.SetRequestHeader(h.Key, h.Value);
                }
            }
            if (options.Timeout.HasValue)
            {
                request.timeout = options.Timeout.Value;
            }
            request.SendWebRequest().completed += op =>
            {
                // HTTP error statuses resolve here too, while Proyecto26 treats them like
                // connection errors, retrying and then rejecting.
                if (request.result != UnityWebRequest.Result.ConnectionError)
                {
                    promise.Resolve(new ResponseHelper(request));
                }
                else if (retriesLeft > 0)
                {
                    Retry(options, retriesLeft - 1, promise);
                }
                else
                {
                    // A plain Exception carries only the error text, while Proyecto26 rejects with
                    // a RequestException that also holds the status code.
                    promise.Reject(new Exception(request.error));
                }
                request.Dispose();
            };
        }

        static void Retry(RequestHelper options, int retriesLeft, Promise<ResponseHelper> promise)
        {
            float due = Time.realtimeSinceStartup + options.RetrySecondsDelay;
            Action check = null;
            check = () =>
            {
                if (Time.realtimeSinceStartup >= due)
                {
                    Engine.onFrame -= check;
                    Send(options, retriesLeft, promise);
                }
            };
            Engine.onFrame += check;
        }

        // Every param goes into the query, empty values as "key=".
        static string BuildUrl(RequestHelper options)
        {
            if (options.Params == null || options.Params.Count == 0)
            {
                return options.Uri;
            }
            StringBuilder sb = new StringBuilder(options.Uri);
            char sep = options.Uri.Contains("?") ? '&' : '?';
            foreach (KeyValuePair<string, string> p in options.Params)
            {
                sb.Append(sep).Append(Uri.EscapeDataString(p.Key)).Append('=').Append(Uri.EscapeDataString(p.Value ?? ""));
                sep = '&';
            }
            return sb.ToString();
        }
    }
}
