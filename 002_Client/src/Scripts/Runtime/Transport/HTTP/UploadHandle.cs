/*
 * Uploads one local file, either with a single OSS PutObject call or through a four-request HTTP
 * exchange built by UploadApi. The caller runs OnStart as a coroutine and watches the public state
 * and progres fields. Each OnStart reads the file again, takes its MD5 and counts one more
 * attempt. The HTTP path chains delete, create, upload and done as nested coroutines, and each
 * step runs the next only after a successful response. fileData and md5 are set in OnStart and
 * read by the later steps, and any failed step sets state to Failurefuly and ends the chain.
 */
using System;
using System.Collections;
using System.IO;
using Aliyun.OSS;
using UnityEngine.Networking;
using ElsaFen.Transport.Common;
using Client = ElsaFen.Client;

namespace ElsaFen.Transport
{
    public class UploadHandle
    {
        public string filePath;
        public UploadState state;
        /// <summary>
        /// Upload fraction from 0 to 1; it moves gradually only on the HTTP path and jumps straight
        /// to 1 when an OSS put succeeds.
        /// </summary>
        public float progres;
        /// <summary>
        /// Empty until OnStart runs, so the create request would report a length of 0 if it were
        /// sent earlier.
        /// </summary>
        private byte[] fileData = Array.Empty<byte>();
        private string md5;
        /// <summary>
        /// Attempts started, raised once per OnStart call and never reset.
        /// </summary>
        private int reCount;

        private string fileName;
        private string remotePath;
        private UploadConfig config;
        private OssClient oss;

        public UploadHandle(string path, UploadConfig config)
        {
            filePath = path;
            this.config = config;
            fileName = Path.GetFileName(filePath);
            // For example, path "C:/tmp/a.png" on platform "Android" gives "android/a.png".
            remotePath = AppConfig.GetPlatformName().ToLower() + "/" + fileName;
            // Only the OSS service gets a client; for Default, oss stays null and is never used.
            if (config.service == Service.OSS)
            {
                var conf = new Aliyun.OSS.Common.ClientConfiguration();
                conf.ConnectionTimeout = 10000;
                oss = new OssClient(config.url, config.pid, config.sid, conf);
            }
        }

        /// <summary>
        /// Returns true while fewer than five attempts have begun, so callers can use it before
        /// each retry of OnStart.
        /// </summary>
        public bool TryUpload()
        {
            return reCount < 5;
        }

        public IEnumerator OnStart()
        {
            // After more than five started attempts, the handle is marked failed without touching
            // the file.
            if (reCount > 5)
            {
                ChangeState(UploadState.Failurefuly);
                yield break;
            }

            reCount++;
            fileData = File.ReadAllBytes(filePath);
            md5 = fileData.GetMd5();
            switch (config.service)
            {
                case Service.OSS:
                    try
                    {
                        // PutObject blocks until the upload finishes, so the whole OSS upload
                        // happens within one coroutine step.
                        var result = oss.PutObject(config.name, remotePath, File.OpenRead(filePath));
                        Client.Console.WriteLineFormat("Put object:{0} succeeded", result.ETag);
                        progres = 1;
                        ChangeState(UploadState.Successfuly);
                    }
                    catch (Aliyun.OSS.Common.OssException ex)
                    {
                        Client.Console.WriteErrorFormat(
                            "Failed with error code: {0}; Error info: {1}. \nRequestID:{2}\tHostID:{3}",
                            ex.ErrorCode, ex.Message, ex.RequestId, ex.HostId);
                        ChangeState(UploadState.Failurefuly);
                    }
                    catch (Exception ex)
                    {
                        Client.Console.WriteErrorFormat("Failed with error info: {0}", ex);
                        ChangeState(UploadState.Failurefuly);
                    }

                    break;
                case Service.Default:
                    // Yielding the nested enumerator makes OnStart finish only after the whole
                    // delete, create, upload and done chain has ended.
                    yield return RequestDeleteFile();
                    break;
            }
        }

        private IEnumerator RequestDeleteFile()
        {
            // The request is disposed when this coroutine ends, and that happens only after the
            // nested create step it yields has finished.
            using var request = UploadApi.RequestDelete(config, md5, remotePath);
            yield return request.SendWebRequest();
            if (!EnsureWebRequestState(request))
            {
                ChangeState(UploadState.Failurefuly);
                yield break;
            }

            Client.Console.WriteLine("Delete Remote File:" + remotePath, request.downloadHandler.text);
            yield return OnRequestCreateFile();
        }

        private IEnumerator OnRequestCreateFile()
        {
            // Sends the remote path, MD5 and byte length; the response text becomes the content
            // argument for the upload request.
            using var request = UploadApi.RequestCreate(config, remotePath, md5, fileData.Length);
            yield return request.SendWebRequest();
            if (!EnsureWebRequestState(request))
            {
                ChangeState(UploadState.Failurefuly);
                yield break;
            }

            yield return OnStartUpload(request.downloadHandler.text, fileData);
        }

        private IEnumerator OnStartUpload(string content, byte[] bytes)
        {
            using var request = UploadApi.RequestUpload(content, bytes);
            // A null request from UploadApi counts as a failure here, before anything is sent.
            if (request == null)
            {
                ChangeState(UploadState.Failurefuly);
                yield break;
            }

            // Not yielded, so the loop below can sample uploadProgress every 0.03 seconds while
            // the transfer runs.
            request.SendWebRequest();
            while (!request.isDone)
            {
                progres = request.uploadProgress;
                yield return new UnityEngine.WaitForSeconds(0.03f);
            }

            if (!EnsureWebRequestState(request))
            {
                ChangeState(UploadState.Failurefuly);
                yield break;
            }

            progres = 1;
            yield return RequestDoneUpload();
        }

        private IEnumerator RequestDoneUpload()
        {
            using var request = UploadApi.RequestDone(config, remotePath);
            yield return request.SendWebRequest();
            if (!EnsureWebRequestState(request))
            {
                ChangeState(UploadState.Failurefuly);
                yield break;
            }

            // On the HTTP path, success is set only here, after the done request succeeds.
            ChangeState(UploadState.Successfuly);
            Client.Console.WriteLine("Upload Completion:" + filePath);
        }

        private bool EnsureWebRequestState(UnityWebRequest request)
        {
            // A null request also fails this check, because null?.result is null and so differs
            // from Success.
            if (request?.result != UnityWebRequest.Result.Success)
            {
                Client.Console.WriteError(request?.error + "\n" + request?.downloadHandler.text);
                return false;
            }

            return true;
        }

        private void ChangeState(UploadState state)
        {
            this.state = state;
        }
    }
}
