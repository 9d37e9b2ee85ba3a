/*
 * Boot component. On Start it initializes the client, then waits for the intro video to end or for
 * a click or tap, or continues at once if no video is set. Joint runs once and posts a platform
 * version request. A differing version prompts the user and quits; otherwise the chain runs
 * CheckResourceUpdate, CheckUpdateCompleted, an optional asset download, UpdateAssetCompleted and
 * OnEntryGame. OnEntryGame either loads the hot-update assembly and its AOT metadata in a
 * coroutine or finds an already loaded assembly, then calls its Main. Most failures show a message
 * box that quits; a non-100 status only shows a toast.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Video;
using ElsaFen.Resource;
using ElsaFen.Execute;
using ElsaFen.UI;
using System.Runtime.InteropServices;
using System.Net.Http;
using System;
using UnityEngine.SceneManagement;

namespace ElsaFen.Game
{
    /// <summary>
    /// startup游戏
    /// </summary>
    public class Startup : MonoBehaviour
    {
        /// <summary>
        /// 开场视频组件
        /// </summary>
        public VideoPlayer player;

        /// <summary>
        /// 是否启动游戏
        /// </summary>
        private bool isJoint = false;

        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWRESTORE = 1;

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();

        // 视频播放完成时调用
        void OnEndReached(VideoPlayer video)
        {
            Joint();
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        void Start()
        {
            // The object survives scene loads, so the callbacks started from here still run after
            // the game changes scenes.
            DontDestroyOnLoad(this.gameObject);
            // Keeps the screen from dimming or sleeping while the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Client.Game.Initialized();

            // With no video assigned, startup continues at once.
            if (player != null)
            {
                // 当视频播放完毕时调用OnEndReached方法
                player.loopPointReached += OnEndReached;
            }
            else
            {
                Joint();
            }
        }

        void Update()
        {
            if (player == null)
            {
                return;
            }

            // A left click or any touch skips the video. Joint's guard ignores later calls.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                Joint();
            }
        }

        /// <summary>
        /// 详细游戏资源信息
        /// </summary>
        private void Joint()
        {
            // Joint can be reached from Start, the end of the video and input in Update; isJoint
            // makes it run only once.
            if (isJoint)
            {
                return;
            }
            if (player != null)
            {
                player.Stop();
                // Destroys the video object, and nulling player also stops Update from polling
                // input.
                DestroyImmediate(player.gameObject);
                player = null;
            }

            isJoint = true;
            var data = new Dictionary<string, string>
            {
                { "platform", "0" }
            };
            Client.Web.POST(AppConfig.GetServiceAddress("webapi") + "getplatformversion", data, (args) =>
            {
                // A transport failure and a bad response status both show the same box, and either
                // button quits.
                if (!args.EnsureExecutedSuccessful())
                {
                    Client.Window.MsgBox($" Version check failed. Please try again!", () =>
                    {
                        Application.Quit();
                    }, () =>
                    {
                        Application.Quit();
                    }, false);
                    return;
                }
                JObject response = JObject.Parse(args.result);


                if (!response.EnsureResponseStatusCode())
                {
                    Client.Window.MsgBox($" Version check failed. Please try again!", () =>
                    {
                        Application.Quit();
                    }, () =>
                    {
                        Application.Quit();
                    }, false);
                    return;
                }


                // Only status 100 continues. Any other value shows a toast and ends the check
                // here.
                if (int.Parse(response["status"].ToString()) == 100)
                {
                    JArray responseData = JArray.Parse(response["message"].ToString());
                    string getversion = "";
                    int getplatformid = 2;
                    string downloadaddress = "";
                    getplatformid = 2;// 1 Windows测试 2 IOS/MAC 0 Android
                    // Takes the first entry whose platformid matches. If none matches, getversion
                    // stays empty and the version prompt is skipped.
                    for (int i = 0; i < responseData.Count; i++)
                    {
                        JObject itemData = JObject.Parse(responseData[i].ToString());
                        int platformid = itemData.Value<int>("platformid");
                        if (platformid == getplatformid)
                        {
                            getversion = itemData.Value<string>("versions");
                            // Without Downloadaddress the address stays empty, so the confirm
                            // button only quits.
                            if (!itemData.ContainsKey("Downloadaddress"))
                            {
                                break;
                            }
                            downloadaddress = itemData.Value<string>("Downloadaddress");
                            break;
                        }
                    }

                    // Any difference triggers the prompt, not only a newer version. Example:
                    // server "1.2.0" against app "1.3.0" also prompts.
                    if (!getversion.IsNullOrEmpty() && getversion != Application.version)
                    {
                        // Reads the language from PlayerPrefs, defaulting to English. Both Chinese
                        // variants share the simplified text.
                        int type = PlayerPrefs.GetInt("LanguageType", (int)LanguageTypeData.ENGLISH);
                        string content = "There is an update to the game, please go to the official website to download the new installation package";
                        string cefirm = "OK";
                        switch (type)
                        {
                            case (int)LanguageTypeData.CHINESE_SIMPLIFIED:
                            case (int)LanguageTypeData.CHINESE_TRADITIONAL:
                                content = "游戏有更新，请前往官网下载新的安装包";
                                cefirm = "确定";
                                break;
                            case (int)LanguageTypeData.ENGLISH:
                            default:
                                content = "There is an update to the game, please go to the official website to download the new installation package";
                                cefirm = "OK";
                                break;
                        }
                        Client.Window.MsgBox(content, () =>
                        {
                            if (!string.IsNullOrEmpty(downloadaddress))
                            {
                                Application.OpenURL(downloadaddress);
                            }
                            Application.Quit();
                        }, () =>
                        {
                            Application.Quit();
                        }, false, cefirm);
                        return;
                    }
                    else
                    {
                        CheckResourceUpdate();
                    }
                }
                else
                {
                    Client.Window.Toast($" Version check failed. Please try again!");
                    return;
                }

            });
        }


        /// <summary>
        /// 资源从服务器检查完毕
        /// </summary>
        /// <param name="args"></param>
        void CheckUpdateCompleted(Runnable<List<PackageInfo>> args)
        {

            // A null result and a failed run are treated the same; the only button quits.
            if (args == null || !args.EnsureExecutedSuccessful())
            {
                Client.Window.MsgBox($"Failed to check for resource updates! Please check your network and try again！",
                    () => Application.Quit(),
                    null, false);
                return;
            }

            // Casts to CheckUpdateRunnable. GetUpdateLength supplies the size shown in the prompt,
            // labeled as M.
            CheckUpdateRunnable hashRunnable = (CheckUpdateRunnable)args;
            //不需要更新
            if (!hashRunnable.EnsureNeedUpdateAssets())
            {
                UpdateAssetCompleted();
                return;
            }

            List<PackageInfo> needUpdateList = hashRunnable.result;
            // Confirming downloads the list and then continues. UpdateAssetCompleted is also the
            // cancel callback, so declining enters the game without updating.
            Client.Window.MsgBox($"Detected {hashRunnable.GetUpdateLength()}M resource updates. Do you want to update now?", () =>
            {
                var loadingWin = Client.Window.GetOrOpen<LoadingWindow>();
                loadingWin.Activated("Slider").Activated("text").SetText("text", $"Updating resources...");
                Client.Resource.UpdateModuleAssetList(needUpdateList).ListenerProgres(
                        loadingWin.UpdateSliderValue
                    ).Execute(UpdateAssetCompleted);
            }, UpdateAssetCompleted);
        }


        /// <summary>
        /// 资源更新完毕
        /// </summary>
        void UpdateAssetCompleted()
        {

            // Preloads the main package bundle and shows its progress on the loading slider before
            // entering the game.
            var loader = Client.Resource.PreLoadBundle(Config<AppConfig>.instance.gameOptions.mainPackageName);
            var loadingWin = Client.Window.GetOrOpen<LoadingWindow>();
            loadingWin.SetText("text", $"Loading resources...").Activated("Slider");

            //加载完成所有资源后进入游戏
            loader.SetProgressCallback(loadingWin.UpdateSliderValue).Execute(OnEntryGame);
        }

        private void OnEntryGame()
        {
            Client.Console.WriteLine($"Open Game");
            //进入游戏
            if (AppConfig.HasUseScriptsHotfix())
            {
                // With hotfix enabled, the assembly and the listed AOT metadata come from
                // resources in a coroutine.
                Client.Tools.StartCoroutine(LoadAssembly($"{Config<AppConfig>.instance.hotfixOptions.dllName}",
                    Config<AppConfig>.instance.hotfixOptions.aotList.ToArray()));
            }
            else
            {
                // Matches the loaded assembly whose simple name is dllName up to its first dot.
                // Example: "Game.dll.bytes" gives "Game". If none matches, FirstOrDefault returns
                // null.
                AppDomain.CurrentDomain.GetAssemblies()
                    .Where(x => x.GetName().Name == Config<AppConfig>.instance.hotfixOptions.dllName.Split('.')[0])
                    .FirstOrDefault()
                    .InvokeMethod("Main");
            }
        }

        /// <summary>
        /// 加载程序集
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns></returns>
        public IEnumerator LoadAssembly(string assemblyName, params string[] aotList)
        {
            //热更新
            if (aotList != null && aotList.Length > 0)
            {
                for (int i = 0; i < aotList.Length; i++)
                {
                    string aotName = aotList[i];
                    // Each AOT entry is loaded from "<name>.bytes". An entry that fails to load is
                    // skipped without any message.
                    var loaderAotLib = Client.Resource.LoadAssetAsync<TextAsset>($"{aotName}.bytes");
                    /* 这个例子没有使用2021的新api:ProtectedResolve
                     * 使用ProtectedResolve后能对dll文件做简单的加密
                     */
                    yield return loaderAotLib.Waitting();
                    if (loaderAotLib.EnsureExecutedSuccessful())
                    {
                        HybridCLR.HomologousImageMode mode = HybridCLR.HomologousImageMode.SuperSet;
                        // The returned error code is only logged; loading continues whatever it
                        // reports.
                        HybridCLR.LoadImageErrorCode err = HybridCLR.RuntimeApi.LoadMetadataForAOTAssembly(loaderAotLib.result.bytes, mode);
                        Debug.Log($"LoadMetadataForAOTAssembly:{aotName}. mode:{mode} ret:{err}");
                    }
                }
            }

            // The main assembly loads only after every AOT metadata entry has been processed.
            var loader = Client.Resource.LoadAssetAsync<TextAsset>(assemblyName);
            yield return loader.Waitting();
            if (!loader.EnsureExecutedSuccessful())
            {
                Client.Window.MsgBox("Loading Game Fail", () =>
                {
                    Application.Quit();
                });
                yield break;
            }

            try
            {
                // Loads the assembly from raw bytes. An exception from Load or from Main is logged
                // and shows a box that quits.
                var assembly = System.Reflection.Assembly.Load(loader.result.bytes);
                assembly.InvokeMethod("Main");
            }
            catch (System.Exception e)
            {
                Client.Console.WriteError(e);
                Client.Window.MsgBox("Loading Game Fail", () =>
                {
                    Application.Quit();
                });
            }
        }

        void CheckResourceUpdate()

        {
            // Hides the slider because the check reports no progress, and shows only status text.
            var loadingWin = Client.Window.GetOrOpen<LoadingWindow>();
            loadingWin.Deactivated("Slider").Activated("text").SetText("text", $"Check Resource Update...");
            var loader = Client.Resource.CheckUpdateAssetList(Config<AppConfig>.instance.gameOptions.mainPackageName);

            // The result arrives in CheckUpdateCompleted, which decides whether to download or go
            // straight to loading.
            loader.Execute(CheckUpdateCompleted);
        }

    }

}
