// Stand-in for the servers the program calls: one console program on 127.0.0.1, on the ports the project's own settings name.
// The web api and the asset server listen where 002_Client/Resources/AppConfig.json points; SHOOTER's connect/gate/game server
// on the port of 003_Assets/Bundles/main/shooter/config/platform_config_common.json.
using System;
using System.IO;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string root = RepoRoot();
            Settings settings = Settings.Read(root);
            using HttpServer http = StartHttp(root, settings, Path.Combine(AppContext.BaseDirectory, "data", "platformversion.json"));
            using GameServer game = StartGame(settings.GamePort);
            using BattleServer battle = StartBattle(game);
            Console.WriteLine("servers running; Ctrl-C stops them");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }

        /// <summary>The web api and the asset server, on the addresses of the settings (those AppConfig.json names).</summary>
        public static HttpServer StartHttp(string repoRoot, Settings settings, string versionData)
        {
            HttpServer http = new HttpServer();
            AssetServer assets = new AssetServer(repoRoot, settings, AppContext.BaseDirectory);
            http.Route(settings.WebApi, new WebApi(versionData, assets).Handle);
            http.Route(settings.AssetsUrl + "/", assets.Handle);
            http.Start();
            Console.WriteLine($"web api on {settings.WebApi}, assets on {settings.AssetsUrl}/");
            return http;
        }

        /// <summary>SHOOTER's connect server, which names itself as the gate and game server (port 0: a free port).</summary>
        public static GameServer StartGame(int port)
        {
            GameServer game = new GameServer(port);
            game.Start();
            Console.WriteLine($"game server on {GameServer.Host}:{game.Port}");
            return game;
        }

        /// <summary>SHOOTER's battle server (on free ports), where the game server sends the teams it matches.</summary>
        public static BattleServer StartBattle(GameServer game)
        {
            BattleServer battle = new BattleServer();
            battle.Start();
            game.Battle = battle;
            Console.WriteLine($"battle server on {GameServer.Host}: udp {battle.UdpPort}, tcp {battle.TcpPort}");
            return battle;
        }

        /// <summary>The checkout's root: the folder above that holds Program.sln.</summary>
        public static string RepoRoot()
        {
            for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (File.Exists(Path.Combine(dir, "Program.sln")))
                {
                    return dir;
                }
            }
            throw new DirectoryNotFoundException("Program.sln not found above " + AppContext.BaseDirectory);
        }
    }
}
