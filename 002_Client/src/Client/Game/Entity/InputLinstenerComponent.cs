/*
 * Moves an entity each frame from horizontal and vertical axis input, relative to a camera's yaw.
 * The input comes through an IListenerDeviceInputChannel, so other devices can stand in for
 * Unity's Input. Awake pulls the camera and an optional channel from its arguments, looks up the
 * entity's FSMComponent and TransformComponent, and registers Execute as an update callback. Each
 * frame, Execute switches the state machine between NoneState and RunState and drives a
 * CharacterController. Dispose unregisters the callback before clearing the references.
 */
using System;
using UnityEngine;

namespace ElsaFen.Game
{
    /// <summary>
    /// 自定义输入适配
    /// </summary>
    public interface IListenerDeviceInputChannel:IDisposable
    {
        float GetHorizontal();

        float GetVertical();

        bool GetKeyDown(KeyCode keyCode);

        bool GetKey(KeyCode keyCode);

        bool GetKeyUp(KeyCode keyCode);
    }
    /// <summary>
    /// 输入组件，打开就会激活
    /// </summary>
    public class InputLinstenerComponent:EntityComponent
    {
        /// <summary>
        /// 自定义外部输入通道，这样做是为了适配其他的设备
        /// </summary>
        private IListenerDeviceInputChannel _deviceInputChannel;

        private Vector3 offset;
        /// <summary>
        /// Default channel that reads Unity's built-in "Horizontal" and "Vertical" axes and key
        /// states directly.
        /// </summary>
        private class CustomDiveceInputListener:IListenerDeviceInputChannel
        {
            public void Dispose()
            {
                
            }
            public float GetHorizontal()
            {
                return Input.GetAxis("Horizontal");
            }

            public float GetVertical()
            {
                return Input.GetAxis("Vertical");
            }

            public bool GetKeyDown(KeyCode keyCode)
            {
                return Input.GetKeyDown(keyCode);
            }

            public bool GetKey(KeyCode keyCode)
            {
                return Input.GetKey(keyCode);
            }

            public bool GetKeyUp(KeyCode keyCode)
            {
                return Input.GetKeyUp(keyCode);
            }
        }

        /// <summary>
        /// FSMComponent and TransformComponent must already be on the entity, and the transform's
        /// GameObject needs a CharacterController, because all three are dereferenced here and in
        /// Execute.
        /// </summary>
        public override void Awake(params object[] dataList)
        {
            camera = dataList.GetAndCast<Camera>();
            // If the Awake arguments supply no channel, the Unity Input wrapper is used.
            _deviceInputChannel = dataList.GetAndCast<IListenerDeviceInputChannel>() ?? new CustomDiveceInputListener();
            fSMComponent = entity.GetComponent<FSMComponent>();
            transformComponent = entity.GetComponent<TransformComponent>();
            characterController = transformComponent.gameObject.GetComponent<CharacterController>();
            offset = camera.transform.position - transformComponent.transform.position;
            Client.Tools.AddUpdate(this.Execute);
        }

        public override void Dispose()
        {
            base.Dispose();
            Client.Tools.RemoveCallback(this.Execute);
            characterController = null;
            transformComponent = null;
            fSMComponent = null;
            camera = null;
        }

        protected virtual void Execute()
        {
            var x = _deviceInputChannel.GetHorizontal();
            var z = _deviceInputChannel.GetVertical();

            // Exact zero on both axes counts as idle, so any non-zero axis value switches to
            // RunState and moves the entity.
            if (z==0&&x==0)
            {
                fSMComponent.Switch<NoneState>();
            }
            else
            {
                var nextPosition = new Vector3(x,0,z);
                
                // If switching to RunState succeeds, the entity's yaw is set to the camera's yaw.
                // Otherwise it turns to face the movement direction. In both branches the raw
                // input is first rotated by the camera yaw, so "forward" follows the camera.
                // Example: x=1, z=0 with camera yaw 90° gives Quaternion.Euler(0,90,0)*(1,0,0) =
                // (0,0,-1).
                if (fSMComponent.Switch<RunState>())
                {
                    var cameraYaw = camera.transform.rotation.eulerAngles.y;
                    nextPosition = Quaternion.Euler(0, cameraYaw, 0) * nextPosition;
                    transformComponent.rotation = new Vector3(transformComponent.rotation.x,camera.transform.rotation.eulerAngles.y,transformComponent.rotation.z);
                }
                else
                {
                    var cameraYaw = camera.transform.rotation.eulerAngles.y;
                    nextPosition = Quaternion.Euler(0, cameraYaw, 0) * nextPosition;
                    var lookTarget = transformComponent.position + nextPosition;
                    transformComponent.transform.LookAt(lookTarget, transformComponent.transform.up);
                }
                // SimpleMove takes a velocity in units per second and applies gravity itself.
                // Doubling the rotated input gives a speed of up to 2 along each axis.
                characterController.SimpleMove(nextPosition * 2);

            }
        }
        protected Camera camera;
        protected FSMComponent fSMComponent;
        protected TransformComponent transformComponent;
        protected CharacterController characterController;
    }
}
