/*
 * Drives mouse-based camera control. CameraCtrl, created lazily through Singleton, builds one
 * WindowsCameraController and passes its own Update to Client.Tools.AddUpdate, and that Update
 * forwards to the controller's LateUpdate. The controller reads left-button mouse axes and,
 * depending on the selected ControllerState, does one of three things: it pans the main camera,
 * orbits the camera around a target or the world origin, or changes its field of view. A drag is
 * accepted only when the press started with no collider under the cursor. Choosing a mode also
 * swaps the sprites on four Function buttons that are found by scene path.
 */
using UnityEngine;

namespace ElsaFen
{
    public class CameraCtrl : Singleton<CameraCtrl>
    {

        public ControllerState state => windowsCamera.type;

        private WindowsCameraController windowsCamera;

        /// <summary>
        /// 场景中的 Function 按钮(move/rotate/scale/pen)建好后首次使用时创建, 每帧驱动控制器
        /// </summary>
        public CameraCtrl()
        {
            // The controller's constructor looks up the Function buttons with GameObject.Find, so
            // those objects must already exist in the scene when the instance is first read.
            // Otherwise GetComponent is called on null and throws.
            windowsCamera = new WindowsCameraController();
            Client.Tools.AddUpdate(Update);
        }
        /// <summary>
        /// Sets the pivot that Rotate mode orbits around. gameObject must be non-null because its
        /// transform is read directly.
        /// </summary>
        public void SetTarget(GameObject gameObject)
        {
            if (windowsCamera == null) return;
            windowsCamera.target = gameObject.transform;
        }

        void Update()
        {
            if (windowsCamera == null) return;
            windowsCamera.LateUpdate();
        }

        /// <summary>
        /// Skips the call when type is already active. This matters because SetControllerType
        /// toggles back to Move when given the current mode, so locking Rotate twice keeps Rotate.
        /// </summary>
        public void LockControllerType(ControllerState type)
        {
            if (windowsCamera == null || state == type) return;
            windowsCamera.SetControllerType(type);
        }

        /// <summary>
        /// Passes type straight through, so choosing the mode that is already active switches back
        /// to Move.
        /// </summary>
        public void SetControllrtType(ControllerState type)
        {
            if (windowsCamera == null) return;
            windowsCamera.SetControllerType(type);
        }

        /// <summary>
        /// Hides the button for type. None is ignored.
        /// </summary>
        internal void Hide(ControllerState type)
        {
            if (windowsCamera == null) return;
            windowsCamera.SetActived(type, false);
        }

        internal void Show(ControllerState type)
        {
            if (windowsCamera == null) return;
            windowsCamera.SetActived(type, true);
        }
    }

    /// <summary>
    /// Holds the camera, the four mode buttons and their selected and unselected sprites. Input
    /// only has an effect while LateUpdate is called each frame.
    /// </summary>
    public class WindowsCameraController
    {

        /// <summary>
        /// Accumulated pitch in degrees, changed by HandleRotate and held within minAngle..maxAngle
        /// there. It starts at 0 whatever the camera's actual starting tilt is.
        /// </summary>
        public float nowCamEulerX;
        public bool isKeyDown;
        public bool active;
        private Sprite[] btn_selection_state_sprites;
        private Sprite[] btn_notselection_state_sprites;
        private UnityEngine.UI.Image[] btn_images;
        /// <summary>
        /// Set on each left-button press: true if the press started over empty space. It is read on
        /// every later frame until the next press.
        /// </summary>
        private bool isActive;
        private Camera mainCamera;
        private Vector3 rightVector;
        private Vector3 upVector;
        private Vector3 zeroVector;
        public Transform target;
        /// <summary>
        /// Smoothed rotate input, lerped toward the latest mouse delta each frame. Its y is zeroed
        /// whenever the pitch limit is hit.
        /// </summary>
        public Vector3 mouseLeapPose = Vector3.zero;
        public Vector3 mousePos = Vector3.zero;
        public float rotateSpeed = 2f;
        public float movementSpeed = 0.02F;
        public float maxAngle = 90;
        public float minAngle = -90;
        public float maxFieldOfView = 40f; //最大放大倍数
        public float minFieldOfView = 1f; //最大缩小倍数
        /// <summary>
        /// FOV degrees changed per unit of mouse axis. For example, Mouse Y of 2 narrows the FOV by
        /// 0.2.
        /// </summary>
        public float zoomSpeed = 0.1f;
        public Vector3 rotationTargetPosition = Vector3.zero;
        /// <summary>
        /// Starts as None. No LateUpdate branch handles None, so nothing moves until a mode is
        /// chosen.
        /// </summary>
        public ControllerState type = ControllerState.None;


        /// <summary>
        /// Index 0..3 of btn_images and of both sprite arrays line up as move, rotate, scale, pen.
        /// SetControllerType relies on that order.
        /// </summary>
        public WindowsCameraController()
        {
            btn_images = new UnityEngine.UI.Image[4];
            btn_images[0] = UnityEngine.GameObject.Find("Function/move").GetComponent<UnityEngine.UI.Image>();
            btn_images[1] = UnityEngine.GameObject.Find("Function/rotate").GetComponent<UnityEngine.UI.Image>();
            btn_images[2] = UnityEngine.GameObject.Find("Function/scale").GetComponent<UnityEngine.UI.Image>();
            btn_images[3] = UnityEngine.GameObject.Find("Function/pen").GetComponent<UnityEngine.UI.Image>();

            btn_selection_state_sprites = new Sprite[4];
            btn_notselection_state_sprites = new Sprite[4];

            btn_selection_state_sprites[0] = UnityEngine.Resources.Load<Sprite>("icon_Move_1");
            btn_selection_state_sprites[1] = UnityEngine.Resources.Load<Sprite>("icon_Spin_1");
            btn_selection_state_sprites[2] = UnityEngine.Resources.Load<Sprite>("icon_Zoom_1");
            btn_selection_state_sprites[3] = UnityEngine.Resources.Load<Sprite>("icon_Brush_1");

            btn_notselection_state_sprites[0] = UnityEngine.Resources.Load<Sprite>("icon_Move");
            btn_notselection_state_sprites[1] = UnityEngine.Resources.Load<Sprite>("icon_Spin");
            btn_notselection_state_sprites[2] = UnityEngine.Resources.Load<Sprite>("icon_Zoom");
            btn_notselection_state_sprites[3] = UnityEngine.Resources.Load<Sprite>("icon_Brush");

            mainCamera = Camera.main;
            rightVector = Vector3.right;
            upVector = Vector3.up;
            zeroVector = Vector3.zero;
        }

        internal void SetActived(ControllerState state, bool active)
        {
            if (state == ControllerState.None) return;
            // The enum's integer value is used directly as the button index, so any state other
            // than None must map into 0..3 or this throws.
            this.btn_images[(int)state].gameObject.SetActive(active);
        }

        public void SetControllerType(ControllerState type)
        {
            // Selecting the mode that is already active falls back to Move. For example, calling
            // Rotate while in Rotate gives Move, and calling Move while in Move stays Move.
            this.type = this.type == type ? ControllerState.Move : type;
            // Only the button for the resulting mode shows its selected sprite, and the others
            // show their normal one. If the result is None, no button shows as selected.
            btn_images[0].sprite = this.type == ControllerState.Move ? btn_selection_state_sprites[0] : btn_notselection_state_sprites[0];
            btn_images[1].sprite = this.type == ControllerState.Rotate ? btn_selection_state_sprites[1] : btn_notselection_state_sprites[1];
            btn_images[2].sprite = this.type == ControllerState.Scale ? btn_selection_state_sprites[2] : btn_notselection_state_sprites[2];
            btn_images[3].sprite = this.type == ControllerState.Pen ? btn_selection_state_sprites[3] : btn_notselection_state_sprites[3];
        }

        public void LateUpdate()
        {
            // On the frame the left button goes down, a ray is cast from the cursor point on the
            // near clip plane, pointing away from the camera. That frame only decides whether the
            // drag counts and does no movement.
            if (Input.GetMouseButtonDown(0))
            {
                var point = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, mainCamera.nearClipPlane));
                // A press over any collider disables camera movement until the next press.
                isActive = !Physics.Raycast(point, point - mainCamera.transform.position); // 鼠标下的射线
                return;
            }
            // isActive keeps its value after the button is released. GetAxisValue then returns 0,
            // so nothing moves.
            if (!isActive) return;

            // Pen and None have no branch here, so the camera stays still in those modes.
            if (type == ControllerState.Move)
            {
                HandleMove();
            }
            else if (type == ControllerState.Rotate)
            {
                HandleRotate();

            }
            else if (type == ControllerState.Scale)
            {
                HandleScale();
            }
        }


        void Update()
        {
            HandleInput();
        }

        void HandleInput()
        {

        }

        void HandleMove()
        {
            // Pans opposite to the mouse along the camera's own right and up axes. For example,
            // Mouse X 1 at timeScale 1 and speed 0.02 moves the camera 0.02 units to its left.
            mainCamera.transform.position -= GetAxisValue("Mouse X") * Time.timeScale * movementSpeed * mainCamera.transform.right;
            mainCamera.transform.position -= GetAxisValue("Mouse Y") * Time.timeScale * movementSpeed * mainCamera.transform.up;

        }

        void HandleRotate()
        {
            Vector2 direction = new Vector2(GetAxisValue("Mouse X"), GetAxisValue("Mouse Y")) * Time.timeScale * rotateSpeed;
            // Vector2.Lerp clamps its factor to 1. At timeScale 1 the factor is 9, so the value
            // jumps straight to the new input, and visible smoothing only appears when timeScale
            // is below 1/9.
            mouseLeapPose = Vector2.Lerp(mouseLeapPose, direction, 9 * Time.timeScale);
            // Orbits around target when one is set, otherwise around the world origin.
            var targetPosition = this.target != null ? this.target.transform.position : zeroVector;
            // Yaw turns about world up by the smoothed x, in degrees.
            mainCamera.transform.RotateAround(targetPosition, upVector, mouseLeapPose.x);

            // Pitch is added tentatively and undone if it would leave the limits. The input was
            // already scaled by rotateSpeed, so it is scaled twice here. For example, at 89 with y
            // -1 and speed 2 the total would be 91, so it goes back to 89 and y is reset to 0.
            this.nowCamEulerX -= mouseLeapPose.y * rotateSpeed;
            if (this.nowCamEulerX > this.maxAngle || this.nowCamEulerX < this.minAngle)
            {
                this.nowCamEulerX += mouseLeapPose.y * rotateSpeed;
                mouseLeapPose.y = 0;
                return;
            }
            else
            {
                // Steps smaller than 0.02 degrees are not applied to the transform, but they have
                // already been added to nowCamEulerX.
                if (Mathf.Abs(-mouseLeapPose.y * rotateSpeed) < 0.02f) return;

                // Pitch turns about the camera's own right axis through the pivot, by the same
                // amount that was added to nowCamEulerX.
                Camera.main.transform.RotateAround(targetPosition, Camera.main.transform.right, -mouseLeapPose.y * rotateSpeed);
            }
        }

        void HandleScale()
        {
            // Vertical drag takes priority, and horizontal drag is used only when Mouse Y is
            // exactly 0. For example, FOV 30 with Mouse Y 5 becomes 29.5, and the result is
            // clamped to 1..40.
            float deltaFov = GetAxisValue("Mouse Y") != 0 ? GetAxisValue("Mouse Y") * zoomSpeed : GetAxisValue("Mouse X") * zoomSpeed;
            float targetFov = Mathf.Clamp(mainCamera.fieldOfView - deltaFov, minFieldOfView, maxFieldOfView);

            mainCamera.fieldOfView = targetFov;
        }

        float GetAxisValue(string axisName)
        {
            // Returns 0 while the left button is up, so every mode moves the camera only during a
            // left-button drag.
            if (!Input.GetMouseButton(0)) return 0;
            return Input.GetAxis(axisName);
        }

        /// <summary>
        /// Wraps the angle by at most one turn and then clamps it. For example, -400 becomes -40
        /// before clamping, while -800 only reaches -440.
        /// </summary>
        static float ClampAngle(float angle, float min, float max)
        {
            if (angle < -360)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle -= 360;
            }
            return Mathf.Clamp(angle, min, max);
        }
    }
}
