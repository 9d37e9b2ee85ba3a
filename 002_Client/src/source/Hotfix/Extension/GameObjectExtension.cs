/*
 * Extension methods for Unity objects: cloning prefabs under a parent with explicit local
 * transforms, chainable setters that return the same GameObject, component, child and parent
 * lookups, UI image and text assignment through Client.Resource, and camera and RenderTexture
 * rendering helpers. The camera path runs Screenshot → ToViewCenter → GetBoundingBox and
 * FocusCameraOnGameObject. The camera is moved and its field of view changed to frame the object's
 * renderer bounds, and it renders once into a temporary RenderTexture. The result is read back
 * into a Texture2D, then the camera gets back its cached transform and field of view. The
 * RenderTexture helpers set RenderTexture.active, work in pixel coordinates, and leave it as null.
 */
using UnityEngine;
using static ElsaFen.Client;
using System;

namespace ElsaFen
{
    /// <summary>
    /// unity gameobject扩展
    /// </summary>
    public static class GameObjectExtension
    {
        /// <summary>
        /// 预置体实例化
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="parent">父物体</param>
        /// <returns></returns>
        public static GameObject Instantiate(this GameObject gameObject, GameObject parent)
        {
            // Each Instantiate overload clones first and then hands the copy to SetParent, so the
            // given values are local to the parent. This overload uses zero position, zero Euler
            // rotation and unit scale.
            var go = GameObject.Instantiate(gameObject);
            SetParent(go, parent, Vector3.zero, Vector3.zero, Vector3.one);
            return go;
        }

        /// <summary>
        /// 预置体实例化
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="parent">父物体</param>
        /// <param name="position">位置</param>
        /// <returns></returns>
        public static GameObject Instantiate(this GameObject gameObject, GameObject parent, Vector3 position)
        {
            var go = GameObject.Instantiate(gameObject);
            SetParent(go, parent, position, Vector3.zero, Vector3.one);
            return go;
        }

        /// <summary>
        /// 预置体实例化
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="parent">父物体</param>
        /// <param name="position">位置</param>
        /// <param name="rotation">旋转</param>
        /// <returns></returns>
        public static GameObject Instantiate(this GameObject gameObject, GameObject parent, Vector3 position, Vector3 rotation)
        {
            var go = GameObject.Instantiate(gameObject);
            SetParent(go, parent, position, rotation, Vector3.one);
            return go;
        }

        /// <summary>
        /// 预置体实例化
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="parent">父物体</param>
        /// <param name="position">坐标</param>
        /// <param name="rotation">旋转</param>
        /// <param name="scale">缩放</param>
        /// <returns></returns>
        public static GameObject Instantiate(this GameObject gameObject, GameObject parent, Vector3 position, Vector3 rotation, Vector3 scale)
        {
            var go = GameObject.Instantiate(gameObject);
            SetParent(go, parent, position, rotation, scale);
            return go;
        }

        /// <summary>
        /// 监听UnityEvent回调
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="gameObject"></param>
        /// <param name="eventNames"></param>
        /// <param name="action"></param>
        public static void ListenerUnityEvent<T>(this GameObject gameObject, UnityEventNames eventNames, Action<T> action) where T : class
        {
            if (gameObject == null)
            {
                return;
            }

            // The callback argument is cast with as, so an argument that is not a T reaches the
            // action as null rather than throwing.
            Tools.UnityEventListener(gameObject, eventNames, args => { action(args as T); });
        }

        public static void ListenerUnityEvent(this GameObject gameObject, UnityEventNames eventNames, Action<object> action)
        {
            if (gameObject == null)
            {
                return;
            }

            // Forwards with T = object, where the as cast never changes a non-null argument.
            ListenerUnityEvent<object>(gameObject, eventNames, action);
        }

        /// <summary>
        /// 获取预设体相对路径
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static string GetInEditorAssetPath(this GameObject gameObject)
        {
            return string.Empty;
        }

        /// <summary>
        /// 保存预设体为prefab
        /// </summary> 
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static string SavePrefab(this GameObject gameObject)
        {
            return string.Empty;
        }

        /// <summary>
        /// 设置物体名称
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static GameObject AsName(this GameObject gameObject, string name)
        {
            gameObject.name = name;
            // Returning the same instance lets setters chain, e.g.
            // go.AsName("Item").AsChildOf(root).Activate().
            return gameObject;
        }

        /// <summary>
        /// 设置父物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static GameObject AsChildOf(this GameObject gameObject, GameObject parent)
        {
            // The one-argument Transform.SetParent keeps the world position, rotation and scale.
            // The SetParent extension below overwrites the local values instead.
            gameObject.transform.SetParent(parent.transform);
            return gameObject;
        }

        /// <summary>
        /// 设置父物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static GameObject AsChildOf(this GameObject gameObject, Transform parent)
        {
            gameObject.transform.SetParent(parent);
            return gameObject;
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static GameObject AsPosition(this GameObject gameObject, Vector3 position)
        {
            // Sets the world position; AsRectPosition sets a parent-relative localPosition
            // instead.
            gameObject.transform.position = position;
            return gameObject;
        }

        /// <summary>
        /// 设置UI位置
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static GameObject AsRectPosition(this GameObject gameObject, Vector3 position)
        {
            if (gameObject == null)
            {
                return gameObject;
            }

            // Only the RectTransform's localPosition is set, relative to its parent; a null object
            // is returned unchanged.
            gameObject.GetComponent<RectTransform>().localPosition = position;
            return gameObject;
        }

        /// <summary>
        /// 设置旋转角度
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="rotation"></param>
        /// <returns></returns>
        public static GameObject AsRotation(this GameObject gameObject, Quaternion rotation)
        {
            // Sets the world rotation, while AsScale below sets the local scale.
            gameObject.transform.rotation = rotation;
            return gameObject;
        }

        /// <summary>
        /// 设置缩放大小
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static GameObject AsScale(this GameObject gameObject, Vector3 scale)
        {
            gameObject.transform.localScale = scale;
            return gameObject;
        }

        /// <summary>
        /// 获取或添加组件
        /// </summary>
        /// <param name="gameObject"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            // Looks up first, so an existing T is reused and a second one is never added.
            var component = gameObject.GetComponent<T>();

            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }

            return component;
        }

        /// <summary>
        /// 查找子物体
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static GameObject FindChild(this GameObject gameObject, string name)
        {
            // Transform.Find matches direct children by name and accepts a slash path such as
            // "Panel/Title" for deeper ones. It does not search the whole subtree for a bare name.
            var child = gameObject.transform.Find(name);

            if (child != null)
            {
                return child.gameObject;
            }

            return null;
        }

        /// <summary>
        /// 获取或添加组件
        /// </summary>
        /// <param name="component"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetOrAddedComponent<T>(this Component component) where T : Component
        {
            // is null tests the C# reference only, without Unity's overloaded equality that also
            // treats destroyed objects as null. A null component gives null.
            if (component is null)
            {
                return default(T);
            }

            return GetOrAddComponent<T>(component.gameObject);
        }

        /// <summary>
        /// 获取或添加组件
        /// </summary>
        /// <param name="gameObject"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetOrAddedComponent<T>(this GameObject gameObject) where T : Component
        {
            if (gameObject is null)
            {
                return default(T);
            }

            // Same get-then-add rule as GetOrAddComponent, plus a null guard.
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }

            return component;
        }

        /// <summary>
        /// 查找子物体组件
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="name"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T FindChildComponent<T>(this GameObject gameObject, string name) where T : Component
        {
            // Returns null when either the child (found by Transform.Find rules) or its T
            // component is missing.
            var child = FindChild(gameObject, name);

            if (child != null)
            {
                return child.GetComponent<T>();
            }

            return default(T);
        }

        /// <summary>
        /// 查找父级对象
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static GameObject FindParent(this GameObject gameObject, string name)
        {
            // The walk starts at the direct parent, so the object's own name never matches, and
            // the nearest matching ancestor wins. For Root/Panel/Button, Button.FindParent("Root")
            // checks Panel, then Root, and returns Root. Null comes back once the scene root is
            // passed without a match.
            var parent = gameObject.transform.parent;
            while (parent != null)
            {
                if (parent.name == name)
                {
                    return parent.gameObject;
                }

                parent = parent.parent;
            }

            return null;
        }

        /// <summary>
        /// 查找父级组件
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="name"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T FindParentComponent<T>(this GameObject gameObject, string name) where T : Component
        {
            // Only the first ancestor with that name is checked for T; a farther ancestor with the
            // same name and a T is not considered.
            var parent = FindParent(gameObject, name);

            if (parent != null)
            {
                return parent.GetComponent<T>();
            }

            return default(T);
        }

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static GameObject Activate(this GameObject gameObject)
        {
            gameObject.SetActive(true);
            return gameObject;
        }

        /// <summary>
        /// 停用
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static GameObject Deactivate(this GameObject gameObject)
        {
            gameObject.SetActive(false);
            return gameObject;
        }

        /// <summary>
        /// 设置父级
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="parent">父物体</param>
        /// <param name="position">坐标</param>
        /// <param name="rotation">旋转</param>
        /// <param name="scale">缩放</param>
        /// <returns></returns>
        public static GameObject SetParent(this GameObject gameObject, GameObject parent, Vector3 position, Vector3 rotation, Vector3 scale)
        {
            // A null target returns null before anything is touched.
            if (gameObject == null)
            {
                return null;
            }

            // With no parent given, the object keeps its current parent. The values below are then
            // relative to that parent, or to the world at the scene root.
            if (parent != null)
            {
                gameObject.transform.SetParent(parent.transform);
            }

            // These overwrite whatever world pose SetParent kept, giving the requested local pose
            // under the new parent.
            gameObject.transform.localPosition = position;
            // rotation holds Euler angles in degrees, e.g. (0, 90, 0) is a quarter turn about the
            // local Y axis.
            gameObject.transform.localRotation = Quaternion.Euler(rotation);
            gameObject.transform.localScale = scale;
            return gameObject;
        }

        /// <summary>
        /// 替换着色器，解决某些移动设备不兼容Shader导致渲染失败
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="fallbackShader">失败的情况下替换的shader</param>
        public static void ResetMaterialShader(this GameObject gameObject, string fallbackShader = "Unlit/Texture")
        {
            // Covers the object and its active children, since GetComponentsInChildren skips
            // inactive ones by default.
            var renderers = gameObject.GetComponentsInChildren<Renderer>();
            if (renderers == null)
            {
                return;
            }

            for (int i = 0; i < renderers.Length; i++)
            {
                //重置着色器
                Shader target = Shader.Find(renderers[i].sharedMaterial.shader.name);
                // When the current shader's name cannot be found by Shader.Find, the fallback
                // name, "Unlit/Texture" by default, is looked up instead.
                if (target == null)
                {
                    target = Shader.Find(fallbackShader);
                }

                // Writing to sharedMaterial changes the material asset used by every renderer that
                // shares it, not a per-renderer copy.
                renderers[i].sharedMaterial.shader = target;
            }
        }

        /// <summary>
        /// combiner skinnedmeshrenderer
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static SkinnedMeshRenderer Combine(this GameObject gameObject)
        {
            SkinnedMeshCombiner combier = new SkinnedMeshCombiner();
            // Builds a new SkinnedMeshCombiner per call and returns the renderer it produces.
            return combier.GetCombinedMeshSkinnedMeshRenderer(gameObject);
        }

        public static MeshCollider GenericMeshCollider(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return null;
            }
            MeshCollider meshCollider = null;
            // A SkinnedMeshRenderer anywhere in the hierarchy, the object included, wins: the
            // collider goes on its GameObject and uses its sharedMesh. Otherwise the first
            // MeshRenderer is used, with the mesh from the MeshFilter on or under it.
            var skinMesh = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinMesh == null)
            {
                var renderer = gameObject.GetComponentInChildren<MeshRenderer>();
                meshCollider = renderer.gameObject.AddComponent<MeshCollider>();
                meshCollider.sharedMesh = renderer.GetComponentInChildren<MeshFilter>().sharedMesh;
                gameObject.SetActive(true);
            }
            else
            {
                meshCollider = skinMesh.gameObject.AddComponent<MeshCollider>();
                meshCollider.sharedMesh = skinMesh.sharedMesh;
            }
            return meshCollider;
        }

        /// <summary>
        /// 销毁所有碰撞盒
        /// </summary>
        /// <param name="gameObject"></param>
        public static void DestroyMeshCollider(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return;
            }
            var colliders = gameObject.GetComponentsInChildren<MeshCollider>();
            foreach (var collider in colliders)
            {
                // DestroyImmediate removes each collider at once rather than at the end of the
                // frame, so none of the found colliders remain when the method returns. Colliders
                // on inactive children are not found by GetComponentsInChildren.
                GameObject.DestroyImmediate(collider);
            }
        }

        /// <summary>
        /// 摄像机看向中心点
        /// </summary>
        /// <param name="gameObject">目标物体</param>
        public static void ToCameraCenter(this GameObject gameObject)
        {
            // Camera.main is null when no enabled camera is tagged MainCamera, and ToViewCenter
            // then does nothing.
            ToViewCenter(Camera.main, gameObject);
        }


        /// <summary>
        /// 摄像头看向物体中心点
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="gameObject"></param>
        public static void ToViewCenter(this Camera camera, GameObject gameObject)
        {
            if (camera == null || gameObject == null)
            {
                return;
            }

            var bound = gameObject.GetBoundingBox();
            //设置摄像头矩阵位置
            var pos = FocusCameraOnGameObject(camera, gameObject);
            // x and y come from the bounds center. z is the third component returned by
            // FocusCameraOnGameObject, which is the positive framing distance, and it replaces the
            // negative z that call has just written.
            camera.transform.localPosition = new Vector3(bound.center.x, bound.center.y, pos.z);

            camera.transform.LookAt(bound.center, Vector3.up);
            // The field of view is set so the larger of width and height fills the view at the
            // current distance: fov = 2·atan(halfSize / distance). With size.y 2, size.x 1 and
            // distance 5 that is 2·atan(0.2) ≈ 22.6 degrees.
            camera.fieldOfView = 2.0f * Mathf.Atan(Mathf.Max(bound.size.y, bound.size.x) * .5f / Vector3.Distance(camera.transform.position, bound.center)) * Mathf.Rad2Deg;
        }
        /// <summary>
        /// 绘制材质贴图
        /// </summary>
        /// <param name="renderTexture"></param>
        /// <param name="rect"></param>
        /// <param name="texture"></param>
        /// <param name="material"></param>
        public static void DrawTexture(this RenderTexture renderTexture, Rect rect, Texture texture, Material material)
        {
            // Drawing goes to whichever RenderTexture is active, so the target is made active
            // first. At the end it is set back to null, not to an earlier value.
            RenderTexture.active = renderTexture;
            GL.PushMatrix();
            // LoadPixelMatrix(0, width, height, 0) maps one unit to one pixel with y growing
            // downward, so rect is in pixels from the top-left corner. PushMatrix and PopMatrix
            // keep the caller's matrices.
            GL.LoadPixelMatrix(0, renderTexture.width, renderTexture.height, 0);
            if (material != null)
            {
                // With a material the texture is drawn through it; otherwise the plain
                // Graphics.DrawTexture overload is used.
                Graphics.DrawTexture(rect, texture, material);
            }
            else
            {
                Graphics.DrawTexture(rect, texture);
            }

            GL.PopMatrix();
            RenderTexture.active = null;
        }

        /// <summary>
        /// 清空渲染贴图
        /// </summary>
        /// <param name="renderTexture"></param>
        public static void Clear(this RenderTexture renderTexture)
        {
            RenderTexture.active = renderTexture;
            GL.PushMatrix();
            GL.LoadPixelMatrix(0, renderTexture.width, renderTexture.height, 0);
            // Clears color to transparent black and leaves depth untouched.
            GL.Clear(false, true, Color.clear);
            GL.PopMatrix();
            RenderTexture.active = null;
        }

        /// <summary>
        /// 获取物体包围盒
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Bounds GetBoundingBox(this GameObject obj)
        {
            // A null object, or one without active renderers, gives a zero-size box at the world
            // origin.
            Bounds ret = new Bounds();
            if (obj != null)
            {
                var boundsRenderers = obj.GetComponentsInChildren<Renderer>();
                if (boundsRenderers != null)
                {
                    // The seed center is the average of the renderer centers, e.g. (0,0,0) and
                    // (4,0,0) give (2,0,0). Starting from that point instead of the default box
                    // keeps the world origin from being pulled into the result.
                    Vector3 centerPoint = Vector3.zero;
                    foreach (var renderer in boundsRenderers)
                    {
                        centerPoint = centerPoint + renderer.bounds.center;
                    }

                    if (boundsRenderers.Length != 0)
                    {
                        centerPoint = centerPoint / boundsRenderers.Length;
                    }

                    ret = new Bounds(centerPoint, Vector3.zero);
                    foreach (var renderer in boundsRenderers)
                    {
                        // Each Encapsulate grows the box to hold a renderer's world bounds: two
                        // 2-unit cubes at those centers give min (-1,-1,-1), max (5,1,1) and
                        // center (2,0,0).
                        ret.Encapsulate(renderer.bounds);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 计算中心点 
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static Vector3 Calculate_CenterPoint(GameObject gameObject)
        {
            // Not an extension method. It takes the midpoint of the union of all renderer boxes,
            // since center plus extents is each box's max and center minus extents its min. No
            // renderers gives Vector3.zero, and one renderer gives its own center.
            var rendererArr = gameObject.GetComponentsInChildren<Renderer>();
            if (rendererArr == null || rendererArr.Length == 0)
            {
                return Vector3.zero;
            }

            if (rendererArr.Length < 2)
            {
                return rendererArr[0].bounds.center;
            }

            Vector3 maxV = rendererArr[0].bounds.max;
            Vector3 minV = rendererArr[0].bounds.min;
            foreach (var renderer in rendererArr)
            {
                maxV = Vector3.Max(maxV, renderer.bounds.center + renderer.bounds.extents);
                minV = Vector3.Min(minV, renderer.bounds.center - renderer.bounds.extents);
            }

            return (maxV + minV) / 2;
        }
        /// <summary>
        /// 渲染屏幕截图
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static Texture2D Screenshot(this Camera camera, int width, int height, GameObject gameObject)
        {
            // The transform and field of view are cached because ToViewCenter moves the camera and
            // changes fieldOfView; they are written back after the capture. targetTexture is reset
            // to null afterwards, not to an earlier value.
            var cachePosition = camera.transform.position;
            var cacheRotation = camera.transform.rotation;
            var cacheScale = camera.transform.localScale;
            float cacheFieldView = camera.fieldOfView;
            //将摄像机置于物体中心位置
            ToViewCenter(camera, gameObject);

            // Depth 0 means the temporary target has no depth buffer.
            var rt = new RenderTexture(width, height, 0, RenderTextureFormat.Default);
            camera.targetTexture = rt;
            RenderTexture.active = camera.targetTexture;
            // Renders one frame into rt. ReadPixels then copies from RenderTexture.active, which
            // is rt, into the texture at (0, 0).
            camera.Render();
            Texture2D screenshotTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            screenshotTexture.wrapMode = TextureWrapMode.Clamp;

            screenshotTexture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
            // Unity appends "(Clone)" to instantiated copies, so removing it names the capture
            // after the source: "Chair(Clone)" becomes "Chair".
            screenshotTexture.name = gameObject.name.Replace("(Clone)", "");
            // Apply uploads the read pixels so the texture can be used for rendering.
            screenshotTexture.Apply();
            RenderTexture.active = null;
            camera.targetTexture = null;
            rt.Release();
            // The temporary RenderTexture is released and destroyed here; the returned Texture2D
            // belongs to the caller.
            UnityEngine.Object.Destroy(rt);

            camera.transform.position = cachePosition;
            camera.transform.rotation = cacheRotation;
            camera.transform.localScale = cacheScale;
            camera.fieldOfView = cacheFieldView;

            return screenshotTexture;
        }

        private static Bounds CalculateBounds(GameObject go)
        {
            Bounds bounds = new Bounds(go.transform.position, Vector3.zero);
            var renderers = go.GetComponentsInChildren(typeof(Renderer));
            foreach (Renderer renderer in renderers)
            {
                bounds.Encapsulate(renderer.bounds);
            }

            return bounds;
        }

        /// <summary>
        /// 返回摄像机的位置
        /// </summary>
        /// <returns></returns>
        public static Vector3 FocusCameraOnGameObject(Camera c, GameObject go)
        {
            var boundingBox = go.GetBoundingBox();
            // radius is half the box diagonal, the radius of a sphere that holds the whole box.
            Vector3 size = boundingBox.size;
            //包围盒的对角线的一半
            float radius = size.magnitude * 0.5f;
            // Converts the vertical field of view to a horizontal one through the aspect ratio. At
            // 60 degrees and 16:9 this is 2·atan(tan 30°·1.778) ≈ 91.5 degrees, so the smaller
            // vertical value is used.
            float horizontalFov = 2f * Mathf.Atan(Mathf.Tan(c.fieldOfView * 0.5f * Mathf.Deg2Rad) * c.aspect) * Mathf.Rad2Deg;
            float fov = Mathf.Min(c.fieldOfView, horizontalFov);

            //防止模型过于靠近相机
            float dist = radius / (Mathf.Sin(fov * Mathf.Deg2Rad * 0.5f)) + 0.4f;

            // Only local z changes, to -dist; x and y keep their values.
            c.transform.localPosition = new Vector3(c.transform.localPosition.x, c.transform.localPosition.y, -dist);
            if (c.orthographic)
            {
                // Orthographic cameras frame by orthographicSize, their view half-height, which is
                // set to the radius.
                c.orthographicSize = radius;
            }

            // Returns the local x and y with the distance as a positive z.
            return new Vector3(c.transform.localPosition.x, c.transform.localPosition.y, dist);
        }

        /// <summary>
        /// 读取RT纹理
        /// </summary>
        /// <param name="texture"></param>
        /// <returns></returns>
        public static Texture2D ReadTexture2D(this RenderTexture texture)
        {
            RenderTexture.active = texture;
            // Reads the RenderTexture's current contents into a new ARGB32 texture of the same
            // size. The GUID suffix gives every copy a different name, and the caller owns the
            // result.
            var value = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);

            value.name = texture.name + "_" + Guid.NewGuid().ToString();
            value.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
            value.Apply();

            RenderTexture.active = null;

            return value;
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public static GameObject SetSprite(this GameObject gameObject, string sprite)
        {
            if (gameObject == null)
            {
                return gameObject;
            }

            // The load runs before the Image is looked up. A null sprite or a missing Image leaves
            // the object unchanged.
            var sp = Client.Resource.LoadAsset<Sprite>(sprite, gameObject);
            if (sp == null)
            {
                return gameObject;
            }

            var img = gameObject.GetComponent<UnityEngine.UI.Image>();
            if (img == null)
            {
                return gameObject;
            }

            img.sprite = sp;

            return gameObject;
        }

        /// <summary>
        /// 设置贴图
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="texture"></param>
        /// <returns></returns>
        public static GameObject SetTexture2D(this GameObject gameObject, string texture)
        {
            if (gameObject == null)
            {
                return gameObject;
            }

            // Same flow as SetSprite, assigning a RawImage texture instead.
            var tex = Client.Resource.LoadAsset<Texture2D>(texture, gameObject);
            if (tex == null)
            {
                return gameObject;
            }

            var img = gameObject.GetComponent<UnityEngine.UI.RawImage>();
            if (img == null)
            {
                return gameObject;
            }

            img.texture = tex;

            return gameObject;
        }


        /// <summary>
        /// 异步设置图片
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public static GameObject SetSpriteAsync(this GameObject gameObject, string sprite)
        {
            if (gameObject == null)
            {
                return gameObject;
            }

            // The Image is looked up before the load starts, so no request is made for an object
            // without one.
            var img = gameObject.GetComponent<UnityEngine.UI.Image>();
            if (img == null)
            {
                return gameObject;
            }

            // The method returns at once. The callback later assigns the sprite only when the
            // result is non-null and EnsureExecutedSuccessful returns true.
            Client.Resource.LoadAssetAsync<Sprite>(sprite, gameObject).Execute(executed =>
            {
                if (executed == null || !executed.EnsureExecutedSuccessful())
                {
                    return;
                }

                img.sprite = executed.result;
            });

            return gameObject;
        }

        /// <summary>
        /// 异步设置贴图
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="texture"></param>
        /// <returns></returns>
        public static GameObject SetTexture2DAsync(this GameObject gameObject, string texture)
        {
            if (gameObject == null)
            {
                return gameObject;
            }

            var img = gameObject.GetComponent<UnityEngine.UI.RawImage>();
            if (img == null)
            {
                return gameObject;
            }

            // Same asynchronous flow as SetSpriteAsync, assigning RawImage.texture.
            Client.Resource.LoadAssetAsync<Texture2D>(texture, gameObject).Execute(executed =>
            {
                if (executed == null || !executed.EnsureExecutedSuccessful())
                {
                    return;
                }

                img.texture = executed.result;
            });

            return gameObject;
        }

        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static GameObject SetText(this GameObject gameObject, object value)
        {
            if (gameObject == null)
            {
                return gameObject;
            }

            // A TMP_Text is preferred over a legacy UI Text, and the value goes through ToString,
            // so SetText(42) shows "42". With neither component nothing changes.
            var uiText = gameObject.GetComponent<TMPro.TMP_Text>();
            if (uiText == null)
            {
                var text = gameObject.GetComponent<UnityEngine.UI.Text>();
                if (text == null)
                {
                    return gameObject;
                }
                text.text = value.ToString();
                return gameObject;
            }

            uiText.text = value.ToString();
            return gameObject;
        }
    }
}
