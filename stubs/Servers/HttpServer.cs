// Stand-in servers: a small HTTP server (HttpListener) that hands each request to the handler whose address prefix it starts with.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
    public sealed class HttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string prefix, Func<HttpListenerRequest, (int status, byte[] body)> handler)> routes = new List<(string, Func<HttpListenerRequest, (int, byte[])>)>();

        public void Route(string prefix, Func<HttpListenerRequest, (int status, byte[] body)> handler)
        {
            Uri uri = new Uri(prefix);
            string root = $"{uri.Scheme}://{uri.Host}:{uri.Port}/";
            if (!listener.Prefixes.Contains(root))
            {
                listener.Prefixes.Add(root);
            }
            routes.Add((uri.AbsolutePath, handler));
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                (int status, byte[] body) reply = (404, Encoding.UTF8.GetBytes("not found"));
                try
                {
                    foreach (var route in routes)
                    {
                        if (context.Request.Url.AbsolutePath.StartsWith(route.prefix))
                        {
                            reply = route.handler(context.Request);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    reply = (500, Encoding.UTF8.GetBytes(ex.Message));
                }
                Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} -> {reply.status}");
                context.Response.StatusCode = reply.status;
                context.Response.ContentLength64 = reply.body.Length;
                context.Response.OutputStream.Write(reply.body, 0, reply.body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
