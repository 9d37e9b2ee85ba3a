/*
 * Builds one-off HTTP requests and adds static shortcuts for common calls. CreateRequest makes a
 * WebRequest, and callers add headers with SetHeadder and a body with UploadData. OnStart then
 * registers a Runnable<string> in Client.Running under a name that includes a new GUID, runs
 * SendRequest as its coroutine and returns the runnable. The runnable receives either the response
 * text or an Exception through SetResult. Headers and body are only stored until SendRequest reads
 * them, so all setup must happen before OnStart. DownloadAssetBytes instead keys its runnable by
 * URL, so requests for a URL that already has a runnable reuse the existing one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Newtonsoft.Json;
using UnityEngine.Networking;
using ElsaFen.Execute;

namespace ElsaFen.Transport
{
    /// <summary>
    /// Shape of each entry in the JSON header list that Post and Get parse, for example
    /// [{"key":"X-Id","value":"7"}].
    /// </summary>
    class Header
    {
        public string key;
        public string value;
    }

    public class WebRequest
    {
        private string url;
        private Dictionary<string, string> headers;
        private byte[] data;
        private WebMethod method;
        private Runnable<string> runnable;

        internal WebRequest(string url, WebMethod method)
        {
            this.url = url;
            this.method = method;
            data = Array.Empty<byte>();
            headers = new Dictionary<string, string>();
        }

        public Runnable<string> OnStart()
        {
            // The GUID makes every call create a new runnable, even for the same method and URL.
            Client.Running.TryGetOrCreate($"[WEB {method}]{url} {Guid.NewGuid()}", out runnable);
            runnable.Execute(SendRequest);
            return runnable;
        }

        private IEnumerator SendRequest()
        {
            // For POST and PUT, the body built from the string here is later replaced by the raw
            // bytes in data.
            using var request = method switch
            {
                WebMethod.POST => UnityWebRequest.PostWwwForm(url, Encoding.UTF8.GetString(data)),
                WebMethod.GET => UnityWebRequest.Get(url),
                WebMethod.PUT => UnityWebRequest.Put(url, Encoding.UTF8.GetString(data)),
                WebMethod.DELETE => new UnityWebRequest(url, UnityWebRequest.kHttpVerbDELETE, new DownloadHandlerBuffer(), null), // 要读取回复
                _ => null
            };

            // An unlisted method sends nothing, and the runnable gets an Exception instead.
            if (request == null)
            {
                runnable.SetResult(new Exception("unsuport method:" + method.ToString()));
                yield break;
            }

            if (headers.Count != 0)
            {
                foreach (var keyValuePair in headers)
                {
                    // A header that Unity rejects is logged and skipped, so the request is still
                    // sent without it.
                    try
                    {
                        request.SetRequestHeader(keyValuePair.Key, keyValuePair.Value);
                    }
                    catch (Exception e)
                    {
                        Client.Console.WriteLine(keyValuePair.Key, keyValuePair.Value, e);
                    }
                }
            }

            if (method == WebMethod.POST || method == WebMethod.PUT)
            {
                request.uploadHandler = new UploadHandlerRaw(data);
            }

            Client.Console.WriteLine(method, request.url, Encoding.UTF8.GetString(data));
            yield return request.SendWebRequest();
            // On failure, the Exception carries both the transport error and the server's response
            // body.
            if (!request.isDone || request.result != UnityWebRequest.Result.Success)
            {
                runnable.SetResult(new Exception(request.error + "\n" + request.downloadHandler.text));
                Client.Console.WriteError(request.error + "\n" + request.downloadHandler.text);
            }
            else
            {
                if (runnable == null)
                {
                    yield break;
                }

                Client.Console.WriteLine(request.downloadHandler.text);
                runnable.SetResult(request.downloadHandler.text);
            }
        }

        /// <summary>
        /// A repeated name throws. Because UploadData may add Content-Type, a custom Content-Type
        /// has to be set before UploadData, or this call throws.
        /// </summary>
        public WebRequest SetHeadder(string name, string value)
        {
            if (headers.ContainsKey(name))
            {
                throw new Exception("the header is already exist. key:" + name);
            }

            headers.Add(name, value);
            return this;
        }

        public WebRequest SetHeadder(Dictionary<string, string> headers)
        {
            foreach (var keyValuePair in headers)
            {
                SetHeadder(keyValuePair.Key, keyValuePair.Value);
            }

            return this;
        }

        /// <summary>
        /// Serializes the object to JSON text and then to bytes, using the ToJson and GetBytes
        /// extensions.
        /// </summary>
        public WebRequest UploadData(object data)
        {
            return UploadData(data.ToJson().GetBytes());
        }

        public WebRequest UploadData(byte[] bytes)
        {
            // Adds a JSON Content-Type only when the caller has not already set one.
            if (!headers.TryGetValue("Content-Type", out _))
            {
                headers.Add("Content-Type", "application/json");
                data = bytes;
            }

            data = bytes;
            return this;
        }
    }

    public static class WebService
    {
        /// <summary>
        /// Sends the PUT and drops the returned runnable, so its result and any failure go
        /// unobserved by the caller.
        /// </summary>
        public static void UploadData(string url, byte[] bytes)
        {
            CreateRequest(url, WebMethod.PUT).UploadData(bytes).OnStart();
        }

        public static Runnable<byte[]> DownloadAssetBytes(string url)
        {
            // When a runnable for this URL already exists, it is returned as is and no second
            // download starts.
            if (Client.Running.TryGetOrCreate(url, out Runnable<byte[]> executedBuilder))
            {
                return executedBuilder;
            }

            executedBuilder.Execute(Download);
            return executedBuilder;

            IEnumerator Download()
            {
                using var request = UnityWebRequest.Get(url);
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Client.Console.WriteLine("download failurefuly:" + url);
                    executedBuilder.SetResult(new Exception(request.error));
                    yield break;
                }

                if (executedBuilder == null)
                {
                    yield break;
                }

                Client.Console.WriteLine("download completed:" + url);
                executedBuilder.SetResult(request.downloadHandler.data);
            }
        }

        /// <summary>
        /// The header argument is a JSON array of Header objects; null or empty means no extra
        /// headers. Duplicate keys in it make SetHeadder throw.
        /// </summary>
        public static Runnable<string> Post(string url, string body, string header)
        {
            var request = CreateRequest(url, WebMethod.POST);
            if (!header.IsNullOrEmpty())
            {
                var headers = JsonConvert.DeserializeObject<List<Header>>(header);
                if (headers != null && headers.Count > 0)
                {
                    headers.ForEach(x => { request.SetHeadder(x.key, x.value); });
                }
            }

            // The body is UTF-8 encoded, and its Content-Type defaults to application/json unless
            // the header list set one.
            request.UploadData(Encoding.UTF8.GetBytes(body));
            return request.OnStart();
        }

        /// <summary>
        /// Same header handling as Post, but no body is attached.
        /// </summary>
        public static Runnable<string> Get(string url, string header)
        {
            var request = CreateRequest(url, WebMethod.GET);
            if (!header.IsNullOrEmpty())
            {
                var headers = JsonConvert.DeserializeObject<List<Header>>(header);
                if (headers != null && headers.Count > 0)
                {
                    headers.ForEach(x => { request.SetHeadder(x.key, x.value); });
                }
            }

            return request.OnStart();
        }

        [SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
        public static WebRequest CreateRequest(string url, WebMethod method)
        {
            return new WebRequest(url, method);
        }
    }
}
