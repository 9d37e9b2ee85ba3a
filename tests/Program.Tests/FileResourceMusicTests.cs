/*
 * Exercises the file store, resource loading, scene loading and music players of Client. The store
 * is a singleton VFSManager reading from a bucket named in AppConfig; RestartStore drops that
 * singleton so the next call reads the store from disk again, as a new app start would. Tests that
 * need a clean store switch to a unique bucket first, and Dispose puts back the bucket name and
 * VFS mode and restarts the store again. Network tests start local servers and load bundles from
 * their asset URL.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using ElsaFen;
using ElsaFen.Datable;
using ElsaFen.Execute;
using ElsaFen.Interface;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>Client.File, Client.Resource and Client.Music (issue 11).</summary>
    public class FileResourceMusicTests : IDisposable
    {
        /// <summary>
        /// The configured bucket is saved here so that Dispose can return AppConfig to it after a
        /// test switches to a unique one.
        /// </summary>
        private readonly string bucket = AppConfig.instance.gameOptions.bucket_name;
        private Servers.HttpServer servers;

        public FileResourceMusicTests()
        {
            Player.Initialize();
        }

        public void Dispose()
        {
            // Pending loads and destroys are given frames to finish before the servers stop and
            // the store is swapped back.
            Player.Frames(10);
            servers?.Dispose();
            AppConfig.instance.gameOptions.bucket_name = bucket;
            AppConfig.instance.vfsOptions.isUseVFS = true;
            RestartStore();
        }

        /// <summary>What a new start does to the store: a new VFSManager reads the store's index again.</summary>
        private static void RestartStore()
        {
            // The running manager gets the same APP_QUIT notice an app exit would send before its
            // singleton is dropped, and the later reads after a restart depend on what it wrote.
            Client.Events.Notify("APP_QUIT");
            // VFSManager is looked up by name and its Singleton type is built with
            // MakeGenericType, so the private static _instance can be set to null.
            Type manager = typeof(Client).Assembly.GetType("ElsaFen.Files.VFSManager");
            typeof(Singleton<>).MakeGenericType(manager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static void Wait<T>(Runnable<T> runnable)
        {
            Player.RunUntil(() => runnable.state == RunState.Completed, 20);
        }

        private string StartServers()
        {
            servers = Player.StartServers(out Servers.Settings settings);
            // A unique bucket gives the network tests an empty store for each run.
            AppConfig.instance.gameOptions.bucket_name = "test-" + Guid.NewGuid().ToString("N");
            RestartStore();
            // Bundles are served from a folder named after the asset server's platform.
            return $"{settings.AssetsUrl}/{Servers.AssetServer.Platform}/";
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WrittenDataIsReadBackAfterARestartInEachStoreMode(bool vfs)
        {
            // Each mode writes to its own unique bucket, so it starts empty and cannot read data
            // left by the other mode or an earlier run.
            AppConfig.instance.gameOptions.bucket_name = "test-" + Guid.NewGuid().ToString("N");
            AppConfig.instance.vfsOptions.isUseVFS = vfs;
            RestartStore();
            Assert.False(Client.File.Exists("Notes.txt"));
            // Before anything is written, Exists is false and ReadData throws
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => Client.File.ReadData("Notes.txt"));
            Client.File.WriterData("Notes.txt", Encoding.UTF8.GetBytes("draft"));
            // Writing the same name twice keeps only the last content, final.
            Client.File.WriterData("Notes.txt", Encoding.UTF8.GetBytes("final"));
            Runnable written = Client.File.WriteDataAsync("save.bin", new byte[] { 1, 2, 3 });
            Wait(written);
            // VFSFileCount small pages are written on top, and page7 is read back after the
            // restart, so this relies on VFSFileCount being above 7.
            for (int i = 0; i < AppConfig.instance.vfsOptions.VFSFileCount; i++)
            {
                Client.File.WriterData("page" + i, new byte[] { (byte)i });
            }

            RestartStore();
            // Exists finds notes.txt although it was written as Notes.txt, so the lookup does not
            // depend on case.
            Assert.True(Client.File.Exists("notes.txt"));
            Assert.Equal("final", Encoding.UTF8.GetString(Client.File.ReadData("Notes.txt")));
            Assert.Equal(new byte[] { 7 }, Client.File.ReadData("page7"));
            Runnable<byte[]> read = Client.File.ReadDataAsync("save.bin");
            Wait(read);
            Assert.Equal(new byte[] { 1, 2, 3 }, read.result);
            // A delete through the manager has to last through a restart in both modes.
            Assert.True(Singleton<ElsaFen.Files.VFSManager>.instance.Delete("save.bin"));
            RestartStore();
            Assert.False(Client.File.Exists("save.bin"));
        }

        [Fact]
        public void OpenFileWindowOpensTheStoreFolder()
        {
            TextWriter stdout = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Client.File.OpenFileWindow();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            string folder = Path.GetDirectoryName(AppConfig.GetLocalFilePath("vfs.ini"));
            // OpenFileWindow is expected to log an OpenURL call for the folder that holds vfs.ini.
            Assert.Contains("Application.OpenURL file://" + folder, log.ToString());
        }

        [Fact]
        public void ResourcesLoadSyncAndAsyncAndAMissingAssetFails()
        {
            // A prefab loaded through the generic form comes back instantiated, hence the (Clone)
            // suffix.
            GameObject toast = Client.Resource.LoadAsset<GameObject>("Resources/Toast.prefab");
            Assert.Equal("Toast(Clone)", toast.name);
            Assert.Equal("AppConfig", Client.Resource.LoadAsset("Resources/AppConfig.json").name);
            Assert.Null(Client.Resource.LoadAsset<GameObject>("Resources/NoSuch.prefab"));
            // The path needs its extension; without it the load fails and returns null.
            Assert.Null(Client.Resource.LoadAsset<GameObject>("Resources/Toast"));
            Runnable<GameObject> wait = Client.Resource.LoadAssetAsync<GameObject>("Resources/Wait.prefab");
            Runnable<UnityEngine.Object> missing = Client.Resource.LoadAssetAsync("Resources/NoSuch.prefab");
            Wait(wait);
            Wait(missing);
            Assert.Equal("Wait(Clone)", wait.result.name);
            Assert.False(missing.EnsureExecutedSuccessful());
            // Asking for a prefab as a TextAsset has to end the runnable without success.
            Runnable<TextAsset> wrongType = Client.Resource.LoadAssetAsync<TextAsset>("Resources/Toast.prefab");
            Wait(wrongType);
            Assert.False(wrongType.EnsureExecutedSuccessful());
            // The instantiated clones are destroyed so they do not stay in the scene for later
            // tests.
            UnityEngine.Object.Destroy(toast);
            UnityEngine.Object.Destroy(wait.result);
        }

        [Fact]
        public void AssetsInResourcesSubfoldersLoadSyncAndAsync()
        {
            // Assets in subfolders under Resources are named after their file without the
            // extension.
            Assert.Equal("alarm", Client.Resource.LoadAsset<AudioClip>("Resources/Sound/alarm.wav").name);
            Runnable<AudioClip> bell = Client.Resource.LoadAssetAsync<AudioClip>("Resources/Sound/bell.wav");
            Wait(bell);
            Assert.Equal("bell", bell.result.name);
        }

        [Fact]
        public void LoadSceneShowsLoadingUntilTheSceneIsActive()
        {
            ElsaFen.Resource.SceneLoadRunnable loading = Client.Resource.LoadScene("Battle");
            // The loading window appears while the scene loads and is gone one frame after the
            // runnable completes.
            Player.RunUntil(() => Client.Window.GetView<ElsaFen.Game.LoadingWindow>() != null);
            Wait(loading);
            Assert.Equal("Battle", SceneManager.GetActiveScene().name);
            Player.Frames(1);
            Assert.Null(Client.Window.GetView<ElsaFen.Game.LoadingWindow>());
        }

        [Fact]
        public void NetworkBundleAndAssetsLoadFromTheAssetServerAndReleaseWithTheirBinder()
        {
            string assets = StartServers();
            Runnable bundle = Client.Resource.LoadNetworkBundleAsync(assets + "notice");
            Wait(bundle);
            // The downloaded bundle is kept in the file store under its bundle name, and its
            // assets then load by file name alone.
            Assert.True(Client.File.Exists("notice"));
            TextAsset text = Client.Resource.LoadAsset<TextAsset>("notice.txt");
            Assert.StartsWith("Welcome back", text.text);
            Assert.Null(Client.Resource.LoadAsset<TextAsset>("nosuch.txt"));
            GameObject owner = new GameObject("owner");
            // An empty asset name with the owner object returns the same TextAsset that the plain
            // asset load returns.
            Runnable<TextAsset> notice = Client.Resource.LoadNetworkAssetAsync<TextAsset>(assets + "notice", "", owner);
            Runnable<TextAsset> later = Client.Resource.LoadAssetAsync<TextAsset>("notice.txt");
            Wait(notice);
            Wait(later);
            Assert.Equal((text, text), (notice.result, later.result));
            Client.Resource.Release(text);
            Client.Resource.Release(later.result);
            // The two releases alone do not park the bundle in Cache while the owner object is
            // still alive.
            Assert.False(Client.Cache.TryDequeue("notice", out IDatable parked));
            UnityEngine.Object.Destroy(owner);
            Player.Frames(1);
            // One frame after the owner is destroyed, the bundle is in Cache under its name; it is
            // enqueued again so it stays there.
            Assert.True(Client.Cache.TryDequeue("notice", out parked));
            Client.Cache.Enqueue(parked);
            Player.Frames(10);

            Runnable<TextAsset> absent = Client.Resource.LoadNetworkAssetAsync<TextAsset>(assets + "notice", "nosuch");
            Runnable<TextAsset> unknown = Client.Resource.LoadNetworkAssetAsync<TextAsset>(assets + "unknown");
            Wait(absent);
            Assert.False(absent.EnsureExecutedSuccessful());
            Wait(unknown);
            Assert.False(unknown.EnsureExecutedSuccessful());
            // A bundle the server does not have fails and leaves nothing in the store.
            Assert.False(Client.File.Exists("unknown"));

            // Three arbitrary bytes stored as the bundle broken stand for a damaged file already
            // in the store.
            Client.File.WriterData("broken", new byte[] { 1, 2, 3 });
            for (int i = 0; i < 2; i++) // a damaged bundle fails each time it is asked for
            {
                Player.Frames(10);
                Runnable<TextAsset> broken = Client.Resource.LoadNetworkAssetAsync<TextAsset>(assets + "broken");
                Wait(broken);
                Assert.False(broken.EnsureExecutedSuccessful());
            }
        }

        [Fact]
        public void DependenciesThatNameEachOtherAreListedOnce()
        {
            // Two packages of the module loop list each other as dependencies.
            Client.File.WriterData(AppConfig.GetModuleFileListName("loop"), Encoding.UTF8.GetBytes("[{\"name\":\"loop_a\",\"module\":\"loop\",\"files\":[],"
                + "\"dependencies\":[\"loop_b\"]},{\"name\":\"loop_b\",\"module\":\"loop\",\"files\":[],\"dependencies\":[\"loop_a\"]}]"));
            ElsaFen.Resource.PackageInfo.LoadModulePackageConfig("loop");
            // The dependency list ends even though the two packages refer to each other, and holds
            // each package once, loop_a before loop_b.
            Assert.Equal(new[] { "loop_a", "loop_b" }, Array.ConvertAll(ElsaFen.Resource.PackageInfo.GetDependciesPackages(ElsaFen.Resource.PackageInfo.GetPackage("loop_a")), x => x.name));
        }

        private static AudioSource Source(string name)
        {
            // The players are looked up by object name, so their objects have to exist before this
            // is called.
            return GameObject.Find(name).GetComponent<AudioSource>();
        }

        [Fact]
        public void MusicPlaysStopsResumesAndKeepsItsVolumes()
        {
            // Background music goes to SoundPlayer and effects to EffectSoundPlayer; true here
            // makes the music loop.
            Client.Music.PlaySound("Resources/theme.wav", true);
            AudioSource sound = Source("SoundPlayer"), effect = Source("EffectSoundPlayer");
            Assert.Equal(("theme", true, true), (sound.clip.name, sound.loop, sound.isPlaying));
            Client.Music.PlayEffectSound("Resources/click.wav", true);
            Assert.Equal(("click", true), (effect.clip.name, effect.isPlaying));
            // Stop by path stops only the player holding that clip, and the effect keeps playing.
            Client.Music.Stop("Resources/theme.wav");
            Assert.Equal((false, true), (sound.isPlaying, effect.isPlaying));
            Client.Music.StopAll();
            Assert.False(effect.isPlaying);
            // Each resume call restarts only its own player; ResumeAll restarts both.
            Client.Music.ResumeSound();
            Assert.Equal((true, false), (sound.isPlaying, effect.isPlaying));
            Client.Music.ResumeEffectSound();
            Assert.True(effect.isPlaying);
            Client.Music.StopAll();
            Client.Music.ResumeAll();
            Assert.True(sound.isPlaying && effect.isPlaying);

            // Each player's volume reads back exactly as it was set.
            Client.Music.SetSoundVolument(0.25f);
            Client.Music.SetEffectSoundVolument(0.5f);
            Assert.Equal((0.25f, 0.5f), (Client.Music.GetSoundVolument(), Client.Music.GetEffectSoundVolument()));
        }

        [Fact]
        public void OneShotsPlayWithoutTakingTheLoopingClip()
        {
            Client.Music.PlaySound("Resources/theme.wav", true);
            Client.Music.StopAll();
            // PlayOneShort plays on SoundPlayer without replacing the looping theme clip.
            Client.Music.PlayOneShort("Resources/click.wav");
            AudioSource sound = Source("SoundPlayer");
            Assert.Equal(("theme", true), (sound.clip.name, sound.isPlaying));
            Client.Music.StopAll();
            Client.Music.PlayOneShortEffectSound("Resources/click.wav");
            Assert.True(Source("EffectSoundPlayer").isPlaying);
            Client.Music.StopAll();
            // An effect path that does not exist leaves the effect player silent.
            Client.Music.PlayEffectSound("Resources/nosuch.wav");
            Assert.False(Source("EffectSoundPlayer").isPlaying);
        }
    }
}
