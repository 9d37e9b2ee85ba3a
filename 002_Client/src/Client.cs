/*
 * Gathers the client's subsystems behind one static class. Each nested class groups thin static
 * wrappers, and nearly every wrapper passes its arguments unchanged to a process-wide manager
 * reached through Singleton<...>.instance, or to a static service such as UnityHandler, WebService
 * or UnityEngine.Debug. No fields are declared here, so any state lives in those managers, and
 * calls from different nested classes meet only there. The few wrappers that do more derive a key
 * from typeof(T).Name, lowercase file names, fill in dialog defaults, tag log lines, or build a
 * combined task from several tasks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using ElsaFen.Avatar;
using ElsaFen.Cache;
using ElsaFen.Drawing;
using ElsaFen.Event;
using ElsaFen.Execute;
using ElsaFen.Files;
using ElsaFen.Game;
using ElsaFen.Language;
using ElsaFen.Resource;
using ElsaFen.Sound;
using ElsaFen.Transport;
using ElsaFen.Transport.Common;
using ElsaFen.Transport.TCP;
using ElsaFen.Transport.UDP;
using ElsaFen.Transport.Web;
using ElsaFen.UI;
using ElsaFen.Datable;
using Object = UnityEngine.Object;

namespace ElsaFen
{
    /// <summary>
    /// 客户端组件提供给lua使用的api
    /// </summary>
    public static class Client
    {
        /// <summary>
        /// 音频管理器
        /// </summary> 
        public sealed class Music
        {
            /// <summary>
            /// 播放背景音乐
            /// </summary>
            /// <param name="name"></param>
            /// <param name="isLoop"></param>
            public static void PlaySound(string name, bool isLoop = false)
            {
                // Passes name and isLoop straight to the shared SoundManager. With the default
                // isLoop of false, this makes exactly the same call that PlayOneShort(name) makes.
                Singleton<SoundManager>.instance.PlaySound(name, isLoop);
            }

            /// <summary>
            /// 播放音效
            /// </summary>
            /// <param name="name"></param>
            /// <param name="isLoop"></param>
            public static void PlayEffectSound(string name, bool isLoop = false)
            {
                // Forwards the same way as PlaySound, but to PlayEffectSound. With the default
                // isLoop of false, PlayEffectSound(name) reaches the manager with the same
                // arguments as PlayOneShortEffectSound(name).
                Singleton<SoundManager>.instance.PlayEffectSound(name, isLoop);
            }

            /// <summary>
            /// 播放一次背景音乐
            /// </summary>
            /// <param name="name"></param>
            public static void PlayOneShort(string name)
            {
                // Hard-codes isLoop as false, so PlayOneShort(name) and PlaySound(name) arrive at
                // SoundManager.PlaySound with identical arguments. The only difference is the name
                // used at the call site.
                Singleton<SoundManager>.instance.PlaySound(name, false);
            }

            /// <summary>
            /// 播放一次音效
            /// </summary>
            /// <param name="name"></param>
            public static void PlayOneShortEffectSound(string name)
            {
                // Effect-side twin of PlayOneShort. It calls PlayEffectSound with isLoop fixed to
                // false, which matches PlayEffectSound(name) with its default.
                Singleton<SoundManager>.instance.PlayEffectSound(name, false);
            }

            /// <summary>
            /// 停止一个音乐播放
            /// </summary>
            /// <param name="name"></param>
            public static void Stop(string name)
            {
                // Stops by the name string. Whether the name must match the one given to PlaySound
                // or PlayEffectSound, and what happens when nothing by that name is playing, is
                // decided inside SoundManager.StopPlay.
                Singleton<SoundManager>.instance.StopPlay(name);
            }

            /// <summary>
            /// 停止所有音乐播放
            /// </summary>
            public static void StopAll()
            {
                // Takes no name and makes a single StopAllPlay call. It does not loop over names
                // in this wrapper.
                Singleton<SoundManager>.instance.StopAllPlay();
            }

            /// <summary>
            /// 获得音乐大小
            /// </summary>
            /// <returns></returns>
            public static float GetSoundVolument()
            {
                // Nothing is cached in this wrapper, so each call returns whatever SoundManager
                // reports at that moment.
                return Singleton<SoundManager>.instance.GetSoundVolument();
            }

            /// <summary>
            /// 获得音效大小
            /// </summary>
            /// <returns></returns>
            public static float GetEffectSoundVolument()
            {
                // Effect-volume counterpart of GetSoundVolument, read fresh from SoundManager on
                // every call.
                return Singleton<SoundManager>.instance.GetEffectSoundVolument();
            }

            /// <summary>
            /// 设置音乐大小
            /// </summary>
            /// <param name="volument"></param>
            public static void SetSoundVolument(float volument)
            {
                // The float is forwarded with no clamping or checks here. Any range rule for the
                // music volume belongs to SoundManager.SetSoundVolument.
                Singleton<SoundManager>.instance.SetSoundVolument(volument);
            }

            /// <summary>
            /// 设置音效大小
            /// </summary>
            /// <param name="volument"></param>
            public static void SetEffectSoundVolument(float volument)
            {
                // Like SetSoundVolument, the value goes on unchecked, here to the effect-volume
                // setter.
                Singleton<SoundManager>.instance.SetEffectSoundVolument(volument);
            }

            /// <summary>
            /// 回复音乐
            /// </summary>
            public static void ResumeSound()
            {
                // Each Resume wrapper maps one-to-one onto the SoundManager method of the same
                // name.
                Singleton<SoundManager>.instance.ResumeSound();
            }

            /// <summary>
            /// 回复音效
            /// </summary>
            public static void ResumeEffectSound()
            {
                // Resumes only through ResumeEffectSound. Music is handled by the separate
                // ResumeSound call.
                Singleton<SoundManager>.instance.ResumeEffectSound();
            }

            /// <summary>
            /// 回复所有声音
            /// </summary>
            public static void ResumeAll()
            {
                // ResumeAll is its own manager call, not ResumeSound followed by ResumeEffectSound
                // in this class.
                Singleton<SoundManager>.instance.ResumeAll();
            }
        }

        /// <summary>
        /// 缓存管理器
        /// </summary>
        public sealed class Cache
        {
            /// <summary>
            /// 添加跨场景缓存
            /// </summary>
            /// <param name="context"></param>
            public static void Enqueue(IDatable context)
            {
                // Hands the IDatable object to the shared DataCacheing instance. The TryDequeue
                // overloads below are the way to take entries back out.
                Singleton<DataCacheing>.instance.Enqueue(context);
            }

            /// <summary>
            /// 获取一个跨场景缓存拿出后就会销毁
            /// </summary>
            /// <param name="name"></param>
            /// <param name="result"></param> 
            public static bool TryDequeue<T>(string name, out T result) where T : IDatable
            {
                // Looks up by name through TryGetAndRemove. The bool reports whether an entry was
                // found, and result should only be read when it is true.
                return Singleton<DataCacheing>.instance.TryGetAndRemove(name, out result);
            }

            /// <summary>
            /// 获取拿出后就会销毁
            /// </summary>
            /// <param name="func"></param>
            /// <param name="result"></param> 
            public static bool TryDequeue<T>(Func<T, bool> func, out T result) where T : class, IDatable
            {
                // In this predicate overload, DataCacheing applies func to pick the entry. Because
                // of the extra class constraint, default(T) is null, so a failed lookup can leave
                // result null instead of a default struct.
                return Singleton<DataCacheing>.instance.TryGetAndRemove(func, out result);
            }
        }

        /// <summary>
        /// 数据管理器
        /// </summary>
        public sealed class Datable
        {
            /// <summary>
            /// 获得数据表的缓存
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <returns></returns>
            public static T GetDatable<T>() where T : IDatable
            {
                // The short type name is the key. GetDatable<ItemConfig>() asks DatableManager for
                // "ItemConfig". typeof(T).Name leaves out the namespace, so two table types with
                // the same class name in different namespaces resolve to the same key.
                return Singleton<DatableManager>.instance.GetDatable<T>(typeof(T).Name);
            }

            /// <summary>
            /// 根据名字获得数据表的转换Name是数据表的名字
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <returns></returns>
            public static T GetDatable<T>(string name) where T : IDatable
            {
                // Lets the key differ from the type name, so the same T can be read from a table
                // stored under any given name.
                return Singleton<DatableManager>.instance.GetDatable<T>(name);
            }

            /// <summary>
            /// 移除数据表的缓存
            /// </summary>
            /// <typeparam name="T"></typeparam>
            public static void Remove<T>() where T : IDatable
            {
                // Uses the same typeof(T).Name key that GetDatable<T>() reads, so the two
                // parameterless overloads always address the same entry for a given T.
                Singleton<DatableManager>.instance.Remove<T>(typeof(T).Name);
            }

            /// <summary>
            /// 根据名字移除数据表的缓存
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="name"></param>
            public static void Remove<T>(string name) where T : IDatable
            {
                // Named counterpart of Remove<T>(). The name must equal the one passed to
                // GetDatable<T>(name) to address the same entry.
                Singleton<DatableManager>.instance.Remove<T>(name);
            }

            /// <summary>
            /// 获得用户缓存数据
            /// </summary>
            /// <param name="cacheName"></param>
            /// <returns></returns>
            public static string GetUserCacheData(string cacheName)
            {
                // Returns the stored string for cacheName as DatableManager gives it. Any parsing
                // is left to the caller.
                return Singleton<DatableManager>.instance.GetUserDatable(cacheName);
            }

            /// <summary>
            /// 更新用户缓存数据
            /// </summary>
            /// <param name="cacheName"></param>
            /// <param name="datable"></param>
            public static void UpdateUserCacheData(string cacheName, string datable)
            {
                // Passes cacheName and the string to SetUserDatable. GetUserCacheData(cacheName)
                // reads from the same DatableManager store.
                Singleton<DatableManager>.instance.SetUserDatable(cacheName, datable);
            }
        }

        /// <summary>
        /// 多语言管理
        /// </summary>
        public sealed class Language
        {
            /// <summary>
            /// 设置支持的语言
            /// </summary>
            /// <param name="language_Type"></param>
            public static void Options(string language_Type)
            {
                // Calls a static method on LanguageSetting itself. Get, by contrast, goes through
                // the Config<LanguageSetting>.instance object. The language_Type string passes
                // through unchanged.
                LanguageSetting.LanguageOptions(language_Type);
            }

            /// <summary>
            /// 获取语言数据
            /// </summary>
            /// <param name="id"></param>
            public static string Get(int id)
            {
                // Reads the text for id from the Config<LanguageSetting> instance. No fallback or
                // formatting is added in this wrapper.
                return Config<LanguageSetting>.instance.Get(id);
            }
        }

        /// <summary>
        /// 小游戏管理器
        /// </summary>
        public sealed class Game
        {
            /// <summary>
            /// 进入主场景，执行游戏入口
            /// </summary>
            public static void Initialized()
            {
                // Forwards with no arguments. All Game wrappers act on this same WorldManager
                // instance.
                Singleton<WorldManager>.instance.Initialized();
            }

            /// <summary>
            /// 加载子游戏
            /// </summary>
            /// <param name="gameid"></param>
            public static void LoadSubGame(int gameid, string entryMethod, params object[] paramsList)
            {
                // gameid, the entry method name and the trailing arguments are passed through.
                // Callers can add any number of extra values, and EntrySubGame receives them as
                // one object[].
                Singleton<WorldManager>.instance.EntrySubGame(gameid, entryMethod, paramsList);
            }


            /// <summary>
            /// 退出子游戏
            /// </summary>
            public static void UnloadSubGame()
            {
                // Takes no game id. Which sub-game is left is decided inside
                // WorldManager.ExitSubGame.
                Singleton<WorldManager>.instance.ExitSubGame();
            }

            /// <summary>
            /// 添加一个相机到全局步骤中
            /// </summary>
            /// <param name="sort"></param>
            /// <param name="camera"></param>
            public static void AddGlobalCamera(CameraSort sort, Camera camera)
            {
                // Casts the enum to int and delegates to the int overload, so both overloads end
                // in the same AddCamera call. A CameraSort member whose value is 2 arrives as sort
                // 2.
                AddGlobalCamera((int)sort, camera);
            }

            /// <summary>
            /// 添加一个相机到全局步骤中
            /// </summary>
            /// <param name="sort"></param>
            /// <param name="camera"></param>
            public static void AddGlobalCamera(int sort, Camera camera)
            {
                // The int reaches AddCamera without being checked against CameraSort, so values
                // that no enum member names are passed on as well.
                Singleton<WorldManager>.instance.AddCamera(sort, camera);
            }

            /// <summary>
            /// 移除掉相机
            /// </summary>
            /// <param name="camera"></param>
            public static void RemoveGlobalCamera(Camera camera)
            {
                // Removes by camera reference alone. No sort value is needed.
                Singleton<WorldManager>.instance.RemoveCamera(camera);
            }

            /// <summary>
            /// 创建一个世界
            /// </summary>
            public static T CreateWorld<T>() where T : World
            {
                // Builds through the Type overload and casts back to T. If WorldManager returns an
                // object that is not a T, the cast throws InvalidCastException. A null result
                // stays null.
                return (T)CreateWorld(typeof(T));
            }


            /// <summary>
            /// 创建一个世界
            /// </summary>
            /// <param name="worldType"></param>
            public static World CreateWorld(Type worldType)
            {
                // Runtime-type path, used when the world type is only known as a Type. The Type is
                // not checked against World in this wrapper.
                return Singleton<WorldManager>.instance.CreateWorld(worldType);
            }

            /// <summary>
            /// 获得一个游戏世界
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public static World GetWorld(string name)
            {
                // Looks up by a name string. CloseWorld takes a name of the same kind.
                return Singleton<WorldManager>.instance.GetWorld(name);
            }

            /// <summary>
            /// 获得一个游戏世界
            /// </summary>
            /// <returns></returns>
            public static T GetWorld<T>() where T : World, new()
            {
                // The generic lookup goes straight to WorldManager.GetWorld<T> rather than through
                // the name overload. Its new() constraint is stricter than CreateWorld<T>, which
                // only needs T : World.
                return Singleton<WorldManager>.instance.GetWorld<T>();
            }

            /// <summary>
            /// 销毁一个游戏世界
            /// </summary>
            /// <param name="name"></param>
            public static void CloseWorld(string name)
            {
                // Closes by name, the same kind of string GetWorld(name) uses to find a world.
                Singleton<WorldManager>.instance.CloseWorld(name);
            }

            /// <summary>
            /// 进入空的子场景
            /// </summary>
            public static void EntrySubEmptyScene()
            {
                // Takes no arguments. Which scene is entered is decided inside
                // WorldManager.EntrySubEmptyScene.
                Singleton<WorldManager>.instance.EntrySubEmptyScene();
            }
        }

        /// <summary>
        /// 界面管理器
        /// </summary>
        public sealed class Window
        {
            /// <summary>
            /// 获取一个UI缓存，如果没有则创建
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <returns></returns>
            public static T GetOrOpen<T>(params object[] paramsList) where T : UIWindow, new()
            {
                // Passes paramsList along as one object[] in normal form, without expanding it
                // again, then casts the UIWindow result to T. A non-T result throws
                // InvalidCastException here.
                return (T)GetOrOpen(typeof(T), paramsList);
            }

            /// <summary>
            /// 获取一个UI缓存，如果没有则创建
            /// </summary>
            /// <returns></returns>
            public static UIWindow GetOrOpen(Type view, params object[] paramsList)
            {
                // Every synchronous open from this class reaches WindowManager through this call:
                // GetOrOpen<T>, Toast, all MsgBox overloads and all Wait overloads.
                return Singleton<WindowManager>.instance.GetOrOpen(view, paramsList);
            }

            /// <summary>
            /// 获取一个UI缓存，如果没有则创建
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <returns></returns>
            public static Runnable<T> GetOrOpenAsync<T>(params object[] paramsList) where T : UIWindow
            {
                // The async variant returns the Runnable<T> at once. Unlike GetOrOpen<T>, it needs
                // no new() constraint and does no cast in this wrapper.
                return Singleton<WindowManager>.instance.GetOrOpenAsync<T>(paramsList);
            }

            /// <summary>
            /// 获取一个UI缓存，如果没有则创建
            /// </summary>
            /// <returns></returns>
            public static Runnable<UIWindow> GetOrOpenAsync(Type viewType, params object[] paramsList)
            {
                // Runtime-type async form. The Runnable yields UIWindow, so callers cast to the
                // concrete window themselves.
                return Singleton<WindowManager>.instance.GetOrOpenAsync(viewType, paramsList);
            }

            /// <summary>
            /// 获取界面
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <returns></returns>
            public static UIWindow GetView<T>() where T : UIWindow
            {
                // Even in the generic form this returns UIWindow rather than T, so callers who
                // need T must cast.
                return GetView(typeof(T));
            }

            /// <summary>
            /// 获取界面
            /// </summary>
            /// <returns></returns>
            public static UIWindow GetView(Type viewType)
            {
                // Calls GetUIView rather than GetOrOpen, so this path does not go through the
                // open-if-missing call used above.
                return Singleton<WindowManager>.instance.GetUIView(viewType);
            }

            /// <summary>
            /// 关闭一个界面
            /// </summary>
            public static void CloseView<T>() where T : UIWindow
            {
                // Generic form. It maps to the Type overload using typeof(T).
                CloseView(typeof(T));
            }

            /// <summary>
            /// 关闭一个界面
            /// </summary>
            /// <param name="view"></param>
            public static void CloseView(Type view)
            {
                // Every close made through this class passes false as the second argument of
                // RemoveUIView. CloseView<MsgBox> in the MsgBox handler and CloseWait both arrive
                // here.
                Singleton<WindowManager>.instance.RemoveUIView(view, false);
            }

            /// <summary>
            /// 清理所有界面
            /// </summary>
            public static void ClearView()
            {
                // A single ClearAll call with no type filter.
                Singleton<WindowManager>.instance.ClearAll();
            }

            /// <summary>
            /// 显示提示消息
            /// </summary>
            public static void Toast(string msg)
            {
                // Runs in two steps. First GetOrOpen<Toast>() with an empty params array, then
                // SetString(msg) on the returned window, so the text is set only after the window
                // has been obtained.
                GetOrOpen<Toast>().SetString(msg);
            }

            /// <summary>
            /// 显示提示消息
            /// </summary>
            public static void MsgBox(string msg)
            {
                // Binds to the title overload, because a string cannot convert to Action, so the
                // msg/ok overload does not apply. The title is "Tips" and the ok action closes the
                // box. cancle stays null, isCancle is false, and the button texts default to
                // "Entry" and "Cancel".
                MsgBox("Tips", msg, () =>
                {
                    // The ok handler closes by type. This is the same route as calling
                    // CloseView<MsgBox>() directly.
                    CloseView<MsgBox>();
                });
            }

            /// <summary>
            /// 显示提示消息
            /// </summary>
            public static void MsgBox(string msg, Action ok, Action cancle = null, bool isCancle = false, string okStr = "Entry", string cancleStr = "Cancel")
            {
                // Adds only the fixed title "Tips" and forwards every other argument, in order, to
                // the full overload.
                MsgBox("Tips", msg, ok, cancle, isCancle, okStr, cancleStr);
            }

            /// <summary>
            /// 显示提示消息
            /// </summary>
            public static void MsgBox(string title, string msg, Action ok, Action cancle = null, bool isCancle = false, string okStr = "Entry", string cancleStr = "Cancel")
            {
                // All MsgBox overloads end here. GetOrOpen<MsgBox>() runs first, then SetMsgBox
                // with all seven values. ok and cancle are handed over, not invoked, in this
                // method.
                GetOrOpen<MsgBox>().SetMsgBox(title, msg, ok, cancle, isCancle, okStr, cancleStr);
            }

            /// <summary>
            /// 显示提示消息
            /// </summary>
            public static void Wait(string msg)
            {
                // Passes -1 as the time and null as the callback.
                GetOrOpen<Wait>().SetWait(msg, -1, null);
            }

            /// <summary>
            /// 显示提示消息
            /// </summary>
            public static void Wait(string msg, float time)
            {
                // Same as Wait(msg), except the caller's time replaces -1. There is still no
                // callback.
                GetOrOpen<Wait>().SetWait(msg, time, null);
            }

            /// <summary>
            /// 显示提示消息
            /// </summary>
            public static void Wait(string msg, float timeout, Action callback)
            {
                // Full form. The two shorter overloads call SetWait with the same argument order
                // and fill in timeout and callback themselves.
                GetOrOpen<Wait>().SetWait(msg, timeout, callback);
            }


            /// <summary>
            /// 关闭等待提示消息
            /// </summary>
            public static void CloseWait()
            {
                // Closes by type through CloseView<Wait>. This addresses the window that the Wait
                // overloads obtained through GetOrOpen<Wait>.
                CloseView<Wait>();
            }

        }

        /// <summary>
        /// 文件管理器
        /// </summary>
        public sealed class File
        {
            /// <summary>
            /// 打开文件窗口
            /// </summary>
            public static void OpenFileWindow()
            {
                Singleton<VFSManager>.instance.OpenFileWindow(string.Empty);
            }


            /// <summary>
            /// 判断资源是否存在
            /// </summary>
            /// <param name="fileName"></param>
            /// <returns></returns>
            public static bool Exists(string fileName, uint version = 0, uint crc = 0)
            {
                // Every File wrapper lowercases the name before VFSManager sees it, so
                // "UI/Main.Bundle" and "ui/main.bundle" reach it as the same string. ToLower uses
                // the current culture. A null fileName throws NullReferenceException at this call,
                // before VFSManager is reached. version and crc default to 0 and pass through
                // unchanged.
                return Singleton<VFSManager>.instance.Exists(fileName.ToLower(), version, crc);
            }

            /// <summary>
            /// 读取资源数据
            /// </summary>
            /// <param name="fileName"></param>
            /// <returns></returns>
            public static byte[] ReadData(string fileName, uint version = 0, uint crc = 0)
            {
                // Reads under the lowercased name, passing version and crc as given, and returns
                // the byte[] from VFSManager.ReadData.
                return Singleton<VFSManager>.instance.ReadData(fileName.ToLower(), version, crc);
            }

            /// <summary>
            /// Async form of ReadData. It lowercases the name the same way and passes version and
            /// crc through, but returns a Runnable&lt;byte[]&gt; at once instead of the bytes.
            /// </summary>
            public static Runnable<byte[]> ReadDataAsync(string fileName, uint version = 0, uint crc = 0)
            {
                return Singleton<VFSManager>.instance.ReadDataAsync(fileName.ToLower(), version, crc);
            }

            /// <summary>
            /// 写入资源数据
            /// </summary>
            /// <param name="fileName"></param>
            /// <returns></returns>
            public static void WriterData(string fileName, byte[] bytes, uint version = 0, uint crc = 0)
            {
                // Writes under the lowercased name. The bytes array reference is passed on; no
                // copy is made in this wrapper.
                Singleton<VFSManager>.instance.WriterData(fileName.ToLower(), bytes, version, crc);
            }

            /// <summary>
            /// 写入资源数据
            /// </summary>
            /// <param name="fileName"></param>
            /// <returns></returns>
            public static Runnable WriteDataAsync(string fileName, byte[] bytes, uint version = 0, uint crc = 0)
            {
                // Async write, with the same lowercasing and argument order as WriterData. It
                // returns the non-generic Runnable that VFSManager.WriteDataAsync produces.
                return Singleton<VFSManager>.instance.WriteDataAsync(fileName.ToLower(), bytes, version, crc);
            }
        }

        /// <summary>
        /// Wraps the static WebService. Most methods return a request or Runnable for the caller to
        /// drive. The two POST overloads instead create, fill, start and execute a request in one
        /// chain and hand the outcome to a callback.
        /// </summary>
        public sealed class Web
        {
            /// <summary>
            /// 提交数据
            /// </summary>
            /// <param name="url"></param>
            /// <param name="bytes"></param>
            /// <returns></returns>
            public static WebRequest UploadData(string url, byte[] bytes)
            {
                // Creates a PUT request, not a POST, and attaches the bytes. Unlike the POST
                // overloads below, this wrapper does not call OnStart or Execute on the returned
                // WebRequest.
                return WebService.CreateRequest(url, WebMethod.PUT).UploadData(bytes);
            }

            /// <summary>
            /// 获取数据
            /// </summary>
            /// <param name="url"></param>
            /// <returns></returns>
            public static Runnable<byte[]> DownloadData(string url)
            {
                // Goes through DownloadAssetBytes and returns a Runnable<byte[]> rather than a
                // request object.
                return WebService.DownloadAssetBytes(url);
            }

            /// <summary>
            /// String-based POST. body and header are both plain strings passed to WebService.Post,
            /// unlike the POST overloads that take an object payload and a dictionary of headers.
            /// </summary>
            public static Runnable<string> Post(string url, string body, string header)
            {
                return WebService.Post(url, body, header);
            }

            /// <summary>
            /// GET with one header string. The response comes back as Runnable&lt;string&gt;.
            /// </summary>
            public static Runnable<string> Get(string url, string header)
            {
                return WebService.Get(url, header);
            }

            /// <summary>
            /// Exposes request creation for any WebMethod. Upload, headers, OnStart and Execute are
            /// left to the caller; the POST overloads below show that order.
            /// </summary>
            public static WebRequest CreateRequest(string uri, WebMethod method)
            {
                return WebService.CreateRequest(uri, method);
            }

            public static void POST(string url, object data, Action<Runnable<string>> callback)
            {
                // Chains the steps in order: create a POST request, attach the object payload,
                // OnStart, then Execute<string>(callback). The callback receives the
                // Runnable<string> itself and must read the result from it.
                WebService.CreateRequest(url, WebMethod.POST).UploadData(data).OnStart().Execute<string>(callback);
            }

            public static void POST(string url, object data, Dictionary<string, string> header, Action<Runnable<string>> callback)
            {

                // Same chain as the other POST overload, with SetHeadder(header) placed after the
                // payload and before OnStart, so the headers are set before the request starts.
                WebService.CreateRequest(url, WebMethod.POST).UploadData(data).SetHeadder(header).OnStart().Execute<string>(callback);
            }
        }

        /// <summary>
        /// 网络服务器管理
        /// </summary>
        public sealed class Network
        {
            /// <summary>
            /// 连接到一个服务器
            /// </summary>
            /// <param name="url"></param>
            /// <returns></returns>
            public static async Task<WebSocket> OnConnectWebSocket<T>(string name, string url, params IChannelHandler[] handlers) where T : INetworkSerialized
            {
                // Awaits the NetManager task and returns its WebSocket. An exception from
                // OnConnectWebSocket surfaces from this awaited call. T, constrained to
                // INetworkSerialized, is only passed on as a type argument.
                return await Singleton<NetManager>.instance.OnConnectWebSocket<T>(name, url, handlers);
            }

            /// <summary>
            /// 连接到一个服务器
            /// </summary>
            /// <returns></returns>
            public static async Task<TCPChannel> OnConnectTcpSocket<T>(string name, string address, ushort port, params IChannelHandler[] handlers) where T : INetworkSerialized
            {
                // TCP form. Address and port are separate, and the port's ushort type limits it to
                // 0–65535. name is the same kind of string that CloseConnect and GetChannel take.
                return await Singleton<NetManager>.instance.OnConnectTcpSocket<T>(name, address, port, handlers);
            }

            /// <summary>
            /// 连接到一个kcp服务器
            /// </summary>
            /// <returns></returns>
            public static async Task<KCPChannel> OnConnectKcpSocket<T>(string name, int cid, string address, ushort port, params IChannelHandler[] handlers) where T : INetworkSerialized
            {
                // KCP form. It adds an int cid ahead of address and port but is otherwise the same
                // await-and-return wrapper as the TCP and WebSocket calls.
                return await Singleton<NetManager>.instance.OnConnectKcpSocket<T>(name, cid, address, port, handlers);
            }

            /// <summary>
            /// 断开与服务器的链接
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public static async Task CloseConnect(string name)
            {
                // Awaited, so callers can wait for the close to finish. An exception from
                // NetManager.CloseConnect comes out of the returned Task.
                await Singleton<NetManager>.instance.CloseConnect(name);
            }

            /// <summary>
            /// 获得与服务器的链接
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public static IChannel GetChannel(string name)
            {
                // Synchronous lookup by name. It returns the IChannel interface, so the typed
                // channel from a connect call is seen here only through that interface.
                return Singleton<NetManager>.instance.GetChannel(name);
            }
        }

        /// <summary>
        ///  DEBUG模式管理器
        /// </summary>
        public sealed class Console
        {
            /// <summary>
            /// 打印日志
            /// </summary>
            /// <param name="message"></param>
            public static void WriteLine(object message)
            {
                // string.Format turns a null message into an empty string, so null logs as "[INFO]
                // " and 42 logs as "[INFO] 42".
                UnityEngine.Debug.Log(string.Format("[INFO] {0}", message));
            }

            /// <summary>
            /// 打印日志
            /// </summary>
            /// <param name="message"></param>
            public static void WriteLine(params object[] message)
            {
                // Joins all arguments with commas into one line, so WriteLine(1, "a", true) logs
                // "[INFO] 1,a,True". The joined string binds to the object overload, not back to
                // this one, because a normal-form match beats a params expansion.
                WriteLine(string.Join(",", message));
            }

            /// <summary>
            /// 信息Log打印支持参数
            /// </summary>
            /// <param name="format"></param>
            /// <param name="args"></param>
            public static void WriteLineFormat(string format, params object[] args)
            {
                // Formats first and then adds the tag, so WriteLineFormat("{0}/{1}", 3, 4) logs
                // "[INFO] 3/4". A placeholder index with no matching argument makes string.Format
                // throw FormatException before anything is logged.
                WriteLine(string.Format(format, args));
            }

            /// <summary>
            /// 打印错误日志
            /// </summary>
            /// <param name="message"></param>
            public static void WriteError(object message)
            {
                // Error level goes through Debug.LogError with an [ERROR] prefix. Null handling is
                // the same as in WriteLine.
                UnityEngine.Debug.LogError(string.Format("[ERROR] {0}", message));
            }

            /// <summary>
            /// 打印错误日志
            /// </summary>
            /// <param name="message"></param>
            public static void WriteError(params object[] message)
            {
                // Comma-joins like the WriteLine params overload, then binds to the object
                // overload above.
                WriteError(string.Join(",", message));
            }

            /// <summary>
            /// 错误Log打印支持参数
            /// </summary>
            /// <param name="format"></param>
            /// <param name="args"></param>
            public static void WriteErrorFormat(string format, params object[] args)
            {
                // Same format-then-tag order as WriteLineFormat, and the same FormatException on a
                // missing argument.
                WriteError(string.Format(format, args));
            }

            /// <summary>
            /// 打印警告日志
            /// </summary>
            /// <param name="message"></param>
            public static void WriterWarning(object message)
            {
                // Warning level goes through Debug.LogWarning with a [WARNING] prefix.
                UnityEngine.Debug.LogWarning(string.Format("[WARNING] {0}", message));
            }

            /// <summary>
            /// 打印警告日志
            /// </summary>
            /// <param name="message"></param>
            public static void WriterWarning(params object[] message)
            {
                // Comma-joins, then binds to the object overload, as in the other params
                // overloads.
                WriterWarning(string.Join(",", message));
            }

            /// <summary>
            /// 警告Log打印支持参数
            /// </summary>
            /// <param name="format"></param>
            /// <param name="args"></param>
            public static void WriterWarningFormat(string format, params object[] args)
            {
                // Formats, then tags as a warning through the object overload.
                WriterWarning(string.Format(format, args));
            }
        }

        /// <summary>
        /// 资源管理器
        /// </summary>
        public sealed class Resource
        {
            /// <summary>
            /// 预加载本地Bundle
            /// 预加载
            /// </summary>
            public static LoadingBundleRunnable PreLoadBundle(string module)
            {
                // Returns the LoadingBundleRunnable for the module so the caller can follow or
                // chain the preload.
                return Singleton<ResourceManager>.instance.PreLoadBundle(module);
            }

            /// <summary>
            /// 加载场景
            /// </summary>
            /// <param name="name"></param>
            public static SceneLoadRunnable LoadScene(string name)
            {
                // Although its name lacks Async, this forwards to LoadSceneAsync and returns a
                // SceneLoadRunnable rather than a loaded scene.
                return Singleton<ResourceManager>.instance.LoadSceneAsync(name);
            }

            /// <summary>
            /// 加载本地资源文件
            /// </summary>
            /// <param name="url"></param>
            /// <param name="bind">[bind：如果是资源文件则绑定到指定gameObject上]</param>
            /// <returns></returns>
            public static Object LoadAsset(string url, GameObject bind = null)
            {
                // The non-generic form instantiates the generic one with UnityEngine.Object (the
                // alias declared at the top), so callers get the base Object type and cast as
                // needed.
                return LoadAsset<Object>(url, bind);
            }

            /// <summary>
            /// 加载本地资源文件
            /// </summary>
            /// <param name="url"></param>
            /// <param name="bind">[bind：如果是资源文件则绑定到指定gameObject上]</param>
            /// <returns></returns>
            public static Runnable<Object> LoadAssetAsync(string url, GameObject bind = null)
            {
                // Async non-generic form, also fixed to UnityEngine.Object.
                return LoadAssetAsync<Object>(url, bind);
            }

            /// <summary>
            /// 加载本地资源文件
            /// </summary>
            /// <param name="url"></param>
            /// <param name="bind">[bind：如果是资源文件则绑定到指定gameObject上]</param>
            /// <returns></returns>
            public static T LoadAsset<T>(string url, GameObject bind = null) where T : Object
            {
                // The single synchronous path to ResourceManager.LoadAsset<T>. bind is null unless
                // given and passes through unchanged.
                return Singleton<ResourceManager>.instance.LoadAsset<T>(url, bind);
            }

            /// <summary>
            /// 加载本地资源文件
            /// </summary>
            /// <param name="url"></param>
            /// <param name="bind"></param>
            /// <returns></returns>
            public static Runnable<T> LoadAssetAsync<T>(string url, GameObject bind = null) where T : Object
            {
                // Async counterpart. The Runnable<T> is returned as ResourceManager creates it.
                return Singleton<ResourceManager>.instance.LoadAssetAsync<T>(url, bind);
            }

            /// <summary>
            /// 加载网络资源文件
            /// </summary>
            /// <param name="url"></param>
            /// <param name="name"></param>
            /// <param name="bind"></param>
            /// <returns></returns>
            public static Runnable<T> LoadNetworkAssetAsync<T>(string url, string name = "", GameObject bind = null, uint version = 0, uint crc = 0) where T : Object
            {
                // Passes url, name, bind, version and crc in that order to LoadNetworkAsync. name
                // defaults to an empty string, and version and crc default to 0, as in the File
                // wrappers.
                return Singleton<ResourceManager>.instance.LoadNetworkAsync<T>(url, name, bind, version, crc);
            }


            /// <summary>
            /// 加载网络资源包
            /// </summary>
            /// <param name="url"></param>
            /// <returns></returns>
            public static Runnable LoadNetworkBundleAsync(string url, uint version = 0, uint crc = 0)
            {
                // Bundle download. It returns a non-generic Runnable; version and crc default to
                // 0.
                return Singleton<ResourceManager>.instance.LoadNetworkBundleAsync(url, version, crc);
            }

            /// <summary>
            /// 释放掉资源对象
            /// </summary>
            /// <param name="target"></param>
            public static void Release(Object target)
            {
                // Takes the asset object itself rather than its url. How the reference is released
                // is up to ResourceManager.Release.
                Singleton<ResourceManager>.instance.Release(target);
            }


            /// <summary>
            /// 获得更新资源
            /// </summary>
            /// <returns>The update resource async.</returns>
            public static CheckUpdateRunnable CheckUpdateAssetList(string module)
            {
                // Checking and updating are separate calls. This one takes a module name, while
                // UpdateModuleAssetList takes an explicit List<PackageInfo>.
                return Singleton<ResourceManager>.instance.CheckUpdateAssetList(module);
            }

            /// <summary>
            /// 更新资源
            /// </summary>
            /// <returns>The update resource async.</returns>
            public static UpdateResourceRunnable UpdateModuleAssetList(List<PackageInfo> update)
            {
                // Passes the list reference on. Which packages it contains is the caller's choice.
                return Singleton<ResourceManager>.instance.UpdateModuleAssetList(update);
            }
        }

        /// <summary>
        /// 事件注册器
        /// </summary>
        public sealed class Events
        {
            /// <summary>
            /// 触发一个事件
            /// </summary>
            /// <param name="evtName"></param>
            /// <param name="evtData"></param>
            /// <returns></returns>
            public static void Notify(String evtName, object evtData = null)
            {
                // Fires by name. evtData defaults to null and is forwarded as the event payload.
                Singleton<EventSystem>.instance.NotiflyEvent(evtName, evtData);
            }

            /// <summary>
            /// 触发一个事件
            /// </summary>
            /// <param name="argsData"></param>
            /// <returns></returns>
            public static void Notify<T>(T argsData) where T : EventArgsData<T>
            {
                // Uses typeof(T).Name as the event name. For a T whose class name is Foo,
                // Notify(arg) and Notify("Foo", arg) reach the same name, and the Register<T>
                // overloads listen under it too.
                Singleton<EventSystem>.instance.NotiflyEvent(typeof(T).Name, argsData);
            }

            /// <summary>
            /// 注销所有事件
            /// </summary>
            public static void Clear()
            {
                Singleton<EventSystem>.instance.Clear(string.Empty);
            }

            /// <summary>
            /// 注销一个事件
            /// </summary>
            public static void Clear(String evtName)
            {
                // Clears one event name through the same EventSystem.Clear method that the
                // parameterless Clear uses.
                Singleton<EventSystem>.instance.Clear(evtName);
            }


            /// <summary>
            /// 绑定一次事件
            /// </summary>
            /// <param name="evtName"></param>
            /// <param name="callback"></param>
            public static void Once(string evtName, Action<object> callback)
            {
                // The only difference from Register(evtName, callback) is the true passed as the
                // second argument; Register passes false.
                Singleton<EventSystem>.instance.Register(evtName, true, callback);
            }

            /// <summary>
            /// 绑定事件
            /// </summary>
            /// <param name="evtName"></param>
            /// <param name="callback"></param>
            public static void Register(string evtName, Action<object> callback)
            {
                // The callback receives the payload as object. Unregister(evtName, callback)
                // passes the same delegate reference on to EventSystem.Unregister.
                Singleton<EventSystem>.instance.Register(evtName, false, callback);
            }

            /// <summary>
            /// 解绑事件
            /// </summary>
            /// <param name="evtName"></param>
            /// <param name="callback"></param>
            public static void Unregister(string evtName, Action<object> callback)
            {
                // The delegate is forwarded unchanged. Two separately written lambdas with the
                // same body are different delegates, so keep the instance that was registered.
                Singleton<EventSystem>.instance.Unregister(evtName, callback);
            }

            /// <summary>
            /// 绑定一次事件
            /// </summary>
            /// <param name="evtName"></param>
            /// <param name="callback"></param>
            public static void Once(string evtName, Action callback)
            {
                // Turns the parameterless Action into an Action<object> by binding it as the
                // target of the InvokeEvent extension. The payload is dropped when the event
                // fires.
                Singleton<EventSystem>.instance.Register(evtName, true, callback.InvokeEvent);
            }

            /// <summary>
            /// 绑定事件
            /// </summary>
            /// <param name="evtName"></param>
            /// <param name="callback"></param>
            public static void Register(string evtName, Action callback)
            {
                // Same binding as Once(string, Action), with false as the flag. The delegate's
                // target is the callback instance and its method is InvokeEvent, so Unregister
                // must be given that same Action instance.
                Singleton<EventSystem>.instance.Register(evtName, false, callback.InvokeEvent);
            }

            /// <summary>
            /// 绑定事件
            /// </summary>
            /// <param name="callback"></param> 
            public static void Register<T>(Action callback) where T : EventArgsData<T>
            {
                // The event name is typeof(T).Name, as in Notify<T>. InvokeEvent discards the
                // argsData sent with Notify<T>.
                Singleton<EventSystem>.instance.Register(typeof(T).Name, false, callback.InvokeEvent);
            }

            /// <summary>
            /// 绑定事件
            /// </summary>
            /// <param name="callback"></param>
            public static void Register<T>(Action<T> callback) where T : EventArgsData<T>
            {
                // Each call wraps callback in a new lambda that casts the object payload to T. The
                // lambda, not callback, is what EventSystem receives. A payload that is not a T
                // makes the cast throw InvalidCastException when the event fires.
                Singleton<EventSystem>.instance.Register(typeof(T).Name, false, (args) => { callback.Invoke((T)args); });
            }

            /// <summary>
            /// 解绑事件
            /// </summary>
            /// <param name="evtName"></param>
            /// <param name="callback"></param> 
            public static void Unregister(string evtName, Action callback)
            {
                // Rebinds callback to InvokeEvent. This yields a delegate with the same target and
                // method as the one that Register(string, Action) or Once(string, Action) built
                // from the same instance.
                Singleton<EventSystem>.instance.Unregister(evtName, callback.InvokeEvent);
            }

            /// <summary>
            /// 订阅服务的事件
            /// </summary>
            public static void Subscribe<T>() where T : IEventHandle
            {
                // Forwards typeof(T). The generic form requires IEventHandle, while the Type
                // overload accepts any Type.
                Subscribe(typeof(T));
            }

            /// <summary>
            /// 取消订阅服务的事件
            /// </summary>
            public static void Unsubscribe<T>() where T : IEventHandle
            {
                // Mirror of Subscribe<T>, using the same typeof(T).
                Unsubscribe(typeof(T));
            }


            /// <summary>
            /// 订阅服务的事件
            /// </summary>
            /// <param name="type"></param>
            public static void Subscribe(Type type)
            {
                // Passes a Type, not an instance, to EventSystem.Subscribe.
                Singleton<EventSystem>.instance.Subscribe(type);
            }

            /// <summary>
            /// 取消订阅服务的事件
            /// </summary>
            /// <param name="type"></param>
            public static void Unsubscribe(Type type)
            {
                // Counterpart of Subscribe(Type). Pass the same Type to undo it.
                Singleton<EventSystem>.instance.Unsubscribe(type);
            }
        }

        /// <summary>
        /// 无参回调作为事件回调：同一回调得到相等的委托，反注册才能找到它
        /// </summary>
        private static void InvokeEvent(this Action callback, object evtData)
        {
            // Ignores evtData and calls the wrapped Action. Being a private extension inside
            // Client, it can only be bound by Client and its nested classes.
            callback.Invoke();
        }

        /// <summary>
        /// 任务系统
        /// </summary>
        public sealed class Running
        {
            /// <summary>
            /// 创建一个任务
            /// </summary>
            /// <returns></returns>
            public static bool TryGetOrCreate<T>(string key, out T result) where T : IRunning
            {
                // Returns the bool from RunnableManager.TryGetOrCreate for the key. Combine uses
                // this method to obtain both of its runnables.
                return Singleton<RunnableManager>.instance.TryGetOrCreate(key, out result);

            }

            /// <summary>
            /// 创建一个任务
            /// </summary>
            /// <returns></returns>
            public static Runnable<T> FromResult<T>(T args)
            {
                // Wraps a ready value in a Runnable<T> through FromCompleted. For an int argument,
                // C# picks this generic overload over FromResult(object) because T = int is an
                // exact match.
                return Singleton<RunnableManager>.instance.FromCompleted(args);
            }

            /// <summary>
            /// 创建一个任务
            /// </summary>
            /// <returns></returns>
            public static Runnable<T> FromException<T>(Exception ex)
            {
                // T cannot be inferred from an Exception argument, so callers must write it
                // explicitly, as in FromException<int>(ex).
                return Singleton<RunnableManager>.instance.FromException<T>(ex);
            }

            /// <summary>
            /// 创建一个任务
            /// </summary>
            /// <returns></returns>
            public static Runnable FromResult(object args)
            {
                // Non-generic counterpart of FromResult<T>. The value travels as object.
                return Singleton<RunnableManager>.instance.FromCompleted(args);
            }

            /// <summary>
            /// 创建一个任务
            /// </summary>
            /// <returns></returns>
            public static Runnable FromException(Exception ex)
            {
                // Non-generic faulted runnable, for callers with no result type.
                return Singleton<RunnableManager>.instance.FromException(ex);
            }

            /// <summary>
            /// 合并任务
            /// </summary>
            /// <param name="runnables"></param>
            /// <returns></returns>
            public static Runnable Combine(params Runnable[] runnables)
            {
                // A fresh GUID as the key means each Combine call asks for an entry under a key no
                // earlier call used. This first one is the ParallelRunnable that receives every
                // input.
                TryGetOrCreate(Guid.NewGuid().ToString(), out ParallelRunnable parallel);
                // Gives each input to the parallel runnable in array order. An empty array leaves
                // it with none.
                foreach (var runnable in runnables)
                {
                    parallel.Execute(runnable);
                }
                // A second runnable, also under a fresh GUID, serves as the outer runnable that is
                // returned.
                TryGetOrCreate(Guid.NewGuid().ToString(), out Runnable combined);
                // Executes the parallel runnable through the outer one and casts the return value
                // to Runnable. The cast throws InvalidCastException if Execute returns some other
                // type.
                return (Runnable)combined.Execute(parallel);
            }
        }

        /// <summary>
        /// 客户端辅助器
        /// </summary>
        public sealed class Tools
        {
            /// <summary>
            /// 回调调度信息
            /// </summary>
            public static ScheduleCancelToken Scheduled(float time, Action action)
            {
                // Hands time and action to UnityHandler.Scheduled and returns its
                // ScheduleCancelToken, the only handle this wrapper gives back.
                return UnityHandler.Scheduled(time, action);
            }

            /// <summary>
            /// 增加帧更新
            /// </summary>
            /// <param name="onUpdateCallback"></param>
            public static void AddUpdate(Action onUpdateCallback)
            {
                // Registers a per-frame callback. RemoveCallback is the wrapper that takes an
                // Action back out by reference.
                UnityHandler.AddUpdate(onUpdateCallback);
            }

            /// <summary>
            /// 移除回调
            /// </summary>
            /// <param name="callback"></param>
            public static void RemoveCallback(Action callback)
            {
                // This is the only remove wrapper in this class. AddUpdate, AddFixedUpdate and
                // LateUpdate have no remove call of their own here.
                UnityHandler.RemoveCallback(callback);
            }

            /// <summary>
            /// 增加固定帧更新
            /// </summary>
            /// <param name="callback"></param>
            public static void AddFixedUpdate(Action callback)
            {
                // Fixed-update counterpart of AddUpdate.
                UnityHandler.AddFixedUpdate(callback);
            }

            /// <summary>
            /// 开启协程
            /// </summary>
            /// <param name="enumerator"></param>
            public static Coroutine StartCoroutine(IEnumerator enumerator)
            {
                // Returns the Coroutine handle that StopCoroutine takes.
                return UnityHandler.OnStartCoroutine(enumerator);
            }

            /// <summary>
            /// 关闭协程
            /// </summary>
            /// <param name="coroutine"></param>
            public static void StopCoroutine(Coroutine coroutine)
            {
                // Stops by handle. Pass the Coroutine that StartCoroutine returned.
                UnityHandler.OnStopCoroutine(coroutine);
            }

            /// <summary>
            /// 操作协程的实现回调
            /// </summary>
            /// <param name="startup"></param>
            public static void RegisterConroutineStartu(Action<IEnumerator> startup, Action<Coroutine> stop)
            {
                // Passes a start action and a stop action together. Their Action<IEnumerator> and
                // Action<Coroutine> shapes match the arguments of StartCoroutine and
                // StopCoroutine.
                UnityHandler.RegisterConroutineStartu(startup, stop);
            }

            /// <summary>
            /// 操作协程的实现回调
            /// </summary>
            public static void ClearConroutineStartup()
            {
                // Takes no arguments and forwards to UnregisterConroutineStartu.
                UnityHandler.UnregisterConroutineStartu();
            }

            /// <summary>
            /// 监听锁对象的销毁
            /// </summary>
            /// <param name="gameObject"></param>
            public static void DestroyCallback(GameObject gameObject, Action action)
            {
                // Ties action to gameObject through UnityHandler.ListenDestory.
                UnityHandler.ListenDestory(gameObject, action);
            }

            /// <summary>
            /// 监听锁对象的销毁
            /// </summary>
            /// <param name="gameObject"></param>
            public static void DestroyCallback<T>(GameObject gameObject, Action<T> action, T args)
            {
                // The generic form carries args beside action, so no closure is needed to pass a
                // value.
                UnityHandler.ListenDestory(gameObject, action, args);
            }

            /// <summary>
            ///等待多少秒执行
            /// </summary>
            /// <param name="time"></param>
            /// <param name="action"></param>
            public static void Wait(float time, Action action)
            {
                // Delayed call that returns nothing, unlike Scheduled, which returns a cancel
                // token.
                UnityHandler.Wait(time, action);
            }

            /// <summary>
            ///在所有渲染完成后执行
            /// </summary>
            /// <param name="action"></param>
            public static void WaitFrameEnd(Action action)
            {
                // Forwards to WaitFrameEnd with no delay value.
                UnityHandler.WaitFrameEnd(action);
            }

            /// <summary>
            ///倒计时
            /// </summary>
            /// <param name="time"></param>
            /// <param name="interval"></param>
            /// <param name="isadd"></param>
            /// <param name="callback"></param>
            public static ScheduleCancelToken Countdown(int time, int interval, bool isadd, Action<int> callback)
            {
                // Passes time, interval, isadd and callback unchanged and returns UnityHandler's
                // cancel token. The callback takes an int.
                return UnityHandler.Countdown(time, interval, isadd, callback);
            }

            /// <summary>
            /// 帧末尾更新
            /// </summary>
            /// <param name="action"></param>
            public static void LateUpdate(Action action)
            {
                // Named LateUpdate, but registers through UnityHandler.AddLate.
                UnityHandler.AddLate(action);
            }

            /// <summary>
            /// 添加监听
            /// </summary>
            /// <param name="gameObject"></param>
            /// <param name="eventNames"></param>
            /// <param name="callback"></param>
            public static void UnityEventListener(GameObject gameObject, UnityEventNames eventNames, Action<object> callback)
            {
                // Forwards the object, the UnityEventNames value and an object-typed callback to
                // AddUnityEventListener.
                UnityHandler.AddUnityEventListener(gameObject, eventNames, callback);
            }

            /// <summary>
            /// 运行在主线程
            /// </summary>
            /// <param name="action"></param>
            public static void RunningInMainThread(Action action)
            {
                // A single forward to UnityHandler.RunningInMainThread.
                UnityHandler.RunningInMainThread(action);
            }

            /// <summary>
            /// 运行在主线程
            /// </summary>
            /// <param name="action"></param>
            public static void RunningInMainThread<T>(Action<T> action, T args)
            {
                // Captures action and args in a closure and sends that parameterless Action
                // through the overload above. args is the value passed into this call.
                RunningInMainThread(() =>
                {
                    action.Invoke(args);
                });
            }

            /// <summary>
            /// 哈希
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Sha256(string value)
            {
                // Delegates to StringExtension.Sha256 and returns its string unchanged.
                return StringExtension.Sha256(value);
            }
        }

        /// <summary>
        /// 通用 多态虚拟组混件
        /// </summary>
        public sealed class Avatar
        {
            /// <summary>
            /// 获取或初始化
            /// </summary>
            public static bool EnsureInitializedAvatarBuilded()
            {
                // Returns the bool from EnsureAvatarInitialized. The wrapper's name differs from
                // the manager method it calls.
                return Singleton<AvatarInstance>.instance.EnsureAvatarInitialized();
            }

            /// <summary>
            /// 获取或初始化
            /// </summary>
            public static bool EnsureAvatarBuildedGroupName(string groupName)
            {
                // Same kind of check, scoped to one groupName.
                return Singleton<AvatarInstance>.instance.EnsureAvatarBuildedGroupName(groupName);
            }

            /// <summary>
            /// 通用 多态虚拟组混件
            /// </summary>
            /// <param name="args"></param>
            public static void Initialized(AvatarOptions args)
            {
                // Passes the AvatarOptions object on to AvatarInstance.Initialized.
                Singleton<AvatarInstance>.instance.Initialized(args);
            }

            /// <summary>
            ///  清理元素
            /// </summary>
            /// <param name="element"></param>
            public static void ClearElement(int element)
            {
                // Elements are addressed by int ids in this and the other element wrappers.
                Singleton<AvatarInstance>.instance.ClearElement(element);
            }


            /// <summary>
            /// 展示元素
            /// </summary>
            /// <param name="element"></param>
            public static void ShowInView(int element)
            {
                // Forwards the element id to ShowInView.
                Singleton<AvatarInstance>.instance.ShowInView(element);
            }

            /// <summary>
            /// 导出元素数据
            /// </summary>
            /// <param name="configName"></param>
            public static void ExportConfig(string configName)
            {
                // Passes configName on. ImportConfig below takes a string named config instead.
                Singleton<AvatarInstance>.instance.ExportConfig(configName);
            }

            /// <summary>
            /// 获得元素
            /// <param name="element"></param> 
            /// </summary>
            public static ElementData GetElementData(int element)
            {
                // Returns the ElementData that AvatarInstance holds for the id.
                return Singleton<AvatarInstance>.instance.GetElementData(element);
            }

            /// <summary>
            /// 获得元素行为组件
            /// <param name="element"></param> 
            /// </summary>
            public static ElementComponent GetElementComponent(int element)
            {
                // Returns the ElementComponent for the id, separate from the ElementData lookup
                // above.
                return Singleton<AvatarInstance>.instance.GetElementComponent(element);
            }

            /// <summary>
            /// 导入配置
            /// </summary>
            /// <param name="config"></param>
            public static void ImportConfig(string config)
            {
                // Passes the config string to AvatarInstance.ImportConfig.
                Singleton<AvatarInstance>.instance.ImportConfig(config);
            }

            /// <summary>
            ///  
            ///初始化激活使用
            /// </summary>
            /// <param name="elementData"></param>
            public static void SetElementData(List<ElementData> elementData)
            {
                // List overload. It takes no runnable, unlike the overload below.
                Singleton<AvatarInstance>.instance.SetElementData(elementData);
            }

            /// <summary>
            ///  
            ///设置元素加载完成后执行
            /// </summary>
            /// <param name="element"></param>
            public static void SetElementData(ParallelRunnable executed, ElementData element)
            {
                // Takes a ParallelRunnable together with one ElementData and forwards both to
                // AvatarInstance.
                Singleton<AvatarInstance>.instance.SetElementData(executed, element);
            }

            /// <summary>
            /// 混件
            /// </summary>
            public static void Combine()
            {
                // Parameterless call to AvatarInstance.Combine. It has no link to Running.Combine.
                Singleton<AvatarInstance>.instance.Combine();
            }

            /// <summary>
            /// 上传元素
            /// </summary>
            public static void UploadAsset(int element)
            {
                // Forwards the element id to UploadAsset.
                Singleton<AvatarInstance>.instance.UploadAsset(element);
            }


            /// <summary>
            /// 预览元素
            /// </summary>
            public static void PreviewAsset(int element)
            {
                // Forwards the element id to PreviewAsset.
                Singleton<AvatarInstance>.instance.PreviewAsset(element);
            }

            /// <summary>
            /// 禁用元素
            /// </summary>
            public static void DisableElement(int element)
            {
                // Disable and enable are separate calls, each taking the element id.
                Singleton<AvatarInstance>.instance.DisableElement(element);
            }

            /// <summary>
            /// 启用元素
            /// </summary>
            /// <param name="element"></param>
            public static void EnableElement(int element)
            {
                // Counterpart of DisableElement.
                Singleton<AvatarInstance>.instance.EnableElement(element);
            }
            /// <summary>
            /// 播放动画
            /// </summary>
            /// <param name="name"></param>
            public static void PlayAction(string name)
            {
                // Plays by a name string.
                Singleton<AvatarInstance>.instance.PlayAction(name);
            }

            /// <summary>
            /// 播放表情动画
            /// </summary>
            /// <param name="emotionData"></param>
            public static void PlayFaceAction(Dictionary<int, float> emotionData)
            {
                // Passes the dictionary reference, with int keys and float values, to
                // PlayFaceAction.
                Singleton<AvatarInstance>.instance.PlayFaceAction(emotionData);
            }
        }

        /// <summary>
        /// 涂鸦器
        /// </summary>
        public sealed class Drawing
        {
            /// <summary>
            /// 元素 涂鸦 数据导入
            /// </summary>
            /// <param name="data"></param>
            public static void ElementGraffiti(string data)
            {
                // The data string is passed on unparsed.
                Singleton<DrawingInstance>.instance.ElementGraffiti(data);
            }

            /// <summary>
            /// 退出涂鸦
            /// </summary>
            public static void ExitGraffiti()
            {
                Singleton<DrawingInstance>.instance.ExitGraffiti();
            }

            /// <summary>
            /// 保存
            /// </summary>
            /// <param name="name"></param>
            public static void Save(string name)
            {
                // Saves under the given name. PublishGraffiti takes a name in the same way.
                Singleton<DrawingInstance>.instance.Save(name);
            }


            /// <summary>
            /// 发布当前数据
            /// </summary>
            /// <param name="name"></param>
            public static void PublishGraffiti(string name)
            {
                Singleton<DrawingInstance>.instance.PublishGraffiti(name);
            }

            /// <summary>
            /// 画笔
            /// </summary>
            /// <param name="brush"></param>
            public static void SetPaintbrushType(int brush)
            {
                // The brush is chosen by an int passed on as-is.
                Singleton<DrawingInstance>.instance.SetPaintbrushType(brush);
            }

            /// <summary>
            /// 颜色
            /// </summary>
            /// <param name="hexadecimal"></param>
            public static void SetPaintbrushColor(string hexadecimal)
            {
                // The colour arrives as a string and is handed over unparsed.
                Singleton<DrawingInstance>.instance.SetPaintbrushColor(hexadecimal);
            }

            /// <summary>
            /// 宽度
            /// </summary>
            /// <param name="width"></param>
            public static void SetPaintbrushWidth(float width)
            {
                // Width is a float passed without checks.
                Singleton<DrawingInstance>.instance.SetPaintbrushWidth(width);
            }

            /// <summary>
            /// 导入涂鸦像素数据
            /// </summary>
            public static void ImportGraffitiTexture()
            {
                Singleton<DrawingInstance>.instance.ImportGraffitiTexture();
            }

            /// <summary>
            /// 创建新的图层
            /// </summary>
            /// <param name="name">图层名字</param>
            public static void NewLayer(string name)
            {
                // Creates a layer by name. SelectionLayer takes that same kind of name to switch
                // to it.
                Singleton<DrawingInstance>.instance.NewLayer(name);
            }

            /// <summary>
            /// 切换图层
            /// </summary>
            /// <param name="name"></param>
            public static void SelectionLayer(string name)
            {
                Singleton<DrawingInstance>.instance.SelectionLayer(name);
            }

            /// <summary>
            /// 删除图层
            /// </summary>
            public static void DeleteLayer()
            {
                // Takes no name, unlike NewLayer and SelectionLayer.
                Singleton<DrawingInstance>.instance.DeleteLayer();
            }

            /// <summary>
            /// 设置图层透明度
            /// </summary>
            /// <param name="alpha"></param>
            public static void SetLayerAlpha(float alpha)
            {
                // Alpha is passed on unchecked.
                Singleton<DrawingInstance>.instance.SetLayerAlpha(alpha);
            }

            /// <summary>
            /// 设置图层大小
            /// </summary>
            /// <param name="size"></param>
            public static void SetLayerSize(float size)
            {
                Singleton<DrawingInstance>.instance.SetLayerSize(size);
            }

            /// <summary>
            /// 撤销 前进
            /// </summary>
            /// <param name="isBackup"></param>
            public static void Undo(int isBackup)
            {
                // Forwards the int unchanged to DrawingInstance.Undo.
                Singleton<DrawingInstance>.instance.Undo(isBackup);
            }

            /// <summary>
            /// 设置排序
            /// </summary>
            /// <param name="index"></param>
            public static void SetSort(int index)
            {
                // Forwards the int index to SetSort.
                Singleton<DrawingInstance>.instance.SetSort(index);
            }
        }
    }
}
