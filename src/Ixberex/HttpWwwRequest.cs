/*
 * Each request runs as a coroutine, and its callback is called once, after the request completes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Ixberex
{
    /// <summary>
    /// Plain GET requests run as coroutines on the Timer's object. The callback gets the request
    /// (or the texture) on success and null on failure.
    /// </summary>
    public class HttpWwwRequest : TSingleton<HttpWwwRequest>
    {
        public void Get(string url, Action<UnityWebRequest> callback)
        {
            // The coroutine runs on the Timer singleton, so it advances only while that object is
            // active.
            TMonoSingleton<Timer>.S.StartCoroutine(DoGet(url, callback));
        }

        public void GetTexture(string url, Action<Texture2D> callback)
        {
            Get(url, request =>
            {
                Texture2D tex = null;
                if (null != request)
                {
                    // The 2x2 size is only a starting point; LoadImage resizes the texture to the
                    // decoded image.
                    tex = new Texture2D(2, 2);
                    // Data that does not decode as an image also gives null, just like a failed
                    // request.
                    if (!tex.LoadImage(request.downloadHandler.data))
                    {
                        tex = null;
                    }
                }
                if (null != callback)
                {
                    callback(tex);
                }
            });
        }

        IEnumerator DoGet(string url, Action<UnityWebRequest> callback)
        {
            // The request is disposed when the callback returns, so callers must read its data
            // inside the callback.
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                // Success is judged only by an empty error string.
                bool ok = string.IsNullOrEmpty(request.error);
                if (!ok)
                {
                    Log.e(url + " >>> " + request.error);
                }
                if (null != callback)
                {
                    callback(ok ? request : null);
                }
            }
        }
    }
}
