/*
 * Runs the client's start chain from its first scene against HTTP servers started in the same
 * process, then checks what the message box says and what follows. The cases are a full download
 * into the shooter game, a forced quit when a newer version is published, and a failure reply
 * shown as a toast. StartServers points the client's web api and asset addresses at those servers
 * before the scene opens. Dispose clears the view and the Startup object so the next test runs the
 * chain afresh.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using ElsaFen;
using ElsaFen.Resource;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>The start chain against the stand-in servers, run in-process on a free port.</summary>
    public class StartChainTests : IDisposable
    {
        private Servers.HttpServer servers;

        public void Dispose()
        {
            // servers is null in the failure test, which uses a listener of its own.
            servers?.Dispose();
            Client.Window.ClearView();
            // Destroy takes effect at the end of the frame, hence the frame run after it.
            UnityEngine.Object.Destroy(GameObject.Find("Startup"));
            Player.Frames(1);
        }

        private void StartServers(string version)
        {
            int port = Player.FreePort();
            string root = Servers.Program.RepoRoot();
            Servers.Settings settings = Servers.Settings.Read(root);
            // Both addresses share one free port: the api under /api/ and the assets under
            // /assets.
            settings.WebApi = $"http://127.0.0.1:{port}/api/";
            settings.AssetsUrl = $"http://127.0.0.1:{port}/assets";
            string data = Path.GetTempFileName();
            // The platform data is a one-entry JSON array for platform 2, carrying the published
            // version and the address new packages are downloaded from.
            File.WriteAllText(data, $"[{{\"platformid\":2,\"versions\":\"{version}\",\"Downloadaddress\":\"http://127.0.0.1:{port}/download/\"}}]");
            servers = Servers.Program.StartHttp(root, settings, data);
            // The client reads its addresses from AppConfig, so the webapi entry and the asset
            // source that is switched on are pointed at the same port.
            AppConfig.instance.addressOptions.addressDatas.Find(x => x.name == "webapi").address = settings.WebApi;
            AppConfig.instance.hotfixOptions.AssetsUrl.Find(x => x.isOn).address = settings.AssetsUrl;
        }

        private static string MsgBoxText()
        {
            // Null while no MsgBox clone exists, so RunUntil can poll it; the text comes from the
            // object named info.
            return GameObject.Find("MsgBox(Clone)") == null ? null : GameObject.Find("info").GetComponent<TMP_Text>().text;
        }

        [Fact]
        public void FirstStartUpdatesIntoTheStoreAndEntersShooterThenNoUpdateIsNeeded()
        {
            // Publishing the client's own version means no new package is asked for, only the
            // asset update.
            StartServers(Application.version);
            // A new bucket name on each run makes this a first start.
            AppConfig.instance.gameOptions.bucket_name = "test-" + Guid.NewGuid().ToString("N");
            Host.Program.OpenFirstScene();
            Player.RunUntil(() => MsgBoxText() != null);
            Assert.StartsWith("Detected 0.", MsgBoxText());
            GameObject.Find("btn_entry").GetComponent<Button>().onClick.Invoke();
            // MonoSingleton appears once the game has been entered; 30 is the limit for the
            // download and load.
            Player.RunUntil(() => GameObject.Find("MonoSingleton") != null, 30);
            Assert.True(Client.File.Exists("main"));
            Assert.Contains("SHOOTER.dll.bytes", Encoding.UTF8.GetString(Client.File.ReadData(AppConfig.GetModuleFileListName("main"))));
            Assert.NotNull(GameObject.Find("UIRoot"));
            // While the game is loaded there is no main camera; unloading it brings one back.
            Assert.Null(Camera.main);
            Client.Game.UnloadSubGame();
            Assert.NotNull(Camera.main);

            Player.Frames(30);
            CheckUpdateRunnable again = Client.Resource.CheckUpdateAssetList("main");
            Player.RunUntil(() => again.state == ElsaFen.Interface.RunState.Completed);
            // With the file list just written, a second check finds nothing to update.
            Assert.False(again.EnsureNeedUpdateAssets());
            Player.Frames(30);
            // Overwriting the module's file list with other bytes makes the next check want an
            // update again.
            Client.File.WriterData(AppConfig.GetModuleFileListName("main"), Encoding.UTF8.GetBytes("damaged"));
            CheckUpdateRunnable damaged = Client.Resource.CheckUpdateAssetList("main");
            Player.RunUntil(() => damaged.state == ElsaFen.Interface.RunState.Completed);
            Assert.True(damaged.EnsureNeedUpdateAssets());
            ShooterHallTests.LeaveShooter(); // SHOOTER's UI and its message handlers outlive UnloadSubGame: the next test finds none
        }

        [Fact]
        public void ANewerVersionAsksForTheNewPackageAndQuits()
        {
            // A published version above the client's own.
            StartServers("9.9.9");
            Host.Program.OpenFirstScene();
            Player.RunUntil(() => MsgBoxText() != null);
            Assert.StartsWith("There is an update to the game", MsgBoxText());
            GameObject.Find("btn_entry").GetComponent<Button>().onClick.Invoke();
            // Entering ends in a quit request rather than a scene change.
            Player.RunUntil(() => EngineLoop.quitRequested);
        }

        [Fact]
        public void AFailureStatusIsToastedAndTheCheckFails()
        {
            int port = Player.FreePort();
            AppConfig.instance.addressOptions.addressDatas.Find(x => x.name == "webapi").address = $"http://127.0.0.1:{port}/api/";
            using HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
            listener.Start();
            // The listener answers only the first request, with status 500 inside the JSON body;
            // the HTTP status itself stays the listener's default 200.
            Task.Run(async () =>
            {
                HttpListenerContext context = await listener.GetContextAsync();
                byte[] body = Encoding.UTF8.GetBytes("{\"status\":500,\"message\":\"Under maintenance\"}");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            Host.Program.OpenFirstScene();
            Player.RunUntil(() => MsgBoxText() != null);
            // The box text starts with a space, as given; the server's message appears in the
            // object named Text (TMP).
            Assert.Equal(" Version check failed. Please try again!", MsgBoxText());
            Assert.Equal("Under maintenance", GameObject.Find("Text (TMP)").GetComponent<TMP_Text>().text);
        }
    }
}
