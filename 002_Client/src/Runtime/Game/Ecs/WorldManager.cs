/*
 * Keeps every World keyed by its type name and tracks which one is current. After Initialized,
 * Unity's Update, LateUpdate and FixedUpdate callbacks are forwarded to the current world. It owns
 * the single Base camera and rebuilds that camera's URP stack from a list of (sort, camera) pairs
 * whenever a camera is added, so overlays render in ascending sort order. Initialized must run
 * before any camera is added or removed, because both paths use UniversalData. Entering a sub-game
 * invokes a static method found by name and hides the main camera until ExitSubGame turns it back
 * on.
 */
using System;
using System.Reflection;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Rendering.Universal;
using ElsaFen.Resource;

namespace ElsaFen.Game
{
    /// <summary>
    /// Pairs a camera with its sort value; sortDatas holds one entry per registered camera.
    /// </summary>
    internal class CameraSortData
    {
        public int index;
        public Camera camera;
    }

    internal class WorldManager : Singleton<WorldManager>
    {
        /// <summary>
        /// Keyed by Type.Name, so world types with the same short name in different namespaces
        /// share one key.
        /// </summary>
        Dictionary<string, World> worlds = new Dictionary<string, World>();
        List<CameraSortData> sortDatas = new List<CameraSortData>();
        World current = null;
        private Type lastWorldType;
        private World backupWorld;
        private Camera mainCamera;
        /// <summary>
        /// Additional data of the Base camera; its cameraStack is the list of overlays that URP
        /// renders on top of it.
        /// </summary>
        internal UniversalAdditionalCameraData UniversalData;

        public void Initialized()
        {
            mainCamera = Camera.main;
            // If no camera is tagged MainCamera, one is created and tagged so that later
            // Camera.main lookups find it.
            if(mainCamera is null)
            {
                mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
                mainCamera.tag = "MainCamera";
            }

            UniversalData = mainCamera.GetUniversalAdditionalCameraData();
            // The main camera is Base; AddCamera forces every other camera to Overlay.
            UniversalData.renderType = CameraRenderType.Base;

            UnityEngine.Object.DontDestroyOnLoad(mainCamera);

            Client.Tools.AddUpdate(OnUpdateWorld);
            Client.Tools.LateUpdate(OnLateUpdate);
            Client.Tools.AddFixedUpdate(OnFixedUpdate);
        }

        /// <summary>
        /// 进入子游戏
        /// </summary>
        /// <param name="id">子游戏ID</param>
        /// <param name="entryName">子游戏的入口方法</param>
        public void EntrySubGame(int id, string entryName, params object[] paramsList)
        {
            Client.Window.Wait("Please Waiting...");

            // Splits at the last dot. Example: "A.B.Main" gives type "A.B" and method "Main". An
            // entryName with no dot makes LastIndexOf return -1, and the first Substring throws.
            string mainTypeName = entryName.Substring(0, entryName.LastIndexOf('.'));
            string mainMethodName = entryName.Substring(entryName.LastIndexOf('.') + 1);
            Type startupEntry = AppDomain.CurrentDomain.GetTypeWithFullName(mainTypeName);

            // 创建主类实例
            var instance = Activator.CreateInstance(startupEntry);
            // Matches only public static methods. The method is invoked with a single object[]
            // argument, so it must accept one params/object[] parameter.
            MethodInfo method = startupEntry.GetMethod(mainMethodName, BindingFlags.Public | BindingFlags.Static);
            current?.Clear(); // 清理进入前的世界, 不清理子游戏入口创建的世界
            method.Invoke(null, new object[] { paramsList });

            // Hides the main camera after the entry method has run; ExitSubGame shows it again.
            mainCamera.gameObject.SetActive(false);

            Client.Window.ClearView();
        }

        /// <summary>
        /// 进入空场景
        /// </summary>
        public void EntrySubEmptyScene()
        {
            if (current != null) current.Clear();
            // Closes the world registered under "SpaceWorld"; does nothing if there is none.
            CloseWorld("SpaceWorld");
            Client.Window.ClearView();
        }

        /// <summary>
        /// 退出子游戏
        /// </summary>
        public void ExitSubGame()
        {
            mainCamera.gameObject.SetActive(true);
            // Assumes a current world exists; Reload is a virtual hook that each world fills in.
            current.Reload();
        }

        public void AddCamera(int sort, Camera camera) => AddCamera(sort, camera, true);

        /// <summary>
        /// 全局相机替换同一层级的旧相机; 世界的相机不替换, 与其他世界的相机并存
        /// </summary>
        internal void AddCamera(int sort, Camera camera, bool replace)
        {
            if (camera is null)
            {

                Client.Console.WriteLine("not camera");
                return;
            }

            // When replace is false the loop never runs. Iterating backwards keeps RemoveAt from
            // skipping entries.
            for (int i = sortDatas.Count - 1; replace && i >= 0; i--)
            {
                if (sortDatas[i].index != sort)
                    continue;

                UniversalData.cameraStack.Remove(sortDatas[i].camera);
                // The old camera may already be destroyed; Unity's == reports a destroyed object
                // as null, so it is skipped.
                if (sortDatas[i].camera != null)
                    GameObject.DestroyImmediate(sortDatas[i].camera.gameObject);
                sortDatas.RemoveAt(i);
            }

            camera.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;

            sortDatas.Add(new CameraSortData { index = sort, camera = camera });
            // The stack is cleared and refilled from the sorted list. Example: with GameWorld (10)
            // and UICamera (100) registered, adding Effect2D (20) gives the order 10, 20, 100.
            sortDatas.Sort((a, b) => a.index > b.index ? 1 : -1);//从小到大排序
            UniversalData.cameraStack.Clear();
            sortDatas.ForEach((x) => UniversalData.cameraStack.Add(x.camera));


            // Any AudioListener on the added camera is destroyed immediately.
            var audio = camera.GetComponent<AudioListener>();
            if (!(audio is null))
                GameObject.DestroyImmediate(audio);
        }


        public void RemoveCamera(Camera camera) => RemoveCamera(camera, true);

        /// <summary>
        /// 全局相机移除时销毁; 世界移除的相机只离开相机栈
        /// </summary>
        internal void RemoveCamera(Camera camera, bool destroy)
        {
            // Works whether or not the camera was registered; a missing entry just leaves
            // sortDatas unchanged.
            UniversalData.cameraStack.Remove(camera);
            var sortData = sortDatas.Find(x => x.camera == camera);
            if (sortData != null)
                sortDatas.Remove(sortData);
            if (destroy)
                GameObject.DestroyImmediate(camera.gameObject);
        }

        /// <summary>
        /// Each tick is skipped when there is no current world. Exceptions are logged and not
        /// rethrown, so the callback stays registered for later frames.
        /// </summary>
        void OnFixedUpdate()
        {
            if (current == null)
                return;
            try
            {
                current.FixedUpdate();
            }
            catch (Exception e)
            {
                Client.Console.WriteError(e);
            }
        }
        void OnUpdateWorld()
        {
            if (current == null)
                return;
            try
            {
                current.Update();
            }
            catch (Exception e)
            {
                Client.Console.WriteError(e);
            }
        }


        void OnLateUpdate()
        {
            if (current == null)
                return;

            try
            {
                current.LateUpdate();
            }
            catch (Exception e)
            {
                Client.Console.WriteError(e);
            }
        }

        /// <summary>
        /// Reuses a world already registered under the type's name without calling Awake again; in
        /// both cases that world becomes current. Example: calling CreateWorld(typeof(X)) twice
        /// runs Awake once.
        /// </summary>
        public World CreateWorld(Type worldType)
        {
            string worldName = worldType.Name;

            World world = GetWorld(worldName);
            if (world == null)
            {
                world = (World)Activator.CreateInstance(worldType);
                world.Awake();
                worlds.Add(worldName, world);
            }
            current = world;
            return world;
        }

        public World GetWorld(string name)
        {
            World world;
            return worlds.TryGetValue(name, out world) ? world : null;
        }

        public T GetWorld<T>() where T : World, new()
        {
            World world;

            // The cast fails if a different World type is registered under the same name.
            return worlds.TryGetValue(typeof(T).Name, out world) ? (T)world : default(T);
        }

        /// <summary>
        /// Removes the entry before Dispose, and clears current only if the closed world was
        /// current.
        /// </summary>
        public void CloseWorld(string name)
        {
            World world;
            if (!worlds.TryGetValue(name, out world)) return;
            worlds.Remove(name);

            world.Dispose();

            if (current == world)
                current = null;
        }
    }

}
