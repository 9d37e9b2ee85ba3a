/*
 * Keeps a camera following an entity at a fixed offset and lets a left-mouse drag on the right
 * half of the screen orbit it around the entity. Awake places the camera behind the target,
 * records the offset and registers Execute as a late-update callback. Each frame, the rotation
 * step may rotate the offset, and the follow step then places the camera at the target plus that
 * offset. Dispose removes the callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElsaFen.Game
{
    /// <summary>
    /// 目标观察组件
    /// </summary>
    public class LookAtEntityComponent:EntityComponent
    {
        public Vector3 offset { get; set; }
        public Camera camera { get; private set; }
        public TransformComponent transformComponent { get; private set; }
        public override void Awake(params object[] dataList)
        {
            base.Awake(dataList);
            // Without a camera in the first argument, setup stops early and no callback is
            // registered.
            camera = dataList.GetAndCast<Camera>(0);
            if (camera == null)
            {
                return;
            }
            var follow = dataList.CastOrDefault(1, new Vector3(2f, 2.2f, -1f));
            var look = dataList.CastOrDefault(2, new Vector3(12f, 0, 0));
            // The fourth argument switches drag rotation off when false and defaults to on.
            isRotation = dataList.CastOrDefault(3, true);
            /*
             * 跟随的实体
             */
            transformComponent = entity.GetComponent<TransformComponent>();
            if (transformComponent == null)
            {
                Client.Console.WriteLine("the entity is not find TransformComponent");
                return;
            }
            // The start pose puts the camera 2 units up and 4 units behind the target on z, aimed
            // at it. The offset derived from that pose is what EnsureFollowEntity keeps
            // afterwards.
            camera.transform.position = new Vector3(transformComponent.position.x, 2f,
                transformComponent.position.z - 4f);
            camera.transform.LookAt(transformComponent.position);
            offset = camera.transform.position - transformComponent.position;
            distance = Vector3.Distance(camera.transform.position, transformComponent.position);
            radian = -(Vector3.Angle(Vector3.up, Vector3.back) * Mathf.Deg2Rad);

            Client.Tools.LateUpdate(Execute);
        }

        /// <summary>
        /// The mouse position at the previous drag step. Vector3.zero means no drag start has been
        /// recorded yet, and mouse release resets it to that.
        /// </summary>
        private Vector3 orgins;

        protected virtual void Execute()
        {
            EnsureRotationCamera();
            EnsureFollowEntity();
        }

        /// <summary>
        /// 相机目标实体
        /// </summary>
        private void EnsureFollowEntity()
        {
            if (transformComponent == null || camera == null) return;
            camera.transform.position = transformComponent.position + offset;
        }

        private float distance;
        private float radian;

        private bool isRotation = true;

        private bool isCheckRotation = true;

        /// <summary>
        /// Holds half the screen width and the full height, captured when the component is
        /// constructed. Later resolution changes are not picked up.
        /// </summary>
        private Vector3 screne = new Vector3(Screen.width / 2, Screen.height);

        /// <summary>
        /// 支持鼠标拖拽旋转摄像机，绕着目标实体
        /// </summary>
        private void EnsureRotationCamera()
        {
            /*
             * 禁用旋转摄像机
             */
            if (!isRotation)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                // A press that starts over a UI element disables orbiting until the button is
                // released, so dragging UI does not turn the camera.
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    isCheckRotation = false;
                    return;
                }
                else
                {
                    isCheckRotation = true;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                isCheckRotation = true;
                orgins = Vector3.zero;
            }
            if (Input.GetMouseButton(0) && isCheckRotation && transformComponent != null && camera != null)
            {
                // Only drags on the right half of the screen rotate the camera.
                if (Input.mousePosition.x < screne.x)
                {
                    return;
                }
                if (orgins == Vector3.zero)
                {
                    orgins = Input.mousePosition;
                    return;
                }
                if (orgins ==Input.mousePosition)
                {
                    return;
                }
                // Converts horizontal mouse travel into a fraction of half the screen width.
                // Example: with a 1920-pixel screen, half is 960, and a move from x=1200 to 1296
                // gives 336/960 - 240/960 = 0.1, which is 36°.
                var dragRatio = ((Input.mousePosition.x-screne.x) / screne.x) - ((orgins.x- screne.x) / screne.x);
                var angle = 360 * dragRatio;
                // The offset is rotated about the entity's up axis. The camera height is kept, and
                // the pitch is fixed at 12° while the yaw turns by the same angle. The offset is
                // then recomputed so that following keeps the new orbit position.
                Vector3 axis = Quaternion.AngleAxis(angle, transformComponent.transform.up) * offset;
                axis = transformComponent.position + axis;
                camera.transform.position = new Vector3(axis.x, camera.transform.position.y, axis.z);
                camera.transform.rotation =
                    Quaternion.Euler(new Vector3(12, camera.transform.rotation.eulerAngles.y + angle, 0));
                offset = camera.transform.position - transformComponent.position;
                orgins = Input.mousePosition;
            }

        }

        public override void Dispose()
        {
            base.Dispose();
            Client.Tools.RemoveCallback(this.Execute);
        }

        /// <summary>
        /// 如果处于移动状态是否隐藏和显示鼠标
        /// </summary>
        /// <param name="visible"></param>
        public void SetCursor(bool visible)
        {
            Cursor.visible = visible;
        }
        public bool GetCursor()
        {
            return Cursor.visible;
        }
    }
}
