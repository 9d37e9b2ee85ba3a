// Stand-in for Unity's UnityEngine.WWW (the old download class): a GET, or a POST with a body, through the stand-in's UnityWebRequest; a coroutine waits on it until done.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;
        private Texture2D _texture;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            request = postData == null
                ? UnityWebRequest.Get(url)
                : new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(postData));
            request.SendWebRequest();
        }

        public string url => request.url;
        public bool isDone => request.isDone;
        public float progress => request.downloadProgress;
        public override bool keepWaiting => !isDone;

        /// <summary>null when the download succeeded.</summary>
        public string error => isDone ? request.error : null;
        public byte[] bytes => isDone ? request.downloadHandler.data : new byte[0];
        public string text => isDone ? request.downloadHandler.text : string.Empty;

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

        public void Dispose()
        {
            request.Dispose();
        }
    }
}
