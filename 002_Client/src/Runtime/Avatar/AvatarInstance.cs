/*
 * Builds an avatar from numbered element positions under one root GameObject. datas holds the
 * wanted ElementData per position and components the loaded instance per position; SetElementData
 * records the data first and then loads it asynchronously through LoadElement, which attaches the
 * result only if that position still holds the same data object. Initialized tears everything down
 * and makes a new root with an optional skeleton, and most entry points call
 * EnsureAvatarInitialized or check root before doing anything. Element data can also be exported
 * to or imported from JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using ElsaFen.Execute;
using ElsaFen.Transport;
using Object = UnityEngine.Object;

namespace ElsaFen.Avatar
{
    /// <summary>
    /// 通用多态虚拟组混件：按元素位置加载、启用、禁用、合并元素
    /// </summary>
    public sealed class AvatarInstance
    {
        /// <summary>
        /// Last initialization parameters; kept through Clear so EnsureAvatarInitialized and
        /// EnsureAvatarBuildedGroupName rebuild with the same skeleton, camera and upload settings.
        /// </summary>
        private AvatarOptions options;
        private GameObject root;
        /// <summary>
        /// Wanted state per element position; LoadElement compares entries by reference to detect
        /// replacement during a load.
        /// </summary>
        private readonly Dictionary<int, ElementData> datas = new Dictionary<int, ElementData>();
        /// <summary>
        /// Loaded instances per position; an entry can refer to a destroyed object, hence the Unity
        /// null checks on reads.
        /// </summary>
        private readonly Dictionary<int, ElementComponent> components = new Dictionary<int, ElementComponent>();

        /// <summary>
        /// 混件根物体
        /// </summary>
        public GameObject gameObject => root;

        /// <summary>
        /// 确保已初始化(没有时用默认参数初始化)
        /// </summary>
        public bool EnsureAvatarInitialized()
        {
            // root is null before the first Initialized, or reads as null once its object is
            // destroyed; the last options, else defaults, are used to rebuild.
            if (root == null)
            {
                Initialized(options ?? new AvatarOptions());
            }

            return root != null;
        }

        /// <summary>
        /// 确保以该组名初始化，组名不同时重建
        /// </summary>
        /// <param name="groupName"></param>
        public bool EnsureAvatarBuildedGroupName(string groupName)
        {
            if (groupName.IsNullOrEmpty())
            {
                return false;
            }

            // Short-circuit keeps options from being read when root is null; e.g. built as "A" and
            // asked for "B", the options are copied with the new group and the whole avatar is
            // rebuilt, dropping all elements.
            if (root == null || options.groupName != groupName)
            {
                Initialized(options == null ? new AvatarOptions { groupName = groupName } : options.WithGroup(groupName));
            }

            return root != null;
        }

        /// <summary>
        /// 初始化，清理之前的元素
        /// </summary>
        /// <param name="args"></param>
        public void Initialized(AvatarOptions args)
        {
            // Clear destroys the old root and components and empties datas before the new root is
            // created.
            Clear();
            options = args ?? new AvatarOptions();
            root = new GameObject("Avatar_" + options.groupName);
            if (!options.skeleton.IsNullOrEmpty())
            {
                var skeleton = Client.Resource.LoadAsset<GameObject>(options.skeleton, root);
                if (skeleton != null)
                {
                    skeleton.AsChildOf(root);
                }
            }
        }

        /// <summary>
        /// 清理元素
        /// </summary>
        /// <param name="element"></param>
        public void ClearElement(int element)
        {
            // Removing the data first means a load still in flight for this position finds no
            // matching entry and discards its result.
            datas.Remove(element);
            RemoveComponent(element);
        }

        /// <summary>
        /// 展示元素：启用并让相机看向它
        /// </summary>
        /// <param name="element"></param>
        public void ShowInView(int element)
        {
            var component = GetElementComponent(element);
            if (component == null)
            {
                return;
            }

            component.SetActived(true);
            // Falls back to Camera.main when no camera was given in the options.
            var camera = options.camera != null ? options.camera : Camera.main;
            camera.ToViewCenter(component.gameObject);
        }

        /// <summary>
        /// 导出元素数据(json)到文件
        /// </summary>
        /// <param name="configName"></param>
        public void ExportConfig(string configName)
        {
            // Sorted by position so the exported JSON lists elements in a stable order.
            var json = JsonConvert.SerializeObject(datas.Values.OrderBy(x => x.element).ToList());
            Client.File.WriterData(configName, json.GetBytes());
        }

        /// <summary>
        /// 导入配置：json 文本，或 ExportConfig 导出的文件名
        /// </summary>
        /// <param name="config"></param>
        public void ImportConfig(string config)
        {
            if (config.IsNullOrEmpty())
            {
                return;
            }

            // Text starting with '[' after leading whitespace is taken as a JSON array; anything
            // else is treated as a file name.
            var json = config.TrimStart().StartsWith("[") ? config : null;
            if (json == null && Client.File.Exists(config))
            {
                json = Client.File.ReadData(config).GetString();
            }

            if (json == null)
            {
                Client.Console.WriteError("[AVATAR CONFIG NOT FOUND] " + config);
                return;
            }

            // Text that does not parse as a list is ignored without a message.
            if (json.TryGetJson<List<ElementData>>(out var list) && list != null)
            {
                SetElementData(list);
            }
        }

        /// <summary>
        /// 获得元素数据
        /// </summary>
        /// <param name="element"></param>
        public ElementData GetElementData(int element)
        {
            return datas.TryGetValue(element, out var data) ? data : null;
        }

        /// <summary>
        /// 获得元素行为组件(元素加载完成后才有)
        /// </summary>
        /// <param name="element"></param>
        public ElementComponent GetElementComponent(int element)
        {
            // Also returns null for an entry whose component has been destroyed.
            return components.TryGetValue(element, out var component) && component != null ? component : null;
        }

        /// <summary>
        /// 设置一组元素并并行加载
        /// </summary>
        /// <param name="elementData"></param>
        public void SetElementData(List<ElementData> elementData)
        {
            if (elementData == null || !EnsureAvatarInitialized())
            {
                return;
            }

            // A fresh GUID key gives each call its own ParallelRunnable, so elements of this batch
            // load side by side.
            Client.Running.TryGetOrCreate($"AVATAR_{Guid.NewGuid()}", out ParallelRunnable runnable);
            foreach (var data in elementData)
            {
                SetElementData(runnable, data);
            }
        }

        /// <summary>
        /// 设置元素，在 executed 中加载元素资源
        /// </summary>
        /// <param name="executed"></param>
        /// <param name="element"></param>
        public void SetElementData(ParallelRunnable executed, ElementData element)
        {
            if (element == null || !EnsureAvatarInitialized())
            {
                return;
            }

            // The data is stored before loading starts, so setting the same position again
            // replaces it and the older load discards its result.
            datas[element.element] = element;
            if (executed == null)
            {
                // Without a runnable the load runs as a standalone coroutine.
                Client.Tools.StartCoroutine(LoadElement(element));
                return;
            }

            executed.Execute(() => LoadElement(element));
        }

        /// <summary>
        /// 合并所有元素的蒙皮网格
        /// </summary>
        public void Combine()
        {
            if (root != null)
            {
                root.Combine();
            }
        }

        /// <summary>
        /// 上传元素的本地文件
        /// </summary>
        /// <param name="element"></param>
        public void UploadAsset(int element)
        {
            var data = GetElementData(element);
            // Upload needs data for the position, upload settings in the options, and data.path to
            // be an existing local file.
            if (data == null || options?.upload == null || !System.IO.File.Exists(data.path))
            {
                Client.Console.WriteError($"[AVATAR UPLOAD] element {element} has no upload config or local file");
                return;
            }

            var upload = new UploadFileList();
            upload.completionEvent += () => Client.Console.WriteLine("[AVATAR UPLOAD] " + data.path);
            upload.Upload(options.upload, data.path);
            upload.OnStart();
        }

        /// <summary>
        /// 预览元素：只显示该元素
        /// </summary>
        /// <param name="element"></param>
        public void PreviewAsset(int element)
        {
            // Other loaded elements are hidden with SetActive directly, so their
            // ElementData.actived keeps its value; ShowInView then activates this one.
            foreach (var item in components)
            {
                if (item.Value != null)
                {
                    item.Value.gameObject.SetActive(item.Key == element);
                }
            }

            ShowInView(element);
        }

        /// <summary>
        /// 禁用元素
        /// </summary>
        /// <param name="element"></param>
        public void DisableElement(int element)
        {
            SetActived(element, false);
        }

        /// <summary>
        /// 启用元素
        /// </summary>
        /// <param name="element"></param>
        public void EnableElement(int element)
        {
            SetActived(element, true);
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="name"></param>
        public void PlayAction(string name)
        {
            // Plays on the first Animator found under root, typically the skeleton's.
            var animator = root == null ? null : root.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.Play(name);
            }
        }

        /// <summary>
        /// 播放表情：blendshape 下标 -> 权重
        /// </summary>
        /// <param name="emotionData"></param>
        public void PlayFaceAction(Dictionary<int, float> emotionData)
        {
            if (root == null || emotionData == null)
            {
                return;
            }

            // Weights go to every skinned renderer under root; an index outside a mesh's
            // blendShapeCount is skipped for that mesh only.
            foreach (var renderer in root.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                var mesh = renderer.sharedMesh;
                foreach (var item in emotionData)
                {
                    if (mesh != null && item.Key >= 0 && item.Key < mesh.blendShapeCount)
                    {
                        renderer.SetBlendShapeWeight(item.Key, item.Value);
                    }
                }
            }
        }

        private void SetActived(int element, bool actived)
        {
            // The flag is stored even before the element has loaded, and Bind applies it once the
            // load finishes.
            if (datas.TryGetValue(element, out var data))
            {
                data.actived = actived;
            }

            GetElementComponent(element)?.SetActived(actived);
        }

        private IEnumerator LoadElement(ElementData element)
        {
            if (element.path.IsNullOrEmpty())
            {
                yield break;
            }

            // root is passed as the bind object, the same root that Clear destroys.
            var loader = Client.Resource.LoadAssetAsync<GameObject>(element.path, root);
            yield return loader.Waitting();
            // 共享的结果已被销毁(如 Initialized 清理)时重新加载
            var asset = loader.result is not null && loader.result == null ? Client.Resource.LoadAsset<GameObject>(element.path, root) : loader.result;
            // Stops on a failed load or when no asset was obtained.
            if (!loader.EnsureExecutedSuccessful() || asset == null)
            {
                yield break;
            }

            // 加载期间被清理或替换：共享的实例已属于其他元素时保留，否则立即销毁(同时等待的元素会重新加载)
            if (root == null || !datas.TryGetValue(element.element, out var current) || current != element)
            {
                // An asset that already carries ElementComponent is attached to another element
                // and so is left alone.
                if (asset.GetComponent<ElementComponent>() == null)
                {
                    Object.DestroyImmediate(asset);
                }
                yield break;
            }

            // 同一资源同时加载时共享一个实例，已属于其他元素就复制一份
            var instance = asset.GetComponent<ElementComponent>() == null ? asset : Object.Instantiate(asset);
            // Destroys whatever instance this position held before the new one is attached.
            RemoveComponent(element.element);
            // Adds ElementComponent only if the instance lacks one; Bind then names it and applies
            // the active flag.
            var component = instance.AsChildOf(root).GetOrAddComponent<ElementComponent>();
            component.Bind(element);
            components[element.element] = component;
        }

        private void RemoveComponent(int element)
        {
            // The entry is removed even when its component was already destroyed.
            if (components.TryGetValue(element, out var component))
            {
                components.Remove(element);
                if (component != null)
                {
                    // Destroys the element's whole GameObject, not just the component.
                    Object.Destroy(component.gameObject);
                }
            }
        }

        private void Clear()
        {
            // Iterates a copy of the keys because RemoveComponent removes from components.
            foreach (var element in components.Keys.ToList())
            {
                RemoveComponent(element);
            }

            datas.Clear();
            if (root != null)
            {
                Object.Destroy(root);
            }

            root = null;
        }
    }
}
