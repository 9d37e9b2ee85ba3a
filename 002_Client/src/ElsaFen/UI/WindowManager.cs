/*
 * Manages UI windows. It owns two overlay UI cameras, opens windows by type, and closes them
 * either by destroying them or by keeping them in a cache for reuse. Each window type must carry a
 * UIOptions attribute giving its prefab path, display name, sort layer and open and close easing.
 * Opening checks the open list, then the cache, then loads the prefab synchronously or
 * asynchronously. Every path that produces a window ends in Reactive, which registers the window
 * as open, initialises it and places it on its layer canvas from UILayer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.Universal;
using ElsaFen.Execute;

namespace ElsaFen.UI
{
    /// <summary>
    /// UI窗口管理
    /// </summary>
    internal class WindowManager : Singleton<WindowManager>
    {
        //背景摄像机
        internal Camera camera;
        //UI 摄像机
        internal Camera topCamera;
        //视图列表
        private Dictionary<Type, UIWindow> viewList = new Dictionary<Type, UIWindow>();
        //缓存视图
        private Dictionary<Type, UIWindow> cacheList = new Dictionary<Type, UIWindow>();

        /// <summary>
        /// 默认构造
        /// </summary>
        public WindowManager()
        {
            // Both cameras render only layer 5, Unity's built-in UI layer (mask 1 << 5 = 32). Both
            // are overlay cameras and are registered with Client.Game under the Background and
            // UICamera slots.
            camera = new GameObject("UI_Background")
                .AddComponent<Camera>();
            camera.cullingMask = (1 << 5);
            camera.GetUniversalAdditionalCameraData().volumeLayerMask = camera.cullingMask;
            camera.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;

            topCamera = new GameObject("UI_Camera")
                .AddComponent<Camera>();
            topCamera.cullingMask = camera.cullingMask;
            topCamera.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;
            topCamera.GetUniversalAdditionalCameraData().volumeLayerMask = camera.cullingMask;

            Client.Game.AddGlobalCamera(Game.CameraSort.Background, this.camera);
            Client.Game.AddGlobalCamera(Game.CameraSort.UICamera, this.topCamera);

            // The cameras and the scene's EventSystem object are kept across scene loads, so UI
            // keeps rendering and receiving input after a scene change.
            GameObject.DontDestroyOnLoad(this.camera);
            GameObject.DontDestroyOnLoad(this.topCamera);
            GameObject.DontDestroyOnLoad(GameObject.Find("EventSystem"));
        }
        /// <summary>
        /// 圆满或创建一个新对象
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="paramsList"></param>
        /// <returns></returns>
        public UIWindow GetOrOpen(Type viewType, params object[] paramsList)
        {
            // A type without UIOptions throws before any lookup is made.
            var options = viewType.GetCustomAttribute<UIOptions>();
            if (options == null)
            {
                throw new Exception("Not find UIOptions Attribute with the " + viewType.FullName);
            }
            UIWindow uiView;
            //查看有没有运行中的
            if (viewList.TryGetValue(viewType, out uiView))
            {
                Client.Console.WriteLine("already exsit window");
                // An already open window is returned as is: Awake is not called again and
                // paramsList is ignored.
                return uiView;
            }
            //查找有没有对缓存池的
            if (cacheList.TryGetValue(viewType, out uiView))
            {
                // A cached window is reused and passes through Reactive again, so its Awake
                // receives the new parameters.
                Reactive(viewType, options, uiView, paramsList);
                return uiView;
            }
            //去资源服务器加载
            var prefab = Client.Resource.LoadAsset<GameObject>(options.path);
            if (prefab == null)
            {
                Client.Console.WriteError("Load Window Prefab Failurefuly:" + options.path);
                return null;
            }

            // Activator.CreateInstance requires the window type to have a public parameterless
            // constructor.
            uiView = Activator.CreateInstance(viewType) as UIWindow;
            uiView.gameObject = prefab;
            Reactive(viewType, options, uiView, paramsList);
            return uiView;

        }
        /// <summary>
        /// 圆满或创建一个新对象
        /// </summary>
        /// <param name="paramsList"></param>
        /// <returns></returns>
        public Runnable<T> GetOrOpenAsync<T>(params object[] paramsList) where T : UIWindow
        {
            Runnable<T> runnable;
            UIWindow uiView;
            var viewType = typeof(T);
            var options = viewType.GetCustomAttribute<UIOptions>();
            if (options == null)
            {
                throw new Exception("Not find UIOptions Attribute with the " + viewType.FullName);
            }
            //查看有没有运行中的
            if (viewList.TryGetValue(viewType, out uiView))
            {
                return Client.Running.FromResult<T>(uiView as T);
            }
            //查找有没有对缓存池的
            if (cacheList.TryGetValue(viewType, out uiView))
            {
                Reactive(viewType, options, uiView, paramsList);
                return Client.Running.FromResult<T>(uiView as T);
            }
            // If a runnable already exists under the type name, that one is returned. Repeated
            // requests for the same type while it loads therefore share one load and one window.
            if (Client.Running.TryGetOrCreate(viewType.Name, out runnable))
            {
                return runnable;
            }
            //等待窗口
            Client.Window.Wait("请稍等...");
            //去资源服务器加载
            var context = Client.Resource.LoadAssetAsync<GameObject>(options.path);
            // A null load context is logged, the wait indicator is closed, and the runnable
            // completes with a NullReferenceException as its result.
            if (context == null)
            {
                Client.Console.WriteError("Load Window Prefab Failurefuly:" + options.path);
                Client.Window.CloseWait();
                return runnable.SetResult(new NullReferenceException());
            }

            // Runs when the async load finishes. On failure the runnable completes with an
            // exception; on success the window is built from context.result. Both branches close
            // the wait indicator.
            context.Execute((args) =>
            {
                if (!args.EnsureExecutedSuccessful())
                {
                    Client.Console.WriteLine($"加载[{options.path}]失败");
                    runnable.SetResult(new NullReferenceException());
                    Client.Window.CloseWait();
                    return;
                }

                uiView = Activator.CreateInstance(viewType) as UIWindow;
                uiView.gameObject = context.result;
                Reactive(viewType, options, uiView, paramsList);
                runnable.SetResult(uiView as T);
                //关闭等待
                Client.Window.CloseWait();
            });

            // The runnable is executed with the load context's Waitting routine.
            runnable.Execute(context.Waitting);
            return runnable;

        }

        /// <summary>
        /// 跳转
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="paramsList"></param>
        /// <returns></returns>
        public Runnable<UIWindow> GetOrOpenAsync(Type viewType, params object[] paramsList)
        {
            // Same flow as the generic overload, for callers that only have a Type at run time;
            // the result is typed as UIWindow.
            Runnable<UIWindow> runnable;
            UIWindow uiView;
            var options = viewType.GetCustomAttribute<UIOptions>();
            if (options == null)
            {
                throw new Exception("Not find UIOptions Attribute with the " + viewType.FullName);
            }
            //查看有没有运行中的
            if (viewList.TryGetValue(viewType, out uiView))
            {
                return Client.Running.FromResult<UIWindow>(uiView);
            }
            //查找有没有对缓存池的
            if (cacheList.TryGetValue(viewType, out uiView))
            {
                Reactive(viewType, options, uiView, paramsList);
                return Client.Running.FromResult(uiView);
            }
            if (Client.Running.TryGetOrCreate(viewType.Name, out runnable))
            {
                return runnable;
            }
            //等待窗口
            Client.Window.Wait("请稍等...");
            //去资源服务器加载
            var context = Client.Resource.LoadAssetAsync<GameObject>(options.path);
            if (context == null)
            {
                Client.Console.WriteError("Load Window Prefab Failurefuly:" + options.path);
                Client.Window.CloseWait();
                return runnable.SetResult(new NullReferenceException());
            }

            context.Execute((args) =>
            {
                if (!args.EnsureExecutedSuccessful())
                {
                    Client.Console.WriteLine($"加载[{options.path}]失败");
                    runnable.SetResult(new NullReferenceException());
                    Client.Window.CloseWait();
                    return;
                }

                uiView = Activator.CreateInstance(viewType) as UIWindow;
                uiView.gameObject = context.result;
                Reactive(viewType, options, uiView, paramsList);
                runnable.SetResult(uiView);
                //关闭等待
                Client.Window.CloseWait();
            });

            runnable.Execute(context.Waitting);
            return runnable;
        }

        #region method
        /// <summary>
        /// 激活窗口
        /// </summary>
        private void Reactive(Type type, UIOptions options, UIWindow window, params object[] paramsList)
        {
            // Removing the type from the cache first lets a cached window move back into the open
            // list. Dictionary.Add throws if the type is already open, so callers check viewList
            // before coming here.
            this.cacheList.Remove(type);
            window.name = options.name;
            viewList.Add(type, window);
            //初始
            window.Awake(paramsList);
            window.Enable();
            window.ToLayer(options.layer);
            // Ease.INTERNAL_Zero means no opening animation. Otherwise the child named "root"
            // scales from 0 to 1 over 0.3 seconds with the chosen ease, so the window needs such a
            // child.
            if (options._opened != Ease.INTERNAL_Zero)
            {
                GameObject root = window.GetChild("root");
                root.transform.localScale = Vector3.zero;
                root.transform.DOScale(Vector3.one, 0.3f).SetEase(options._opened);
            }
        }


        /// <summary>
        /// 获取一个已经开启的窗口
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public UIWindow GetUIView(Type viewType)
        {
            // Only open windows are found; a cached window gives null.
            UIWindow uiView;
            if (viewList.TryGetValue(viewType, out uiView))
            {
                return uiView;
            }
            return null;
        }

        /// <summary>
        /// 删除窗口
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="isCache"></param>
        public void RemoveUIView(Type viewType, bool isCache = false)
        {
            // Nothing happens for a type that is not open, including one that is only cached.
            var view = GetUIView(viewType);
            if (view == null)
            {
                return;
            }
            UIOptions options = viewType.GetCustomAttribute<UIOptions>();
            // Without a close ease the window is removed at once. Otherwise its "root" child
            // shrinks from 1 to 0 over 0.3 seconds, and removal runs when the tween completes.
            if (options._closed == Ease.INTERNAL_Zero)
            {
                ReRemove();
                return;
            }
            // Until the tween finishes the window stays in viewList, so GetUIView and GetOrOpen
            // still return it during the closing animation.
            GameObject root = view.GetChild("root");
            root.transform.localScale = Vector3.one;
            root.transform.DOScale(Vector3.zero, 0.3f).SetEase(options._closed).OnComplete(ReRemove);

            void ReRemove()
            {
                // With isCache the window is disabled and kept for a later open to reuse;
                // otherwise it is disposed.
                if (isCache)
                {
                    cacheList.Add(viewType, view);
                    view.Disable();
                }
                else
                {
                    view.Dispose();
                }

                viewList.Remove(viewType);
            }
        }

        /// <summary>
        /// 清除所有窗口
        /// </summary>
        public void ClearAll()
        {
            // Disposes open and cached windows alike and empties both maps; the cameras and the
            // layer canvases are left as they are.
            foreach (var item in viewList.Values)
            {
                item.Dispose();
            }
            foreach (var item in cacheList.Values)
            {
                item.Dispose();
            }
            cacheList.Clear();
            viewList.Clear();
        }
        #endregion

    }
    /// <summary>
    /// 视图渲染层
    /// </summary>
    class UILayer
    {
        /// <summary>
        /// Static map from sort layer to its canvas. Canvases are created on first use, survive
        /// scene loads, and are never removed here.
        /// </summary>
        static Dictionary<int, Canvas> layers = new Dictionary<int, Canvas>();

        /// <summary>
        /// 切换层级
        /// </summary>
        /// <param name="view"></param>
        /// <param name="layer"></param>
        public static void To(UIWindow view, int layer)
        {
            Canvas canvas;
            if (!layers.TryGetValue(layer, out canvas))
            {
                // Builds a screen-space-camera canvas scaled to the configured reference
                // resolution. Its sorting order is the layer number, so higher layers draw above
                // lower ones.
                canvas = new GameObject("Canvas").AddComponent<Canvas>();
                var scaler = canvas.gameObject.AddComponent<CanvasScaler>();
                scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
                scaler.referenceResolution = Config<AppConfig>.instance.gameOptions.screneSize;
                canvas.gameObject.AddComponent<GraphicRaycaster>();
                canvas.sortingOrder = layer;
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                // Layer 0 renders through the background camera, and every other layer uses the
                // top UI camera.
                canvas.worldCamera = layer == 0 ?
                                       Singleton<WindowManager>.instance.camera
                                        : Singleton<WindowManager>.instance.topCamera;
                canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.None;
                canvas.gameObject.layer = LayerMask.NameToLayer("UI");
                layers.Add(layer, canvas);
                GameObject.DontDestroyOnLoad(canvas.gameObject);
            }

            // The window object is parented under the layer canvas. Zeroing both offsets makes its
            // rect edges match its anchors, which fills the canvas when the anchors stretch over
            // the whole parent.
            view.gameObject.AsChildOf(canvas.gameObject);
            var rec = view.gameObject.GetComponent<RectTransform>();
            rec.offsetMax = Vector2.zero;
            rec.offsetMin = Vector2.zero;
        }
    }
}
