// Stand-in for the Aliyun OSS SDK's client: PutObject sends the object by HTTP PUT to <endpoint>/<bucket>/<key> and returns the server's ETag.
using System;
using System.IO;
using System.Net.Http;

namespace Aliyun.OSS.Common
{
    public class ClientConfiguration
    {
        public int ConnectionTimeout { get; set; } = -1;
    }

    public class OssException : Exception
    {
        public OssException(string errorCode, string message, string requestId, string hostId) : base(message)
        {
            ErrorCode = errorCode;
            RequestId = requestId;
            HostId = hostId;
        }

        public string ErrorCode { get; }
        public string RequestId { get; }
        public string HostId { get; }
    }
}

namespace Aliyun.OSS
{
    public class PutObjectResult
    {
        public string ETag { get; internal set; }
    }

    public class OssClient
    {
        private readonly HttpClient http;
        private readonly string endpoint;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, Common.ClientConfiguration configuration)
        {
            this.endpoint = endpoint.TrimEnd('/');
            http = new HttpClient();
            if (configuration.ConnectionTimeout > 0)
            {
                http.Timeout = TimeSpan.FromMilliseconds(configuration.ConnectionTimeout);
            }
            // The accessKeySecret is ignored and no signature is computed: this stub sends only
            // the key id, unlike the Aliyun SDK, which signs each request with the secret.
            http.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "OSS " + accessKeyId);
        }

        public PutObjectResult PutObject(string bucketName, string key, Stream content)
        {
            using (content)
            {
                HttpResponseMessage response = http.PutAsync($"{endpoint}/{bucketName}/{key}", new StreamContent(content)).GetAwaiter().GetResult();
                string requestId = response.Headers.TryGetValues("x-oss-request-id", out var ids) ? string.Join(",", ids) : string.Empty;
                if (!response.IsSuccessStatusCode)
                {
                    throw new Common.OssException(((int)response.StatusCode).ToString(), response.ReasonPhrase, requestId, endpoint);
                }
                return new PutObjectResult { ETag = response.Headers.ETag?.Tag ?? string.Empty };
            }
        }
    }
}
