/*
 * Uploads files through a server that hands out upload links. UploadApi builds the requests: a
 * JSON POST that creates an upload record, a PUT of the file bytes to the link and headers from
 * the create response, a delete POST and a done POST. UploadFileList queues UploadHandle jobs.
 * After OnStart, a coroutine polls CheckCompletion every frame; each poll starts at most one
 * queued job and reports overall progress. completionEvent is raised once both the queue and the
 * worker list are empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElsaFen.Execute;

namespace ElsaFen.Transport
{

    internal class UploadApi
    {
        private const string create = "avatar/resource/v1/matter/create/";

        private const string delete = "avatar/resource/v1/matter/delete/";

        private const string done = "avatar/resource/v1/matter/done?name=#name";

        /// <summary>
        /// Every JSON call sends the token as Authorization plus userid and pid headers. The JSON
        /// text goes out as UTF-8 bytes, and the response is buffered so callers can read its text.
        /// </summary>
        private static UnityWebRequest PostJson(string url, string uid, string pid, string token, string json)
        {
            UnityWebRequest req = new UnityWebRequest(url, "POST");
            
            req.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
            req.SetRequestHeader("Authorization", token);
            req.SetRequestHeader("userid", uid);
            req.SetRequestHeader("pid", pid);
            
            req.downloadHandler =new DownloadHandlerBuffer();
            req.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));

            return req;

        }
        
        public static UnityWebRequest RequestCreate(UploadConfig config, string fileName, string md5, int size)
        {
            // Serializes to an object with name, hash, size and content_type fields; the anonymous
            // member size takes its name from the parameter.
            var fileForms = new 
            {
                name = fileName,
                hash = md5,
                size,
                content_type = "application/octet-stream"
            };
            // The endpoint path is appended directly to config.url, with no separator added in
            // between.
            return PostJson(config.url + create, config.name, config.pid, config.token, JsonConvert.SerializeObject(fileForms));
        }

        public static UnityWebRequest RequestDelete(UploadConfig config, string md5, string fileName)
        {
            var deleteForms = new
            {
                owner_id = config.sid,
                project_id = config.pid,
                name = fileName,
                hash = md5
            };

            return PostJson(config.url + delete, config.name, config.pid, config.token, JsonConvert.SerializeObject(deleteForms));
        }
        
        /// <summary>
        /// Expects a create response of the form {"data": {"up_link": ..., "headers": {...}}}. It
        /// returns null when "data" is missing, or after logging the exception when any parsing
        /// step throws.
        /// </summary>
        public static UnityWebRequest RequestUpload(string content, byte[] fileBytes)
        {
            
            try
            {
                var jobj = JObject.Parse(content);
                if (!jobj.ContainsKey("data"))
                {
                    return null;
                }

                var jsonToken = jobj["data"];
                var url = jsonToken["up_link"].ToString();
                var jarray = jsonToken["headers"];

                
                var req = UnityWebRequest.Put(url, fileBytes);
                
                // Each header entry maps a name to an array of values, and only the first value of
                // each is sent.
                foreach (var jToken in jarray)
                {
                    var prop = jToken.ToObject<JProperty>();
                    var value = prop.Value[0].ToString();
                    var name = prop.Name;
                    req.SetRequestHeader(name, value);
                }
                Client.Console.WriteLine(url);
                return req;
            }
            catch (Exception ex)
            {
                Client.Console.WriteError(ex);
            }

            return null;
        }

        public static UnityWebRequest RequestDone(UploadConfig config, string fileName)
        {
            // The file name replaces the #name placeholder in the query string, and the body is
            // empty.
            return PostJson(config.url + done.Replace("#name", fileName), config.name, config.pid, config.token, "");

            
        }
    }

    /// <summary>
    /// 上传管理
    /// </summary>
    public class UploadFileList
    {
        /// <summary>
        /// Total number of files queued by Upload. It is a float so that the progress division in
        /// CheckCompletion yields a fraction.
        /// </summary>
        private float uploadCount;
        private int completionCount;
        public event Action completionEvent;
        public event Action<float> progressEvent;
        public List<UploadHandle> worker = new List<UploadHandle>();
        public Queue<UploadHandle> waiting = new Queue<UploadHandle>();

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="config"></param>
        /// <param name="filePath"></param>
        public void Upload(UploadConfig config, string filePath)
        {
            // Null or empty paths are ignored and are not counted.
            if (filePath == null || filePath.Length == 0)
            {
                return;
            }
            uploadCount++;
            waiting.Enqueue(new UploadHandle(filePath, config));

        }

        /// <summary>
        /// 开始上传
        /// </summary>
        public void OnStart()
        {
            Client.Tools.StartCoroutine(OnStartup());
        }

        IEnumerator OnStartup()
        {
            // WaitUntil calls CheckCompletion once per frame, and those calls do the scheduling,
            // so this wait is also what drives the uploads.
            yield return new UnityEngine.WaitUntil(CheckCompletion);
            if (completionEvent != null)
            {
                completionEvent?.Invoke();
                // The event is cleared after it is raised, so its handlers run at most once.
                completionEvent = null;
            }

        }

        IEnumerator UploadHandler(UploadHandle upload)
        {

            yield return upload.OnStart();

            if (upload.state == UploadState.Failurefuly)
            {
                // A job that TryUpload still allows goes back into the queue for CheckCompletion
                // to pick up. Otherwise it is logged and dropped without raising completionCount.
                if (upload.TryUpload())
                {
                    Client.Console.WriteLine("重试：" + upload.filePath);
                    waiting.Enqueue(upload);
                }
                else
                {
                    UnityEngine.Debug.LogError("资源上传错误:" + upload.filePath);

                }

            }
            else
            {
                completionCount++;
            }

            worker.Remove(upload);
        }

        bool CheckCompletion()
        {
            var completed = waiting.Count == 0 && worker.Count == 0;

            if (!completed)
            {
                if (waiting.Count > 0)
                {
                    // Only one job starts per poll, so ten queued files need at least ten frames
                    // before all of them have started.
                    if (waiting.TryDequeue(out UploadHandle up))
                    {
                        worker.Add(up);
                        Client.Tools.StartCoroutine(UploadHandler(up));

                    }
                }

                // E.g. four files queued, one done and one running at 0.5 give (0.5 + 1) / 4 =
                // 0.375.
                var progres = (worker.Sum(x => { return x.progres; }) + completionCount) / uploadCount;
                progressEvent?.Invoke(progres);
            }
            return completed;

        }
    }




}
