/*
 * Downloads one file over HTTP with Unity's UnityWebRequest, retrying on failure, and writes the
 * received bytes to local storage together with the given version and checksum. A caller builds a
 * context from a raw URL, or from a package whose URL comes from the hotfix asset path, and then
 * runs the Start coroutine. While it runs, state goes from None to Process and ends at Completed
 * or Failure, and progress can be polled at any time.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine.Networking;
using ElsaFen.Resource;

namespace ElsaFen.Transport
{

    /// <summary>
    /// 下载上下文
    /// </summary>
    public class DownloadContext
    {
        /// <summary>
        /// 下载地址
        /// </summary>
        public string url;
        /// <summary>
        /// 耐久名称
        /// </summary>
        public string name;
        /// <summary>
        /// 通道数据
        /// </summary>
        public byte[] bytes;
        /// <summary>
        /// 重试次数
        /// </summary>
        private int retryCount;
        /// <summary>
        /// 版本
        /// </summary>
        private uint version;
        /// <summary>
        /// 校验码
        /// </summary>
        private uint crc;
        /// <summary>
        /// 状态
        /// </summary>
        public DownloadState state;
        /// <summary>
        /// 资源包
        /// </summary>
        public PackageInfo package;
        /// <summary>
        /// 传输请求对象
        /// </summary>
        private UnityWebRequest request;

        /// <summary>
        /// 最大重试次数
        /// </summary>
        private const int MAX_RETRY_COUNT = 5;

        /// <summary>
        /// Progress of the current request, from 0 to 1. It reports 0 whenever no request exists,
        /// such as before Start or between a failed attempt and its retry.
        /// </summary>
        public float progress
        {
            get
            {
                if (request != null)
                {
                    return request.downloadProgress;
                }
                return 0f;
            }
        }
        /// <summary>
        /// 默认构造
        /// </summary>
        /// <param name="url"></param>
        /// <param name="version"></param>
        /// <param name="crc"></param>
        public DownloadContext(string url, uint version, uint crc)
        {
            this.url = url;
            this.name = Path.GetFileName(url);
            this.state = DownloadState.None;
            this.retryCount = 0;
            this.version = version;
            this.crc = crc;
        }


        internal DownloadContext(PackageInfo package) : this(AppConfig.GetHotfixAssetPath(package.name), package.version, package.crc)
        {
            this.package = package;
        }

        /// <summary>
        /// 开始请求
        /// </summary>
        /// <returns></returns>
        public IEnumerator Start()
        {
            this.state = DownloadState.Process;
            // The counter goes up once per attempt and is never reset, so with a limit of 5 there
            // are at most five attempts in total.
            this.retryCount++;
            this.request = UnityWebRequest.Get(url);
            request.timeout = 60;
            request.useHttpContinue = true;

            yield return request.SendWebRequest();

            //失败重试
            if (!request.isDone || request.result != UnityWebRequest.Result.Success)
            {
                Client.Console.WriteLine(request.error, url);
                this.state = DownloadState.Failure;
                request.Dispose();
                request = null;
                
                // retryCount already includes the attempt that just failed, so retries follow
                // attempts 1 to 4 and a fifth failure leaves state at Failure.
                if (retryCount < MAX_RETRY_COUNT)
                {
                    yield return new UnityEngine.WaitForSeconds(1);
                    // The retry nests Start inside this coroutine, so a caller yielding on it
                    // resumes only after the last attempt finishes.
                    yield return Start();
                }
                yield break;
            }

            // The downloaded data is copied into its own array because the request that holds it
            // is disposed a few lines below.
            this.bytes = new byte[request.downloadHandler.data.Length];

            Array.Copy(request.downloadHandler.data, 0, bytes, 0, request.downloadHandler.data.Length);
            Client.Console.WriteLine(request.url, request.downloadHandler.data.Length);
            Client.File.WriterData(this.name, bytes, this.version, this.crc);
            request.Dispose();
            this.state = DownloadState.Completed;
        }

    }

}
