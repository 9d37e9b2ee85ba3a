// Stand-in for Unity URP's UnityEngine.Rendering.Universal camera data: a holder of the render type and the camera stack.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Rendering.Universal
{
    public enum CameraRenderType { Base, Overlay }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public CameraRenderType renderType { get; set; }
        public List<Camera> cameraStack { get; } = new List<Camera>();
        public LayerMask volumeLayerMask { get; set; } = 1;
        public bool renderPostProcessing { get; set; }
    }

    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
        {
            UniversalAdditionalCameraData data = camera.gameObject.GetComponent<UniversalAdditionalCameraData>();
            return data != null ? data : camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
        }
    }
}

namespace UnityEngine.Playables
{
    public interface IPlayable
    {
    }
}

namespace Unity.Jobs
{
    public interface IJob
    {
        void Execute();
    }
}
