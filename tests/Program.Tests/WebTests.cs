/*
 * Tests the HTTP client and the upload queue against HTTP servers started in-process on a port
 * from Player.FreePort. The constructor starts the servers from the repository's settings with
 * both base URLs rewritten to that port, and writes a fixed byte array to a temporary .png file.
 * Dispose stops the servers, deletes the file and runs ten frames. Requests return Runnable<T>
 * objects that only advance while Player runs frames, so each test drives them through
 * Player.RunUntil before it reads state or result. Uploads go through UploadFileList and are
 * checked by downloading the stored bytes back from the asset server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ElsaFen;
using ElsaFen.Execute;
using ElsaFen.Interface;
using ElsaFen.Transport;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests
{
    /// <summary>Client.Web and the upload classes against the web api and asset server stand-ins, in-process on a free port.</summary>
    public class WebTests : IDisposable
    {
        private readonly Servers.HttpServer servers;
        private readonly string webapi;
        private readonly string assets;
        /// <summary>
        /// A fresh GUID gives each test instance its own file, and the file name reappears in the
        /// asset paths that the upload tests download from.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
        /// <summary>
        /// Holds zero, high and CR/LF bytes, and the tests compare them exactly after a round trip,
        /// so any text conversion along the way would show as a mismatch.
        /// </summary>
        private readonly byte[] bytes = { 0, 1, 2, 0x89, 0xff, 0xfe, 10, 13 };

        public WebTests()
        {
            int port = Player.FreePort();
            string root = Servers.Program.RepoRoot();
            Servers.Settings settings = Servers.Settings.Read(root);
            // Both base URLs are written into the settings before StartHttp, so the servers listen
            // on the port the tests call. webapi ends with a slash and assets does not, which is
            // why paths are appended without and with a leading slash.
            webapi = settings.WebApi = $"http://127.0.0.1:{port}/api/";
            assets = settings.AssetsUrl = $"http://127.0.0.1:{port}/assets";
            servers = Servers.Program.StartHttp(root, settings, Path.Combine(root, "stubs", "Servers", "data", "platformversion.json"));
            File.WriteAllBytes(file, bytes);
        }

        public void Dispose()
        {
            servers.Dispose();
            File.Delete(file);
            Player.Frames(10); // the runnables of the finished requests go
        }

        /// <summary>
        /// Runs frames until the runnable reports Completed, then returns its result even for a
        /// failed run; callers that care check EnsureExecutedSuccessful themselves.
        /// </summary>
        private static T Run<T>(Runnable<T> runnable)
        {
            Player.RunUntil(() => runnable.state == RunState.Completed);
            return runnable.result;
        }

        /// <summary>The file through UploadFileList, until its completion event.</summary>
        private UploadHandle Upload(UploadConfig config)
        {
            var upload = new UploadFileList();
            bool done = false;
            upload.completionEvent += () => done = true;
            upload.Upload(config, file);
            // The handle is peeked from the waiting queue before OnStart starts the queue, so it
            // is taken while still queued.
            UploadHandle handle = upload.waiting.Peek();
            upload.OnStart();
            // The handle comes back whatever the outcome, with 20 passed to RunUntil as its limit;
            // callers assert its state, and the failure test relies on this to see Failurefuly.
            Player.RunUntil(() => done, 20);
            return handle;
        }

        [Fact]
        public void PostGetAndPostReachTheServersWithBodyAndHeaders()
        {
            Runnable<string> version = null;
            // This overload hands the runnable to a callback, so the test waits for the variable
            // to be set rather than for a run state.
            Client.Web.POST(webapi + "getplatformversion", new { platform = "0" }, r => version = r);
            Player.RunUntil(() => version != null);
            Assert.True(version.EnsureExecutedSuccessful());
            Assert.Equal(100, (int)JObject.Parse(version.result)["status"]);

            // Headers go as a JSON array of key/value pairs in this overload; the delete below
            // passes them as a dictionary instead.
            string header = "[{\"key\":\"userid\",\"value\":\"tester\"},{\"key\":\"pid\",\"value\":\"7\"}]";
            string created = Run(Client.Web.Post(webapi + "avatar/resource/v1/matter/create/", "{\"name\":\"window/a.png\",\"hash\":\"x\",\"size\":1,\"content_type\":\"image/png\"}", header));
            // The create reply's up_link is the asset base plus /matter/ plus the requested name,
            // and its headers give the content type as an array.
            Assert.Equal(assets + "/matter/window/a.png", (string)JObject.Parse(created)["data"]["up_link"]);
            Assert.Equal("image/png", (string)JObject.Parse(created)["data"]["headers"]["Content-Type"][0]);

            Runnable<string> deleted = null;
            Client.Web.POST(webapi + "avatar/resource/v1/matter/delete/", new { name = "window/a.png" }, new Dictionary<string, string> { ["userid"] = "tester" }, r => deleted = r);
            Player.RunUntil(() => deleted != null);
            Assert.True(deleted.EnsureExecutedSuccessful());

            // A GET with the same header string; main_files.data parses as a JSON array whose
            // first entry has module main.
            Runnable<string> list = Client.Web.Get(assets + "/window/main_files.data", header);
            Assert.Equal("main", (string)JArray.Parse(Run(list))[0]["module"]);
        }

        [Fact]
        public void AnErrorStatusAndARefusedConnectionReachTheErrorPath()
        {
            // The server refuses a create with no header, yet the runnable still completes, so Run
            // returns and the failure shows only in EnsureExecutedSuccessful.
            Runnable<string> anonymous = Client.Web.Post(webapi + "avatar/resource/v1/matter/create/", "{\"name\":\"a\"}", null);
            Run(anonymous);
            Assert.False(anonymous.EnsureExecutedSuccessful());

            Runnable<string> nobody = null;
            // A newly picked free port has no listener, so the connection is refused; the callback
            // is still invoked with the failed runnable.
            Client.Web.POST($"http://127.0.0.1:{Player.FreePort()}/api/getplatformversion", new { platform = "0" }, r => nobody = r);
            Player.RunUntil(() => nobody != null);
            Assert.False(nobody.EnsureExecutedSuccessful());

            // CreateRequest builds a request that does nothing until OnStart is called.
            Runnable<string> delete = Client.Web.CreateRequest(assets + "/store/none.txt", WebMethod.DELETE).OnStart();
            Run(delete); // a DELETE the server refuses ends failed
            Assert.False(delete.EnsureExecutedSuccessful());

            HttpListener deletes = new HttpListener(); // a server that answers a DELETE: its reply is the result
            string url = $"http://127.0.0.1:{Player.FreePort()}/";
            deletes.Prefixes.Add(url);
            deletes.Start();
            // Answers exactly one request and closes the response, which ends the client's read.
            deletes.GetContextAsync().ContinueWith(t => { t.Result.Response.OutputStream.Write("gone".GetBytes()); t.Result.Response.Close(); });
            Assert.Equal("gone", Run(Client.Web.CreateRequest(url + "note", WebMethod.DELETE).OnStart()));
            deletes.Close();
        }

        [Fact]
        public void UploadDataStoresTheBytesAndDownloadDataGetsThemBack()
        {
            // UploadData sends the byte array to the store path, and DownloadData then returns the
            // same bytes.
            Runnable<string> put = Client.Web.UploadData(assets + "/store/blob.bin", bytes).OnStart();
            Run(put);
            Assert.True(put.EnsureExecutedSuccessful());
            Assert.Equal(bytes, Run(Client.Web.DownloadData(assets + "/store/blob.bin")));

            // The builder form: CreateRequest with PUT, a body from UploadData, then OnStart; a
            // GET on the same path returns that body as text.
            Run(Client.Web.CreateRequest(assets + "/store/note.txt", WebMethod.PUT).UploadData("a note".GetBytes()).OnStart());
            Assert.Equal("a note", Run(Client.Web.CreateRequest(assets + "/store/note.txt", WebMethod.GET).OnStart()));
        }

        [Fact]
        public void EachPostToOneUrlGetsItsOwnReply()
        {
            string url = webapi + "avatar/resource/v1/matter/create/", header = "[{\"key\":\"userid\",\"value\":\"tester\"}]";
            Func<string, Runnable<string>> create = name => Client.Web.Post(url, "{\"name\":\"" + name + "\",\"hash\":\"x\",\"size\":1,\"content_type\":\"image/png\"}", header);
            Func<string, string> link = reply => (string)JObject.Parse(reply)["data"]["up_link"];
            Runnable<string> first = create("first.png"), second = create("second.png");
            // both at once: each reply is read as its request completes (a completed runnable is disposed 0.1 s later)
            string[] replies = new string[2];
            // Each ??= keeps a reply once read, and the non-short-circuit & evaluates both sides
            // on every check, so the second reply is captured even while the first is still null.
            Player.RunUntil(() => (replies[0] ??= first.state == RunState.Completed ? first.result : null) != null & (replies[1] ??= second.state == RunState.Completed ? second.result : null) != null);
            Assert.Equal(assets + "/matter/first.png", link(replies[0]));
            Runnable<string> third = create("third.png");
            // The third request, sent after both others completed, still gets its own reply.
            Assert.Equal((assets + "/matter/second.png", assets + "/matter/third.png"), (link(replies[1]), link(Run(third))));
        }

        [Fact]
        public void UploadFileListUploadsThroughTheMatterService()
        {
            // With the web api as url the upload goes through the matter create endpoint, and the
            // file lands under /matter/window/ with the temporary file's name.
            UploadHandle handle = Upload(new UploadConfig { url = webapi, name = "tester", pid = "7", sid = "s", token = "t" });
            Assert.Equal(UploadState.Successfuly, handle.state);
            Assert.Equal(1f, handle.progres);
            Assert.Equal(bytes, Run(Client.Web.DownloadData(assets + "/matter/window/" + Path.GetFileName(file))));
        }

        [Fact]
        public void UploadFileListUploadsThroughTheOssClient()
        {
            // With service OSS the download path shows that name serves as the bucket, with pid
            // and sid passed as key and secret.
            UploadHandle handle = Upload(new UploadConfig { url = assets, name = "bucket", pid = "key", sid = "secret", service = Service.OSS });
            Assert.Equal(UploadState.Successfuly, handle.state);
            Assert.Equal(bytes, Run(Client.Web.DownloadData(assets + "/bucket/window/" + Path.GetFileName(file))));
        }

        [Fact]
        public void AFailedUploadRetriesAndEndsFailed()
        {
            int port = Player.FreePort();
            int requests = 0;
            using HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Counts each request on the listener's thread with Interlocked and answers it with
            // status 500.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    Interlocked.Increment(ref requests);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            });
            UploadHandle handle = Upload(new UploadConfig { url = $"http://127.0.0.1:{port}/", name = "tester" });
            Assert.Equal(UploadState.Failurefuly, handle.state);
            // Five requests reach the server: the upload is retried until it gives up and fires
            // completion in the Failurefuly state.
            Assert.Equal(5, requests);
        }
    }
}
