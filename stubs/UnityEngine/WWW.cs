// Stand-in for Unity's UnityEngine.WWW (the old download class): a real HTTP GET (or POST with a body) through HttpClient; a coroutine waits on it until done.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly Task task;
        private byte[] _bytes = new byte[0];
        private string _error;
        private Texture2D _texture;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            task = Fetch(url, postData);
        }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        public float progress => isDone ? 1f : 0f;
        public override bool keepWaiting => !isDone;

        /// <summary>null when the download succeeded.</summary>
        public string error => isDone ? _error : null;
        public byte[] bytes => isDone ? _bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>The downloaded image (a blank placeholder of the stand-in's texture type).</summary>
        public Texture2D texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = new Texture2D(1, 1);
                    _texture.LoadImage(bytes);
                }
                return _texture;
            }
        }

        private async Task Fetch(string address, byte[] postData)
        {
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        public void Dispose()
        {
        }
    }
}
