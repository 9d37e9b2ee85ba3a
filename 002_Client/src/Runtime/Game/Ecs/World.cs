/*
 * Bundles a set of overlay cameras and an ordered list of logic systems for one game world.
 * WorldManager creates the world, calls Awake once, and then forwards frame ticks to whichever
 * world is current. Awake builds a camera and passes it to SetWorldMainCamera. That method records
 * the camera locally and registers it in the manager's shared camera stack without displacing
 * cameras of other worlds. Only FixedUpdate runs the loaded systems; Update and LateUpdate are
 * empty hooks for subclasses. Clear and Dispose both empty the EntityManager bucket named after
 * the concrete subclass type.
 */
using System.Collections.Generic;
using System;
using ElsaFen.Resource;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using ElsaFen.ECS;
using System.Reflection;
using UnityEngine.Playables;
using UnityEngine.EventSystems;
using static UnityEngine.UI.GridLayoutGroup;
using UnityEngine.Rendering;
using System.Reflection.Emit;

namespace ElsaFen.Game
{
    /// <summary>
    /// 底层游戏世界
    /// </summary>
    public class World : IDisposable
    {
        /// <summary>
        /// Holds the camera most recently passed to SetWorldMainCamera; Dispose sets it back to
        /// null.
        /// </summary>
        public Camera camera { get; private set; }
        /// <summary>
        /// Holds every camera this world registered with WorldManager, so Dispose can pull exactly
        /// these out of the global camera stack.
        /// </summary>
        private List<Camera> cameras = new List<Camera>();

        /// <summary>
        /// Systems run in insertion order on each fixed step. LoadLogicSystem does not check for
        /// duplicates, so one type can be loaded more than once.
        /// </summary>
        private List<ILogicSystem> _systems = new List<ILogicSystem>();

        public World()
        {
        }


        public virtual void Reload()
        {
        }


        public virtual void Awake()
        {
            // The object name includes the concrete subclass name, so each world's camera can be
            // told apart in the hierarchy.
            var cameraObject = new GameObject("Camera_" + this.GetType().Name);

            SetWorldMainCamera(cameraObject.AddComponent<Camera>(), true);
        }

        public virtual void Update()
        {
        }

        public virtual void FixedUpdate()
        {
            if (_systems.Count == 0)
                return;
            // If a system throws, the remaining systems are skipped for this step. The rethrown
            // exception is caught and logged again by WorldManager.OnFixedUpdate, so the next
            // fixed step still runs.
            try
            {
                for (int i = 0; i < _systems.Count; i++)
                    _systems[i].Exexut(this);
            }
            catch (Exception e)
            {
                Client.Console.WriteLine(e);
                throw;
            }
        }

        public virtual void LateUpdate()
        {
        }

        public void LoadLogicSystem<T>() where T : ILogicSystem
        {
            LoadLogicSystem(typeof(T));
        }

        public void LoadLogicSystem(Type type)
        {
            // A non-system type fails here, before Activator runs. CreateInstance also requires
            // the type to have a public parameterless constructor.
            if (!typeof(ILogicSystem).IsAssignableFrom(type))
            {
                throw new NotImplementedException("ILogicSystem");
            }


            ILogicSystem logicSystem = (ILogicSystem)Activator.CreateInstance(type);
            _systems.Add(logicSystem);
        }

        public void UnloadLogicSystem<T>() where T : ILogicSystem
        {
            UnloadLogicSystem(typeof(T));
        }

        public void UnloadLogicSystem(Type type)
        {
            // Unlike loading, a type that is not a system is ignored silently here.
            if (!typeof(ILogicSystem).IsAssignableFrom(type))
            {
                return;
            }

            for (int i = 0; i < _systems.Count; i++)
            {
                // Compares the exact runtime type, so instances of subclasses of the given type
                // are kept.
                if (_systems[i].GetType() != type)
                    continue;

                _systems.Remove(_systems[i]);
                // Removal shifts later items left, so the index steps back to recheck the same
                // slot. Example: removing B from [A, B, B]: at i=1 the first B is removed, i drops
                // to 0, the loop moves to 1, and the second B is found.
                i--;
            }
        }

        public void SetWorldMainCamera(Camera camera, bool isUsePostProcessin)
        {
            this.camera = camera;
            // A mask of 1 is bit 0, so this camera renders only layer 0. The volume mask likewise
            // limits which post-processing volumes affect the camera.
            this.camera.cullingMask = 1;
            camera.GetUniversalAdditionalCameraData().volumeLayerMask = 1;
            // Overlay lets the camera sit in the stack of the main Base camera;
            // WorldManager.AddCamera sets this again.
            camera.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;
            camera.GetComponent<UniversalAdditionalCameraData>().renderPostProcessing = isUsePostProcessin;

            // Registers the camera through this world's AddCamera, which passes replace=false, so
            // several worlds can each keep a camera at the GameWorld level.
            AddCamera(CameraSort.GameWorld, camera);

            UnityEngine.Object.DontDestroyOnLoad(this.camera.gameObject);
        }

        public void AddCamera(CameraSort sort, Camera camera) => AddCamera((int)sort, camera);

        public void AddCamera(int sort, Camera camera)
        {
            // A null camera is logged and ignored, and nothing is registered.
            if (camera is null)
            {

                Client.Console.WriteLine("not camera");
                return;
            }

            cameras.Add(camera);
            Singleton<WorldManager>.instance.AddCamera(sort, camera, false);
        }


        public void RemoveCamera(Camera camera)
        {
            if (cameras.Contains(camera))
            {
                cameras.Remove(camera);
            }

            // Passing destroy=false takes the camera out of the stack but keeps its GameObject.
            // The manager is called even when this world never held the camera.
            Singleton<WorldManager>.instance.RemoveCamera(camera, false);
        }

        public virtual void Enable()
        {
            // Enable and Disable switch the GameObject of each TransformComponent the world
            // reports. A null array, an empty array and null entries are all skipped.
            TransformComponent[] components = WorldExtension.GetComponents<TransformComponent>(this);
            if (components == null)
                return;

            if (components.Length == 0)
                return;


            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] == null) continue;

                components[i].gameObject.SetActive(true);
            }
        }

        public virtual void Disable()
        {
            TransformComponent[] components = WorldExtension.GetComponents<TransformComponent>(this);
            if (components == null)
                return;

            if (components.Length == 0)
                return;


            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] == null) continue;

                components[i].gameObject.SetActive(false);
            }

        }

        public virtual void Clear()
        {
            Singleton<EntityManager>.instance.Clear(this.GetType().Name);
            // Disposes every system before emptying the list. The world stays registered and keeps
            // its cameras; Dispose is the call that releases cameras.
            _systems.ForEach((x) => x.Dispose());
            _systems.Clear();
        }

        public virtual void Dispose()
        {
            Singleton<EntityManager>.instance.Clear(this.GetType().Name);


            // Uses the public RemoveCamera overload, which also destroys each camera's GameObject.
            cameras.ForEach((x) => Singleton<WorldManager>.instance.RemoveCamera(x));

            camera = null;
        }
    }

}
