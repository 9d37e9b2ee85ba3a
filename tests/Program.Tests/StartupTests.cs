/*
 * Checks two steps of the client's startup: opening the first scene registers the world update and
 * posts the version check, and a hotfix assembly that fails to load raises an error box.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using ElsaFen;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartRegistersTheWorldUpdateAndSendsTheVersionCheck()
        {
            int port = Player.FreePort();
            AppConfig.instance.addressOptions.addressDatas.Find(x => x.name == "webapi").address = $"http://127.0.0.1:{port}/api/";
            using HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
            listener.Start();
            // The request is awaited before the scene opens, so the client's first POST is caught.
            Task<HttpListenerContext> request = listener.GetContextAsync();

            Host.Program.OpenFirstScene();
            // Frames run until the client's request reaches the listener.
            Player.RunUntil(() => request.IsCompleted);

            HttpListenerRequest received = request.Result.Request;
            Assert.Equal("POST", received.HttpMethod);
            Assert.Equal("/api/getplatformversion", received.Url.AbsolutePath);
            Assert.Equal("{\"platform\":\"0\"}", new StreamReader(received.InputStream).ReadToEnd());
            // Closing the response lets the client's request complete.
            request.Result.Response.Close();

            UnityHandler handler = GameObject.Find("UnityHandler").GetComponent<UnityHandler>();
            // updates is private and is read through reflection, so the world update can be found
            // by its method name.
            var updates = (System.Collections.Generic.List<Action>)typeof(UnityHandler).GetField("updates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            Assert.Contains(updates, u => u.Method.Name == "OnUpdateWorld");
        }

        [Fact]
        public void AHotfixAssemblyThatFailsToLoadIsReported()
        {
            Player.Initialize();
            GameObject go = new GameObject("LoadAssembly");
            // The object stays inactive, so the component's Awake and Start do not run;
            // Client.Tools drives LoadAssembly instead.
            go.SetActive(false);
            Client.Tools.StartCoroutine(go.AddComponent<ElsaFen.Game.Startup>().LoadAssembly("SHOOTER"));
            Player.RunUntil(() => GameObject.Find("MsgBox(Clone)") != null);
            Assert.Equal("Loading Game Fail", GameObject.Find("info").GetComponent<TMPro.TMP_Text>().text);
            // The error box and the object are cleared for the next test.
            Client.Window.ClearView();
            UnityEngine.Object.Destroy(go);
        }
    }
}
